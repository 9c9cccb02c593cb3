/*
 * Shows one participant inside an expanded replay row: name, hero icon looked up by hero id and
 * level, and a faction flag found by matching the player's color. Clicking opens the profile popup
 * for that player's user id.
 */
using BRINOLIO;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using UnityEngine;
using BRINOLIO.UI.Menu;
using BRINOLIO.UI.Menu.ProfilePopup;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ReplayItemPlayerComponent : ButtonComponent
	{
		public ImageComponent heroIcon;
		public ImageComponent flagIcon;
		public TextComponent playerName;

		public ServerApi.HistoryListTO.HistoryItem.Player player;
		
		public void SetInfo(ServerApi.HistoryListTO.HistoryItem.Player player)
		{
			this.player = player;
			// This uses the same lookup as the row's flags: the first PlayerInfo whose color
			// equals this player's color.
			var factionInfo = DatabaseManager.GetFilteredFirst<PlayerInfo>(x => x.color == player.playerInfo.GetColor());
			var heroInfo = HeroesManager.GetInfo(player.heroClientId, player.heroLevel);

			this.playerName.SetText(player.userInfo.name);
			
			this.heroIcon.SetImage(heroInfo.GetIcon(IconSize.Small));
			this.flagIcon.SetImage(factionInfo.flag);

			this.SetCallback(() => {
				
				this.OnPlayerClick();
			});
		}

		private void OnPlayerClick()
		{
			// The id is read when the button is clicked, from the player stored by the latest
			// SetInfo.
			long localUserId = player.userInfo.userId;
			WindowSystem.ShowAsync<ProfilePopupScreen>(s => s.OnParametersPass(localUserId));
		}
	}
}
