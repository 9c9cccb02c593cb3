using MsgPack.Serialization;

namespace MsgPack {
    /// <summary>
    /// Represents the object has own method to pack this instance into <see cref="Packer"/>.
    /// </summary>
    public interface IPackable {

        /// <summary>
        /// Override this method to pack the contents of this instance.
        /// </summary>
        /// <param name="packer">The <see cref="Packer"/> to be packed this instance.</param>
        /// <param name="options">
        /// The <see cref="PackingOptions"/> for nested serialization or <c>null</c> if nested serialization is not needed.
        /// </param>
        void PackToMessage(Packer packer, PackingOptions options);
    }
}
