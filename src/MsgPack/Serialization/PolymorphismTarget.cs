namespace MsgPack.Serialization {

    /// <summary>
    /// Defines target of the polymorphic serializer.
    /// </summary>
    internal enum PolymorphismTarget {

        /// <summary>
        /// Member of the holder object.
        /// </summary>
        Member = 0,
        
        /// <summary>
        /// Item of the collection.
        /// </summary>
        CollectionItem,
        
        /// <summary>
        /// Key of the dictionary.
        /// </summary>
        DictionaryKey,
        
        /// <summary>
        /// Item of the tuple.
        /// </summary>
        TupleItem

    }

}
