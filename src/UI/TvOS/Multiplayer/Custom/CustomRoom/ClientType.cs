/*
 * A two-role byte enum with implicit values: Host is 0 and Client is 1.
 */
namespace BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom {
    public enum ClientType : byte {
        Host,
        Client
    } // ClientType

}
