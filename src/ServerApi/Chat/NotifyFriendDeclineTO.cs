/*
 * Friend notification typed OnNotifyFriendDecline, with sender id and name inherited.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyFriendDeclineTO : NotifyFriendTO
	{
        public NotifyFriendDeclineTO() : base(Type.OnNotifyFriendDecline) { }
	}
}
