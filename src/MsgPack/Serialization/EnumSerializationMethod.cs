/*
 * Enums are serialized by name (0, the default value) or by underlying numeric value.
 */
namespace MsgPack.Serialization {

    public enum EnumSerializationMethod {

        ByName = 0,
        ByUnderlyingValue = 1

    } // EnumSerializationMethod
}
