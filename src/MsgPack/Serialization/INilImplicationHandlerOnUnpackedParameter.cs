namespace MsgPack.Serialization {
    /// <summary>
    ///		Defines handler which called on successfully unpacked.
    /// </summary>
    internal interface INilImplicationHandlerOnUnpackedParameter<TAction> : INilImplicationHandlerParameter {

        /// <summary>
        /// Holds the action to run after a value unpacks successfully.
        /// </summary>
        TAction Store { get; }

    }
}
