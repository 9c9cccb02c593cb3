/*
 * Where a user currently is, stored in one byte: offline, Steam client, lobby, replay, campaign,
 * tutorial, skirmish or multiplayer.
 */
namespace BRINOLIO.User {
    public enum WhereIs : byte {

        Offline = 0,
        InSteamClient = 1,
        InLobby = 2,
        InReplay = 3,
        InCampaign = 4,
        InTutorial = 5,
        InSkirmish = 6,
        InMultiplayer = 7

    } // WhereIs

}
