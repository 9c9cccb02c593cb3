/*
 * A non-generic serializer contract: pack an object, unpack a new one, or unpack into an existing
 * collection.
 */
namespace MsgPack.Serialization {

    public interface IMessagePackSerializer {

        void PackTo(Packer packer, object objectTree);

        object UnpackFrom(Unpacker unpacker);

        void UnpackTo(Unpacker unpacker, object collection);

    } // IMessagePackSerializer
}
