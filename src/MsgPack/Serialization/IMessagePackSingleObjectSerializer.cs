/*
 * Adds byte-array round trips for a single object on top of the Packer and Unpacker methods.
 */
namespace MsgPack.Serialization {

    public interface IMessagePackSingleObjectSerializer : IMessagePackSerializer {

        byte[] PackSingleObject(object objectTree);

        object UnpackSingleObject(byte[] buffer);

    } // IMessagePackSingleObjectSerializer
}
