using System;

namespace MsgPack.Serialization {
    /// <summary>
    /// These are exclusive values, not flags, and CanDump at 0 is the default. CanDump covers
    /// single-object packing, CanCollect covers unpacking, and only Fast covers both.
    /// </summary>
    public enum SerializationMethodGeneratorOption {

        /// <summary>
        ///		Require the instance can be used in <see cref="MessagePackSerializer.PackSingleObject"/> and <see cref="MessagePackSerializer.PackSingleObject(Stream, Object)"/>.
        ///     If <strong>false</strong> the instance cannot use in <see cref="MessagePackSerializer.PackSingleObject"/> and <see cref="MessagePackSerializer.PackSingleObject(Stream, Object)"/>, but use <see cref="MessagePackSerializer.Create&lt;T&gt;()"/> only.
        /// </summary>
        CanDump,

        /// <summary>
        ///		Require the instance can be used in <see cref="MessagePackSerializer.UnpackSingleObject"/> and <see cref="MessagePackSerializer.UnpackSingleObject(Stream)"/>.
        /// </summary>
        CanCollect,

        /// <summary>
        ///		Require the instance can be used in <see cref="MessagePackSerializer.PackSingleObject"/>, <see cref="MessagePackSerializer.PackSingleObject(Stream, Object)"/>, <see cref="MessagePackSerializer.UnpackSingleObject"/> and <see cref="MessagePackSerializer.UnpackSingleObject(Stream)"/>.
        ///     If <strong>false</strong> the instance can use both of them. However serialization may not be fastest.
        /// </summary>
        Fast,

    } // SerializationMethodGeneratorOption
}
