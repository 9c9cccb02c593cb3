
/*
 * Abstract base for chat notifications, adding a numeric id to ChatTO.
 */
namespace BRINOLIO.ServerApi.Chat
{
	public abstract class NotifyTO : ChatTO
	{
        public long id;

		protected NotifyTO(Type type) : base(type) { }
	}
}
