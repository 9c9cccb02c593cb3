/*
 * Chat history reply: a list of ChatMsg items, typed OnHistory.
 */
using System;
using System.Collections.Generic;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class ChatHistory : ChatTO
	{
	    public List<ChatMsg> list;

        public ChatHistory() : base(Type.OnHistory) { }
	}
}
