/*
 * Shows a replay card for one match with the map title, the time, a localized match id and a
 * preview image fetched over the network while loader is visible. Its play button calls onPlay.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using ASU = BRINOLIO.Managers.SocialUtils;
using UI = UnityEngine.UI;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

	public class ReplayComponent : UnityEngine.UI.Windows.WindowComponent {

		public LinkerComponent loader;
		public TextComponent header;
		public TextComponent time;
		public TextComponent matchId;
		private ButtonComponent play;
		public LinkerComponent playLinker;
		public ImageComponent image;
		public LocalizationKey keyMatchId;

		public void SetInfo(long matchId, long time, MapBaseInfo map, System.Action onPlay) {
			
			loader.Show();
			
			// The preview arrives in a callback. loader hides whether or not a texture came back,
			// and a null texture leaves image unchanged.
			NetworkManager.GetGamePreview(matchId, (texture) => {
				
				if (texture != null) {
					image.SetImage(texture);
				}
				loader.Hide();
				
			});

			header.SetText(map.title);
			// An id of zero or below hides the id label instead of showing it.
			if (matchId > 0) {
				this.matchId.SetText(keyMatchId, matchId);
			} else {
				this.matchId.Hide();
			}

			this.time.SetValue(time);

			playLinker.Get(ref play);
			play.SetCallback(onPlay);
		}
	}
	
}
