/*
 * DateTime conversion choices: Native is 0 and UnixEpoc is 1.
 */
namespace MsgPack.Serialization {

    public enum DateTimeConversionMethod {

        Native = 0,
        UnixEpoc = 1

    } // DateTimeConversionMethod
}
