using System;

namespace MsgPack.Serialization {

    /// <summary>
    /// Defines method parameter.
    /// </summary>
    /// <remarks>
    /// You can define the specified type instead of <see cref="Type"/> type.
    /// In such type, you must define members which are named parameter of the method.
    /// </remarks>
    internal interface INilImplicationHandlerParameter {

        /// <summary>
        ///		Item type.
        /// </summary>
        Type ItemType { get; }

    }
}
