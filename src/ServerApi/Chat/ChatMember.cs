/*
 * One chat member event: room, sender, timestamp, added flag, whereIs and state bytes, and a
 * count; typed OnMember.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
    public class ChatMember : ChatTO
    {
        public long ts;

        public string room;

        public long senderId;

        public string sender;

        public bool added;

        public byte whereIs;

        public byte state;

        public int count;

        public ChatMember() : base(Type.OnMember) { }
    }
}
