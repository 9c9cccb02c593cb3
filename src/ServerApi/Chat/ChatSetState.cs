/*
 * Carries the whereIs and state bytes under the SetState type.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class ChatSetState : ChatTO
	{
	    public byte whereIs;

        public byte state;

        public ChatSetState() : base(Type.SetState) { }
	}
}
