using System;
using System.Diagnostics.CodeAnalysis;

namespace MsgPack.Serialization {
    /// <summary>
    /// Describe the type of sequence of the object tree.
    /// </summary>
    internal enum CollectionKind {

        /// <summary>
        /// This instance is not collection.
        /// </summary>
        NotCollection = 0,

        /// <summary>
        /// One-dimentional array.
        /// </summary>
        Array,

        /// <summary>
        /// Sequence of key-value pairs.
        /// </summary>
        Map,


        /// <summary>
        /// This instance cannot serialize by any policies.
        /// </summary>        
        Unserializable

    }
}
