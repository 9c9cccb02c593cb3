/*
 * Base of chat messages: subclasses fix their Type through the protected constructor, and
 * GetTypeTO reads it back.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
	public class ChatTO
	{
		private Type type;

		protected ChatTO(Type type)
		{
			this.type = type;
		}

		public Type GetTypeTO()
		{
			return this.type;
		}
	}
}
