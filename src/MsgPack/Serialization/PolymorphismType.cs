namespace MsgPack.Serialization {
    /// <summary>
    /// Defines target of the polymorphic serializer.
    /// </summary>
    internal enum PolymorphismType {

        /// <summary>
        /// The polymorphism is not available, the value has allowed type.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// The polymorphism is available, and the known types are provided.
        /// </summary>
        KnownTypes,
        
        /// <summary>
        /// The polymorphism is available, and only the runtime type information is provided.
        /// </summary>
        RuntimeType
        
    }
}
