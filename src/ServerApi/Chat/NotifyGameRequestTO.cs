/*
 * Friend notification typed OnNotifyGameRequest, which also carries a room id.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyGameRequestTO : NotifyFriendTO
	{
        public long roomId;

        public NotifyGameRequestTO() : base(Type.OnNotifyGameRequest) { }
	}
}
