/*
 * Lets an enum serializer produce a copy configured for another EnumSerializationMethod.
 */
namespace MsgPack.Serialization {

    internal interface ICustomizableEnumSerializer {

        ICustomizableEnumSerializer GetCopyAs(EnumSerializationMethod method);

    } // ICustomizableEnumSerializer
}
