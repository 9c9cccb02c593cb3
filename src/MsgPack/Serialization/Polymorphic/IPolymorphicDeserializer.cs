namespace MsgPack.Serialization.Polymorphic {
    /// <summary>
    /// Used where the concrete result type comes from packed type information rather than the
    /// declared type.
    /// </summary>
    internal interface IPolymorphicDeserializer {

        /// <summary>
        /// Deserializes the object from the byte array.
        /// </summary>
        /// <param name="unpacker">The unpacker to be deserialized data.</param>
        /// <returns>
        /// The deserialized object which type is customized by the provided type information.
        /// </returns>
        object PolymorphicUnpackFrom(Unpacker unpacker);

    } // IPolymorphicDeserializer

}
