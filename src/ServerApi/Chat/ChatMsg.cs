/*
 * A chat message under the OnMsg type, with a type byte, timestamp, room, sender and text.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class ChatMsg : ChatTO
	{
	    public byte messageType;

	    public long ts;

	    public string room;

	    public long senderId;

	    public string sender;

	    public string msg;

	    public ChatMsg() : base(Type.OnMsg) { }

		/// <summary>
		/// Formats as sender@room: text, e.g. "x@main: hi".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}@{1}: {2}", this.sender, this.room, this.msg);
		}
	}
}
