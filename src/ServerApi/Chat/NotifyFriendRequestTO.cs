/*
 * Friend notification typed OnNotifyFriendRequest, with sender id and name inherited.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyFriendRequestTO : NotifyFriendTO
	{
        public NotifyFriendRequestTO() : base(Type.OnNotifyFriendRequest) { }
	}
}
