/*
 * Database record pairing a friend-list entry with an AI complexity value.
 */
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;

namespace BRINOLIO.Database
{
	public class BotFriendInfo : DatabaseItem<BotFriendInfo>
	{
		public FriendListTO.FriendItem data;
		public AIComplexity aiComplexity;
	}
}
