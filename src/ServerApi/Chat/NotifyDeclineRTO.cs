/*
 * Notification request typed DoNotifyDecline; reqId and id come from its bases.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyDeclineRTO : NotifyRTO
    {
        public NotifyDeclineRTO() : base(Type.DoNotifyDecline) { }
	}
}
