/*
 * Friend notification typed OnNotifySpectatorInvite, which also carries a room id.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifySpectatorInviteTO : NotifyFriendTO
	{
        public long roomId;

        public NotifySpectatorInviteTO() : base(Type.OnNotifySpectatorInvite) { }
	}
}
