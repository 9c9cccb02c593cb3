/*
 * Friend list sources as single-bit byte values, from Common 0x01 to Bots 0x80.
 */
namespace BRINOLIO.ServerApi {
    public enum FriendsListType : byte {

        Common = 0x01,
        Steam = 0x02,
        Facebook = 0x04,
        PSN = 0x08,
        Apple = 0x10,
        Bots = 0x80

    } // FriendsListType

}
