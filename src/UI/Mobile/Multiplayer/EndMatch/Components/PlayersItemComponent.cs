/*
 * Fills one player row of the end-match list from a history player entry: avatar, league icon,
 * flag, name, total rating, rating change and level. It returns whether a profile button is shown,
 * and PlayersComponent uses that result to decide if the row is clickable.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components
{
	public class PlayersItemComponent : ButtonComponent
	{
		public ImageComponent flag;
		public LinkerComponent avatarLinker;
		private ProfileAvatarComponent avatar;
		public TextComponent username;
		public TextComponent level;
		
		public ImageComponent league;
		public IconSize leagueIconSize;
		
		public TextComponent ratingValue;
		public TextComponent ratingDelta;
		
		public Color ratingDeltaUpColor;
		public Color ratingDeltaDownColor;
		
		public WindowComponent profileButton;
		
		public bool SetInfo(BRINOLIO.ServerApi.HistoryListTO.HistoryItem.Player playerItem)
		{
			// A profile is offered only for other players with a positive server id. The local
			// user's own row, and ids of zero or below, get no profile button.
			bool showProfile = playerItem.userInfo.userId != SocialUtils.GetActive().GetLocalProfile(0).serverUserId &&
				playerItem.userInfo.userId > 0;
			profileButton.ShowHide(showProfile);
			
			this.avatarLinker.Get(ref this.avatar);
			this.avatar.SetInfo(playerItem.userInfo.avatarIndex, playerItem.userInfo.avatarBorderIndex);
			
			this.league.SetImage(LeaguesManager.GetLeagueByIndex(playerItem.userInfo.leagueIndex).GetIcon(leagueIconSize));
			
			// The flag comes from the first PlayerInfo whose color equals this player's color.
			var flag = DatabaseManager.GetFilteredFirst<PlayerInfo>(x => x.color == playerItem.playerInfo.GetColor()).flag;
			this.flag.SetImage(flag);
			
			this.username.SetText(playerItem.userInfo.name);
			
			this.ratingValue.SetValue(playerItem.scoreTotal);
			// The delta text always carries a sign: a score of 15 gives "+15" and -7 gives "-7". A
			// score of 0 gives "-0", but the branch below hides the label in that case.
			this.ratingDelta.SetText(playerItem.score <= 0 ? string.Format("-{0}", Mathf.Abs(playerItem.score)) : string.Format("+{0}", playerItem.score));
			if (playerItem.score > 0)
			{
				this.ratingDelta.Show();
				this.ratingDelta.SetTextColor(this.ratingDeltaUpColor);
			}
			else if (playerItem.score < 0)
			{
				this.ratingDelta.Show();
				this.ratingDelta.SetTextColor(this.ratingDeltaDownColor);
			}
			else
			{
				this.ratingDelta.Hide();
			}
			
			// The level is derived from experience points, not read from the entry.
			this.level.SetValue(Math.GetLevelFromExperience(playerItem.userInfo.exp));
			
			return showProfile;
		}
	}
}
