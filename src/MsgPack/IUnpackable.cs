using System;

namespace MsgPack {

    /// <summary>
    /// Represents the object has own method to unpack this instance from <see cref="Unpacker"/>.
    /// </summary>
    public interface IUnpackable {

        /// <summary>
        ///		Override this method to unpack the contents into this instance.
        /// </summary>
        /// <param name="unpacker">
        ///		The message unpacker which is pointing the root of object tree to be unpacked.
        /// </param>
        /// <remarks>
        ///		You should use <see cref="Nullable&lt;T&gt;.HasValue">Nullable&lt;T&gt;.HasValue</see> to test whether the current object tree is null or not.
        ///		When this method is called, the unpacker already proceeded to next of non-nullable tokens or the first token of nullable token if it exists.
        /// </remarks>
        void UnpackFromMessage(Unpacker unpacker);

    }

}
