using System;
using BRINOLIO.ServerApi.Chat;
using BRINOLIO.ServerApi.Data;

namespace BRINOLIO.ServerApi.Chat
{
    /// <summary>
    /// Removes a notification.
    /// </summary>
    [Serializable]
	public class NotifyRemoveRTO : NotifyRTO
    {
        public NotifyRemoveRTO() : base(Type.DoNotifyRemove) { }
	}
}
