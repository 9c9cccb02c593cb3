/*
 * Builds one list row per player of a history item. A row's SetInfo decides whether a profile may
 * be opened. If so, clicking the row passes that player's userId to onProfileOpen; if not, the
 * row's callbacks are removed.
 */
using System;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components
{
	public class PlayersComponent : ListComponent
	{
		public void SetInfo(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, Action<long> onProfileOpen)
		{
			this.SetItems<PlayersItemComponent>(historyItem.players.Length, (PlayersItemComponent item, int index) =>
			                                    {
				bool showProfile = item.SetInfo(historyItem.players[index]);
				if (showProfile)
				{
					item.SetCallback(() =>
					                 {
						onProfileOpen(historyItem.players[index].userInfo.userId);
					});
				}
				else
				{
					item.RemoveAllCallbacks();
				}
			});
		}
	}
}
