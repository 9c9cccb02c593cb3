/*
 * Tip window that shows a user's profile in a ProfilePanelComponent. The profile arrives through
 * one of two OnParametersPass overloads: either as an IProfile, or as a leaderboard item whose
 * score fields are copied into a new Profile. It must be passed before OnShowBegin, which fills
 * and shows the panel fetched from the linker in OnInit.
 */
namespace UnityEngine.UI.Windows.Types {
	using UnityEngine;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using BRINOLIO.UI.Menu.Components;
	using UnityEngine.UI.Windows.Transitions;
	using BRINOLIO.UI.Menu;
	using UnityEngine.Events;
	using UnityEngine.UI.Windows.Plugins.Flow;
	using BRINOLIO.Gameplay;
	using BRINOLIO.Managers;
	using BRINOLIO.Database;
	using BRINOLIO.Managers.SocialPlatforms;
	using BRINOLIO.Menu.TopMenu.Components;
	using BRINOLIO.Menu.Components.Leagues;

	public class UserTipWindowType : TipWindowType {

		public LinkerComponent userInfoLinker;
		private ProfilePanelComponent userInfoComponent;

		private IProfile userInfo;

		public void OnParametersPass(IProfile profile) {

			this.userInfo = profile;

		}

		public void OnParametersPass(LeaderboardViewComponent.Item userInfo) {

			// Only avatar, name, experience, league, server user id and platform id are copied;
			// every other field stays as new Profile() sets it.
			var newProfile = new Profile();
			newProfile.SetAvatarIndex(userInfo.userScore.avatarIndex);
			newProfile.SetUserName(userInfo.userScore.name);
			newProfile.SetExperience(userInfo.userScore.exp);
			newProfile.SetLeagueIndex(userInfo.userScore.leagueIndex);
			newProfile.SetServerUserId(userInfo.userScore.userId);
			newProfile.SetUserID(userInfo.userScore.platformId);
			this.userInfo = newProfile;

		}

		public override void OnInit() {

			base.OnInit();

			this.userInfoLinker.Get<ProfilePanelComponent>(ref this.userInfoComponent);

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			this.userInfoComponent.SetInfo(this.userInfo, false);
			this.userInfoComponent.Show();

		}

	}

}
