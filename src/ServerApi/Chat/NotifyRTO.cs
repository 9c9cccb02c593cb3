/*
 * Abstract base for notification requests, adding reqId to NotifyTO.
 */
using System;

using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
	public abstract class NotifyRTO : NotifyTO
    {
        public long reqId;

		public NotifyRTO(Type type) : base(type) { }
	}
}
