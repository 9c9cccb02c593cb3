/*
 * Friend notification typed OnNotifyFriendAccept, with sender id and name inherited.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyFriendAcceptTO : NotifyFriendTO
	{
        public NotifyFriendAcceptTO() : base(Type.OnNotifyFriendAccept) { }
	}
}
