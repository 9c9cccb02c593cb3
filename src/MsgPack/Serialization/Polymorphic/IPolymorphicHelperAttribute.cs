namespace MsgPack.Serialization.Polymorphic {
    /// <summary>
    /// Internal use only.
    /// </summary>
    internal interface IPolymorphicHelperAttribute {

        /// <summary>
        /// Gets the target of the polymorphic serializer.
        /// </summary>
        /// <value>
        /// The target of the polymorphic serializer.
        /// </value>
        PolymorphismTarget Target { get; }

    } // IPolymorphicHelperAttribute

}
