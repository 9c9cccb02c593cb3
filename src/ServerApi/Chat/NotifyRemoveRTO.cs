/*
 * Notification request typed DoNotifyRemove; reqId and id come from its bases.
 */
using System;
using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyRemoveRTO : NotifyRTO
    {
        public NotifyRemoveRTO() : base(Type.DoNotifyRemove) { }
	}
}
