/*
 * Notification request typed DoNotifyAccept; reqId and id come from its bases.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyAcceptRTO : NotifyRTO
    {
        public NotifyAcceptRTO() : base(Type.DoNotifyAccept) { }
	}
}
