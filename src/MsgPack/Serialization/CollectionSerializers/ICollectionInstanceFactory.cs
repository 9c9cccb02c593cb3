namespace MsgPack.Serialization.CollectionSerializers {
    /// <summary>
    /// Builds the target collection, presized by initialCapacity, for an unpacker to fill.
    /// </summary>
    public interface ICollectionInstanceFactory {

        /// <summary>
        /// Creates the instance of the target collection.
        /// </summary>
        /// <param name="initialCapacity">The initial capacity of the target collection.</param>
        /// <returns>The instance of the target collection.</returns>
        object CreateInstance(int initialCapacity);

    } // ICollectionInstanceFactory

}
