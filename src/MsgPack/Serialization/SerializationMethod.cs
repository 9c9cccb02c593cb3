using System;

namespace MsgPack.Serialization {

    /// <summary>
    ///		Represents serialization method.
    /// </summary>
    /// <remarks>
    ///		This enumeration also used to specify appropriate serializer builder by factory methods.
    /// </remarks>
    public enum SerializationMethod {

        /// <summary>
        ///		Pack as array of members. This is so-called "compact format".
        /// </summary>
        Array,

        /// <summary>
        ///		Pack as map of members. This is so-called "map format" or "tagged format".
        /// </summary>
        Map

    }
}
