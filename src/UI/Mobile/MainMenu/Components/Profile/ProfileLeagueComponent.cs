/*
 * Extends the league info view with the all-time best league, showing its rating as text and its
 * icon, looked up by index, at bestLeagueIconSize (Large by default).
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
	public class ProfileLeagueComponent : MpRating.LeagueInfoComponent
	{
		public TextComponent allTimeBestValue;
		public ImageComponent allTimeBestIcon;
		public IconSize bestLeagueIconSize = IconSize.Large;

		public override void SetInfo(IProfile profile)
		{
			base.SetInfo(profile);
			var bestLeagueInfo = LeaguesManager.GetLeagueByIndex(profile.bestLeagueIndex);
			this.allTimeBestValue.SetValue(profile.bestLeagueRating);

			this.allTimeBestIcon.SetImage(bestLeagueInfo.GetIcon(this.bestLeagueIconSize), null);
		}
	}
}
