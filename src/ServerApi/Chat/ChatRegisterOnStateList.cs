/*
 * Carries a list of sender ids under the RegisterOnStateList chat type.
 */
using System;
using System.Collections.Generic;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class ChatRegisterOnStateList : ChatTO
	{
	    public List<long> senderIds;

        public ChatRegisterOnStateList() : base(Type.RegisterOnStateList) { }
	}
}
