/*
 * Chat protocol message codes stored in one byte. Values are grouped: 0 to 7 cover messages,
 * members, history and state, 16 to 22 are notification events, and 32 to 35 are actions taken on
 * a notification.
 */
namespace BRINOLIO.ServerApi.Chat {

    public enum Type : byte {

        OnMsg = 0,
        OnMember = 1,
        OnHistory = 2,
        GetHistory = 3,
        OnMemberList = 4,
        SetState = 5,
        RegisterOnStateList = 6,
        OnStateList = 7,
        OnNotifyBase = 16,
        OnNotifyFriendRequest = 17,
        OnNotifyFriendAccept = 18,
        OnNotifyFriendDecline = 19,
        OnNotifyGameRequest = 20,
        OnNotifyConsoleAction = 21,
        OnNotifySpectatorInvite = 22,
        DoNotifyRead = 32,
        DoNotifyAccept = 33,
        DoNotifyDecline = 34,
        DoNotifyRemove = 35,

    } // Type

}
