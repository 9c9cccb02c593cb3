/*
 * A member-level variant that adds Default at 0, which shifts Native and UnixEpoc up by one.
 */
namespace MsgPack.Serialization {

    public enum DateTimeMemberConversionMethod {

        Default = 0,
        Native = 1,
        UnixEpoc = 2

    } // DateTimeMemberConversionMethod
}
