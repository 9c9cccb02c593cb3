using System;

namespace MsgPack {

    /// <summary>
    /// Represents compatibility options for <see cref="Packer"/> and <see cref="MsgPack.Serialization.SerializationContext"/>.
    /// </summary>
    [Flags]
    public enum PackerCompatibilityOptions {

        /// <summary>
        /// No compatibility option.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Assumes binary0.6 or v5 spec (packing <see cref="byte"/>[] as RAW type).
        /// </summary>
        PackBinaryAsRaw = 0x01,

        /// <summary>
        /// Use 0.6/0.7 or v5 type system (packing <see cref="decimal"/>, 
        /// <see cref="DateTime"/>, <see cref="Guid"/>, <see cref="BigInteger"/> as EXT type) even if it has no official msgpack spec.
        /// </summary>
        ProhibitExtendedTypeObjects = 0x02,

        /// <summary>
        /// Represents the mask of all classic (0.6.x or 0.9.x/1.x spec) options.
        /// This member is composition of other members.
        /// </summary>
        Classic = PackBinaryAsRaw | ProhibitExtendedTypeObjects,
    }
}
