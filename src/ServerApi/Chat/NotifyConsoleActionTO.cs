/*
 * Notification carrying an action string, typed OnNotifyConsoleAction.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifyConsoleActionTO : NotifyTO
	{
		public string action;

        public NotifyConsoleActionTO() : base(Type.OnNotifyConsoleAction) { }
	}
}
