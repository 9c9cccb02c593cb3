namespace MsgPack.Serialization.Polymorphic {
    /// <summary>
    /// Internal use only.
    /// </summary>
    internal enum TypeInfoEncoding : byte {

        /// <summary>
        /// 0 selects a registered known type and 1 a raw compressed form.
        /// </summary>
        KnownType = 0,

        RawCompressed = 1

    } // TypeInfoEncoding

}
