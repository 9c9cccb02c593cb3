/*
 * List of chat members under the OnMemberList type. Each Item carries a room, a sender id and
 * name, a timestamp, and the whereIs and state bytes.
 */
using System;
using System.Collections.Generic;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
    public class ChatMemberList : ChatTO
    {
        [Serializable]
        public class Item
        {
            public long ts;

            public string room;

            public long senderId;

            public string sender;

            public byte whereIs;

            public byte state;
        }

        public List<Item> list;

        public ChatMemberList() : base(Type.OnMemberList) { }
    }
}
