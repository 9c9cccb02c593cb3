/*
 * Notification request typed DoNotifyRead; reqId and id come from its bases.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyReadRTO : NotifyRTO
	{
        public NotifyReadRTO() : base(Type.DoNotifyRead) { }
	}
}
