/*
 * Shows the local player's league with its icon, highlight and title, plus their place and rating
 * fetched from the leaderboard. It also holds a chooser for how many players a game should have.
 * Chooser buttons and their tips depend on the profile's experience compared with game-data
 * thresholds. The chosen index is saved in PlayerPrefs, restored on each show and passed to the
 * owner's callback. A click on the league icon goes to the league callback set through Init.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Database;
using BRINOLIO.Menu.Components.Leagues;
using BRINOLIO.Menu.MultiplayerCustomTab.Components;
using BRINOLIO.ServerApi;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using System;

namespace BRINOLIO.UI.Menu.Components.Leagues
{
	public class LeaguesComponent : WindowComponent
	{
		public LinkerComponent header;

		public TextComponent placeValue;
		public TextComponent ratingValue;

		public LinkerComponent loader;
		public ButtonComponent leagueButton;
		public ImageComponent highlight;

		public GDInt game3Players;
		public GDInt game4Players;

		public LocalizationKey keyGameRandom;
		public LocalizationKey keyGame2Players;
		public LocalizationKey keyGame3Players;
		public LocalizationKey keyGame4Players;

		public LocalizationKey keyGameRandomLocked;
		public LocalizationKey keyGame3PlayersLocked;
		public LocalizationKey keyGame4PlayersLocked;

		public MapPreferencesChooserComponent players;

		private Action<int> onPlayersChanged;
		private Action onLeagueClick;

		public override void OnInit()
		{
			base.OnInit();

			this.players.Init(this.OnPlayersChanged);

			var localProfile = SocialUtils.GetActive().GetLocalProfile(0);

			var disableRandom = localProfile.experience < this.game3Players.Get();
			var disableThree = localProfile.experience < this.game3Players.Get();
			var disableFour = localProfile.experience < this.game4Players.Get();

			// The two-player button at index 1 is always enabled; the others depend on the
			// experience checks above.
			this.players.SetButtonState(0, !disableRandom);
			this.players.SetButtonState(1, true);
			this.players.SetButtonState(2, !disableThree);
			this.players.SetButtonState(3, !disableFour);

			this.OnLocalizationChanged();
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();

			// The loader shows, and the header and league button stay hidden, until the
			// leaderboard reply arrives.
			loader.Show(isAnimated:true);
			header.Hide();
			leagueButton.Hide();

			// Defaults to index 1 when nothing has been saved.
			this.players.Select(PlayerPrefs.GetInt(nameof(LeaguesComponent) + ".Selected", 1));
		}

		public override void OnShowEnd()
		{
			base.OnShowEnd();

			var league = LeaguesManager.GetMyLeague();
			highlight.SetImage(league.highlight);
			leagueButton.SetImage(league.GetIcon(IconSize.Large));
			leagueButton.SetCallback(() => { OnLeagueClick();
			});
			// Place and rating show a hyphen until the reply finds the local player.
			placeValue.SetHyphenSymbol();
			ratingValue.SetHyphenSymbol();
			header.Get<TextComponent>().SetText(league.title);
			long myId = SocialUtils.GetActive().GetLocalProfile(0).serverUserId;
			NetworkManager.GetLeaderBoard(myId, (ResponseData<BoardTO> board) => 
			{
				// On error only the loader is hidden, so the header and league button stay hidden
				// for this show.
				if (board.WithError() == true)
				{
					loader.Hide();
					return;
				}

				int i = 0;
				for (; i < board.data.list.Count; i++)
				{
					// Place is the list index plus one, so the local player at index 4 is shown as
					// place 5. If the player is absent, the hyphens remain.
					int place = i + 1;
					BoardTO.UserScore ur = board.data.list[i];
					if (ur.userId == myId)
					{
						placeValue.SetValue(place);
						ratingValue.SetValue(ur.score);
						break;
					}
				}
				loader.Hide();
				leagueButton.Show();
				header.Show();
			});
		}

		public override void OnLocalizationChanged()
		{
			base.OnLocalizationChanged();

			var localProfile = SocialUtils.GetActive().GetLocalProfile(0);

			var disableRandom = localProfile.experience < this.game3Players.Get();
			var disableThree = localProfile.experience < this.game3Players.Get();
			var disableFour = localProfile.experience < this.game4Players.Get();

			this.players.GetButton<ButtonWithTipComponent>(0).SetTextToTip(disableRandom == false ? this.keyGameRandom : this.keyGameRandomLocked);
			this.players.GetButton<ButtonWithTipComponent>(1).SetTextToTip(this.keyGame2Players);
			// Locked tips get the threshold and the experience still missing: with a threshold of
			// 500 and 320 experience, the arguments are 500 and 180.
			if (disableThree == true) this.players.GetButton<ButtonWithTipComponent>(2).SetTextToTip(this.keyGame3PlayersLocked, this.game3Players.Get(), this.game3Players.Get() - localProfile.experience);
			else this.players.GetButton<ButtonWithTipComponent>(2).SetTextToTip(this.keyGame3Players);
			if (disableFour == true) this.players.GetButton<ButtonWithTipComponent>(3).SetTextToTip(this.keyGame4PlayersLocked, this.game4Players.Get(), this.game4Players.Get() - localProfile.experience);
			else this.players.GetButton<ButtonWithTipComponent>(3).SetTextToTip(this.keyGame4Players);
		}

		public void Init(Action<int> onPlayersChanged, Action onLeagueClick)
		{
			this.onPlayersChanged = onPlayersChanged;
			this.onLeagueClick = onLeagueClick;
		}

		private void OnLeagueClick()
		{
			if (this.onLeagueClick != null) this.onLeagueClick();
		}

		private void OnPlayersChanged(int index)
		{
			// Saved under the key LeaguesComponent.Selected, the same key OnShowBegin reads back.
			PlayerPrefs.SetInt(nameof(LeaguesComponent) + ".Selected", index);
			if (this.onPlayersChanged != null) this.onPlayersChanged(index);
		}
	}
}
