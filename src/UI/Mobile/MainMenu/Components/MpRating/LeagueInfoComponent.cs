/*
 * Fills the league panel from a profile: league title, place, rating and icon, plus an optional
 * beginner star row. The league is looked up by the profile's leagueIndex.
 */
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class LeagueInfoComponent : ButtonComponent
	{
		public IconSize leagueIconSize = IconSize.Large;
		public TextComponent caption;
		public TextComponent placeValue;
		public TextComponent ratingValue;
		public ImageComponent leagueIcon;
		public NoobScoresComponent noobScores;

		public virtual void SetInfo(BRINOLIO.Managers.SocialPlatforms.IProfile profile)
		{
			LeagueInfo info = Managers.LeaguesManager.GetLeagueByIndex(profile.leagueIndex);
			caption.SetText(info.title);
			// A place of 0 is shown as a hyphen instead of a number.
			if (profile.leaguePlace == 0)
			{
				placeValue.SetHyphenSymbol();
			}
			else
			{
				placeValue.SetValue(profile.leaguePlace);
			}
			ratingValue.SetValue(profile.leagueRating);
			leagueIcon.SetImage(info.GetIcon(leagueIconSize));
			if (noobScores != null)
			{
				// The star row disappears once victories reach the star count. With 3 stars, 2
				// victories show the row with 2 lit, and 3 victories hide it.
				if (profile.stat.victoryCount >= noobScores.stars.Length)
				{
					noobScores.Hide();
				}
				else
				{
					noobScores.Show();
					noobScores.SetInfo(profile);
				}
			}
		}
	}
}
