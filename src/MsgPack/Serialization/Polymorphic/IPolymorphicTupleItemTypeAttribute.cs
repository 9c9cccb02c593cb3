namespace MsgPack.Serialization.Polymorphic {
    /// <summary>
    /// Internal use only.
    /// </summary>
    internal interface IPolymorphicTupleItemTypeAttribute : IPolymorphicHelperAttribute {

        /// <summary>
        /// Gets the 1-origin item number of the generic type parameter which may use polymorphic serialization mechanism.
        /// </summary>
        /// <value>
        /// The 1-origin item number of the generic type parameter which may use polymorphic serialization mechanism.
        /// </value>
        int ItemNumber { get; }

    } // IPolymorphicTupleItemTypeAttribute

}
