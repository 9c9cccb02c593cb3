using System.Diagnostics.CodeAnalysis;

namespace MsgPack.Serialization {
    /// <summary>
    /// Defines behavior when received the nil value for the non-nullable value.
    /// </summary>
    public enum NilImplication {

        /// <summary>
        /// Does not treat nil value as null explicitly. Result is undefined.
        /// </summary>
        MemberDefault = 0,

        /// <summary>
        /// Treat nil value as null explicitly.
        /// </summary>
        Null = 1,

        /// <summary>
        /// Treat nil value as exception explicitly.
        /// </summary>
        Prohibit = 2
    }
}
