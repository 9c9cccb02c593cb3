
/*
 * Abstract base for friend notifications, adding sender id and sender name to NotifyTO.
 */
using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
	public abstract class NotifyFriendTO : NotifyTO
	{
	    public long senderId;

	    public string senderName;

        public NotifyFriendTO(Type type) : base(type) { }
	}
}
