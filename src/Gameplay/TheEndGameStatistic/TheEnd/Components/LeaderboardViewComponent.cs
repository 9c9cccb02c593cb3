/*
 * Turns a match history record into a leaderboard list. SetInfo wraps each player in an Item,
 * sorts the items by position and calls UpdateData, which builds one LeaderboardCellComponent per
 * item. The optional callback given to SetInfo is kept in onItem, so every later UpdateData call
 * runs it again on each cell after that cell's own SetInfo.
 */
using System;
using System.Linq;
using UIW = UnityEngine.UI.Windows;
using UIWC = UnityEngine.UI.Windows.Components;
using UnityEngine;
using BRINOLIO.Gameplay.Modules.Mods;
using static BRINOLIO.ServerApi.HistoryListTO;
using BRINOLIO.Database;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

	using ASU = Managers.SocialUtils;
	using ASP = Managers.SocialPlatforms;

	public class LeaderboardViewComponent : UIWC.ListViewComponent {

		[Serializable]
		public class Item {

			public int position;
			public long userId;
			public string username;
			public int heroClientId;
			public int heroLevel;
			public RaceInfo.PlayerColor playerColor;
			public int score;
			public int scoreChange;
			public int gold;
			public bool winner;
			public int skinIndex;

			public Item(HistoryItem.Player userScore) {

			}

			public bool IsMe() {

				// A row belongs to the local player when its userId equals the serverUserId of the
				// active platform's local profile.
				return userId == ASU.GetActive().GetLocalProfile().serverUserId;

			}

		}

		public Item[] items;

		private Action<LeaderboardCellComponent, Item> onItem;

		public void SetError() {
			
			this.Hide();
			
		}

		public void SetInfo(HistoryItem historyItem, Action<LeaderboardCellComponent, Item> onItem = null) {

			// A null record returns at once and leaves the previous items, callback and visibility
			// as they were.
			if (historyItem == null) return;
			
			this.onItem = onItem;
			
			var userItems = historyItem.players;
			this.items = new Item[userItems.Length];
			for (int i = 0; i < this.items.Length; ++i) {
				
				this.items[i] = new Item(userItems[i]);
				
			}
			// OrderBy sorts in ascending order and is stable, so rows with equal positions keep
			// the order the players had in the record.
			this.items = this.items.OrderBy(x => x.position).ToArray();

			this.UpdateData();
			
			this.Show();
			
		}

		public void UpdateData() {
			
			this.SetItems<LeaderboardCellComponent>(this.items.Length, (element, index) => {
				
				element.SetInfo(this.items[index]);
				if (this.onItem != null) this.onItem.Invoke(element, this.items[index]);

			});
			
		}

	}

}
