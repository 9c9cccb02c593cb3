/*
 * A custom-room role stored in one byte, with None at 0 ahead of host, client and spectator.
 */
namespace BRINOLIO.UI.Menu.MultiplayerCustomTab {
    public enum ClientType : byte {

        None = 0x00,
        Host = 0x01,
        Client = 0x02,
        Spectator = 0x03

    } // ClientType

}
