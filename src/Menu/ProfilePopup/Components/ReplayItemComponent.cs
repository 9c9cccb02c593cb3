/*
 * Renders one row of a battle-history list. SetInfo stores the history item and resets the row to
 * collapsed. It picks the background from the row index and fills map, score, duration, result and
 * player flags, using the entry whose user id matches userId. The row is itself a button, and a
 * click flips the collapsed flag. RefreshCollapse then shows or hides the expanded section, builds
 * its player list and offers the watch button only when the recorded client version equals the
 * running one.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using System.Linq;
using BRINOLIO;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Replays;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ReplayItemComponent : UnityEngine.UI.Windows.Components.ButtonComponent
	{
		public LocalizationKey keyMatchId;

		public Sprite collapseIconUp;
		public Sprite collapseIconDown;

		public ImageComponent evenContainer;
		public ImageComponent oddContainer;

		public ImageComponent won;
		public ImageComponent lost;
		
		public ListComponent playersFlags;
		public TextComponent mapNumber;
		public TextComponent mapTitle;
		public TextComponent battleTime;
		public TextComponent date;
		
		public ImageComponent collapse;
		public TextComponent rating;
		public ButtonComponent shareButton;
		public ButtonComponent watchButton;
		public WindowComponent collapsedContent;
		public ImageComponent mapPreview;
		public ListComponent players;

		public TextComponent differentVersion;
		
		/// <summary>
		/// Shared by SetInfo, RefreshCollapse and OnWatchClick, so expanding or watching always
		/// uses the item stored by the latest SetInfo.
		/// </summary>
		private ServerApi.HistoryListTO.HistoryItem data;
		private bool collapsed = true;
		
		public void SetInfo(long userId, ServerApi.HistoryListTO.HistoryItem data, int index)
		{
			this.data = data;
			this.collapsed = true;
			this.collapsedContent.Hide();
			
			// Alternating backgrounds: index 0 shows evenContainer and index 3 shows oddContainer.
			// The forced, immediate replace lets a reused row switch without animating.
			this.evenContainer.ShowHide(index % 2 == 0, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
			this.oddContainer.ShowHide(index % 2 != 0, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
			
			var mapInfo = BaseManager<MapsManager>.instance.GetMap(data.mapId);
			// When the map or the viewed user is missing, this call returns before any text, image
			// or click callback is set, so the row keeps whatever an earlier SetInfo left.
			if (mapInfo == null) return;

			var info = data.players.FirstOrDefault(x => x.userInfo.userId == userId);
			if (info == null) return;
			
			this.mapNumber.SetText(this.keyMatchId, data.matchId);
			this.mapTitle.SetText(mapInfo.title);
			// Score formatting: 15 becomes "+15", while 0 stays "0" and -8 stays "-8".
			this.rating.SetText(info.score <= 0 ? info.score.ToString() : string.Format("+{0}", info.score));
			// Duration is the end time minus the start time of the battle.
			this.battleTime.SetValue(data.endBattleTime - data.startBattleTime);
			this.date.SetValue(data.endBattleTime);

			this.won.ShowHide(info.win == true, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
			this.lost.ShowHide(info.win == false, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
			
			this.mapPreview.SetImage(mapInfo.preferences.preview);

			this.playersFlags.SetItems<ImageComponent>(data.players.Length, (item, i) => {
				
				item.SetTransformAs(this.playersFlags.source);
				var player = data.players[i];
				// A player's flag comes from the first PlayerInfo record whose color matches the
				// player's color.
				var playerInfo = BRINOLIO.Database.Managers.DatabaseManager.GetFilteredFirst<PlayerInfo>(x => x.color == player.playerInfo.GetColor());

				item.SetImage(playerInfo.flag);
				
			});

			this.SetCallback(() => {
				
				this.OnCollapseToggle();
				
			});

			// With collapsed just reset to true, this sets the down icon and keeps the expanded
			// content hidden.
			this.RefreshCollapse();
		}

		private void OnCollapseToggle()
		{
			this.collapsed = !this.collapsed;
			this.RefreshCollapse();
		}

		/// <summary>
		/// The expanded branch rebuilds the player list and reassigns the watch callback every time
		/// the row is opened.
		/// </summary>
		private void RefreshCollapse()
		{
			if (this.collapsed == true)
			{
				this.collapse.SetImage(this.collapseIconDown);
				
				this.collapsedContent.Hide();
			}
			else
			{
				this.collapse.SetImage(this.collapseIconUp);
				this.collapsedContent.Show();

				// The stored clientVersion is compared as a string with ProductInfo.VERSION. Any
				// difference shows the notice and hides the watch button.
				var differentVersion = this.data.clientVersion != ProductInfo.VERSION.ToString();
				this.differentVersion.ShowHide(differentVersion == true, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
				this.watchButton.ShowHide(!differentVersion, AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));
				this.watchButton.SetCallback(this.OnWatchClick);
				
				this.players.SetItems<ReplayItemPlayerComponent>(data.players.Length, (item, index) => {
					
					item.SetTransformAs(this.players.source);
					var info = data.players[index];
					item.SetInfo(info);
				});
			}
		}

		private void OnWatchClick()
		{
			var replayInfo = this.data;
			// The replay is marked as stored on the server before it is handed to the waiting
			// screen.
			replayInfo.storageType = ReplayStorageBase.StorageType.Server;
			WindowSystem.ShowAsync<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>((s) => s.OnParametersPass(replayInfo));
		}
	}
}
