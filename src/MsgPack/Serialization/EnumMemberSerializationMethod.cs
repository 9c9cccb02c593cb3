/*
 * A member-level enum setting in which Default at 0 comes before ByName and ByUnderlyingValue.
 */
namespace MsgPack.Serialization {

    public enum EnumMemberSerializationMethod {

        Default = 0,
        ByName = 1,
        ByUnderlyingValue = 2

    } // EnumMemberSerializationMethod
}
