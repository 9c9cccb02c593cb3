using System;
namespace MsgPack.Serialization {

    /// <summary>
    /// Values are implicit, so inserting a member shifts every later number. Kinds are matched in
    /// declared order: the Collection and Enumerable kinds apply only when no earlier kind fits.
    /// Unserializable stays last.
    /// </summary>
    internal enum CollectionDetailedKind {

        /// <summary>
        /// This instance is not collection.
        /// </summary>
        NotCollection = 0,

        /// <summary>
        /// Direct or inheritted from <see cref="Array"/>
        /// </summary>
        Array,

        /// <summary>
        /// Direct or inheritted from List&lt;T&gt;
        /// </summary>
        GenericList,

        /// <summary>
        /// Direct or inheritted from <see cref="System.Collections.IList"/>
        /// </summary>
        NonGenericList,

        /// <summary>
        /// Direct or inheritted from Dictionary&lt;T&gt;
        /// </summary>
        GenericDictionary,

        /// <summary>
        /// Direct or inheritted from <see cref="System.Collections.IDictionary"/>
        /// </summary>
        NonGenericDictionary,

        /// <summary>
        /// Direct or inheritted from Collection&lt;T&gt;, but not above collections.
        /// </summary>
        GenericCollection,

        /// <summary>
        /// Direct or inheritted from <see cref="System.Collections.ICollection"/>, but not above collections.
        /// </summary>
        NonGenericCollection,

        /// <summary>
        /// Direct or inheritted from <see cref="System.Collections.Generic.IEnumerable&lt;T&gt;"/>, but not above collections.
        /// </summary>
        GenericEnumerable,

        /// <summary>
        /// Direct or inheritted from <see cref="System.Collections.IEnumerable"/>, but not above collections.
        /// </summary>
        NonGenericEnumerable,

        /// <summary>
        /// This instance cannot serialize by any policies.
        /// </summary>        
        Unserializable

    } // CollectionDetailedKind
}
