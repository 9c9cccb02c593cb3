/*
 * The origin of a chat message, stored in one byte: common, system or admin.
 */
namespace BRINOLIO.ServerApi.Chat {

    public enum ChatMessageType : byte {

        Common = 0x00,
        System = 0x01,
        Admin = 0x02

    } // ChatMessageType

}
