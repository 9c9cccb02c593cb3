/*
 * Fills one leaderboard row from a LeaderboardViewComponent.Item with the rank, the name, the
 * score grouped with commas, a colored score change and the earned gold. The local player's name
 * uses myColor and every other name is white.
 */
using UnityEngine;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using ASU = BRINOLIO.Managers.SocialUtils;
using UI = UnityEngine.UI;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;

	public class LeaderboardCellComponent : WindowComponent {

		[Header("Loaderboard Cell Component")]
		public Color plusColor;
		public Color minusColor;
		public Color myColor;

		public TextComponent number;
		public TextComponent username;
		public TextComponent score;
		public TextComponent scoreChange;
		public TextComponent gold;
		public ImageComponent userIcon;

		public void SetInfo(LeaderboardViewComponent.Item item) {

			this.number.SetValue(item.position);
			this.username.SetText(item.username);
			this.score.SetValue(item.score, TextValueFormat.WithCommas);
			
			var userColor = Color.white;
			if (item.IsMe() == true) {
				
				userColor = this.myColor;
				
			}
			this.username.SetTextColor(userColor);

			// Only positive changes get a "+" added here. For example, 1500 is formatted as 1,500
			// and shown as +1,500 in plusColor, while a negative value keeps its formatted text
			// and is shown in minusColor.
			var textScoreChange = TextComponent.FormatValue(item.scoreChange, TextValueFormat.WithCommas);
			if (item.scoreChange > 0) {
				
				this.scoreChange.SetTextColor(this.plusColor);
				textScoreChange = string.Format("+{0}", textScoreChange);
				
			} else if (item.scoreChange < 0) {
				
				this.scoreChange.SetTextColor(this.minusColor);
				
			} else {
				
				// A zero change hides the label, though its text is still set below.
				this.scoreChange.Hide(true);
				
			}
			
			this.scoreChange.SetText(textScoreChange);
			// Gold always gets a "+" prefix, whatever its value.
			this.gold.SetText(string.Format("+{0}", item.gold));

		}

	}

}
