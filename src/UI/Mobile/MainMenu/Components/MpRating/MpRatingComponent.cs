/*
 * Drives the rating-match card of the main menu carousel. Each time the card is shown, it
 * subscribes to the local profile's hero, league and chest events, builds rating-match parameters
 * and fills the hero, league and chest views. Choosing a hero swaps the info container for a
 * chooser, and picking a different hero patches the stored parameters and writes the new hero to
 * the profile. The battle button either starts a first-start campaign map for test variant A
 * players or passes through up to two confirmation popups before opening the waiting screen with
 * the prepared parameters.
 */
using System;
using BRINOLIO.Database;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Managers;
using static BRINOLIO.Managers.HeroesManager;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Mobile.Craft.Craft;
using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components;
using BRINOLIO.UI.Mobile.RequestPopup;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	using Gameplay = BRINOLIO.Gameplay;
	public class MpRatingComponent : CarouselItemComponentBase
	{
		/// <summary>
		/// Static, so every instance shares it and it stays set for the rest of the process; the
		/// no-empty-chest-slot popup in DoBattle therefore appears at most once per run.
		/// </summary>
		public static bool sessionNoSlotsWarningShown = false;

		public HeroInfoComponent heroInfo;
		public LeagueInfoComponent leagueInfo;
		public ChestsComponent chests;

		public WindowComponent containerInfo;
		public WindowComponent containerChooser;

		public HeroesChooserComponent heroesChooser;

		public LinkerComponent selectHeroButtonLinker;
		ButtonComponent selectHeroButton;

		public LinkerComponent goBattleButtonLinker;
		public ButtonComponent goBattleButton;

		public TextComponent charges;
		public WindowComponent containerCharges;

		public WindowComponent noHeroContainer;

		/// <summary>
		/// This is rebuilt on every show by PrepareMatching. After that, DoHeroChanged only patches
		/// the hero id and its skin indices.
		/// </summary>
		MultiplayerManager.Matching.Parameters matchParameters;

		#region implemented abstract members of WindowComponent

		/// <summary>
		/// Resolves both buttons through their linkers and wires every callback; selectHeroButton
		/// must be set here because UpdateHeroes, which runs during OnShowBegin, enables or
		/// disables it.
		/// </summary>
		public override void OnInit()
		{
			base.OnInit();

			selectHeroButtonLinker.Get<ButtonComponent>(out this.selectHeroButton);
			this.selectHeroButton.SetCallback(this.DoChangeHero);

			goBattleButtonLinker.Get<ButtonComponent>(out this.goBattleButton);
			goBattleButton.SetCallback(this.DoBattle);

			leagueInfo.SetCallback(this.DoShowLeague);

			heroesChooser.SetCallbacks(this.DoCloseHeroesChooser, this.DoHeroChanged);
			heroInfo.SetCallback(this.DoHeroClick);
		}

		/// <summary>
		/// Resets to the info view, rebuilds the match parameters and refreshes all views from the
		/// local profile each time the card appears.
		/// </summary>
		public override void OnShowBegin()
		{
			base.OnShowBegin();

			RegisterEvents();

			containerInfo.Show();
			heroInfo.Show();
			containerChooser.Hide();

			PrepareMatching();

			SetInfo(SocialUtils.GetActive().GetLocalProfile());
		}

		/// <summary>
		/// Pairs with RegisterEvents in OnShowBegin so the profile stops calling into this
		/// component while it is hidden.
		/// </summary>
		public override void OnHideBegin()
		{
			base.OnHideBegin();

			UnregisterEvents();
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// Four hero events share UpdateHeroView and two chest events share UpdateChestsView; this
		/// list must stay identical to the one in UnregisterEvents so every added callback is
		/// removed.
		/// </summary>
		public void RegisterEvents()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile();
			profile.AddCallback(CallbackEventType.HeroChanged, this.UpdateHeroView);
			profile.AddCallback(CallbackEventType.HeroLevelChanged, this.UpdateHeroView);
			profile.AddCallback(CallbackEventType.HeroChargeChanged, this.UpdateHeroView);
			profile.AddCallback(CallbackEventType.HeroCardsChanged, this.UpdateHeroView);
			profile.AddCallback(CallbackEventType.LeagueChanged, this.UpdateLeagueView);
			profile.AddCallback(CallbackEventType.ChestsChanged, this.UpdateChestsView);
			profile.AddCallback(CallbackEventType.ChestsTimeChanged, this.UpdateChestsView);
		}

		public void UnregisterEvents()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile();
			profile.RemoveCallback(CallbackEventType.HeroChanged, this.UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.HeroLevelChanged, this.UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.HeroChargeChanged, this.UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.HeroCardsChanged, this.UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.LeagueChanged, this.UpdateLeagueView);
			profile.RemoveCallback(CallbackEventType.ChestsChanged, this.UpdateChestsView);
			profile.RemoveCallback(CallbackEventType.ChestsTimeChanged, this.UpdateChestsView);
		}
		#endregion

		/// <summary>
		/// Starts from the rating-match defaults, copies the profile's current hero and its two
		/// skin indices, and takes the maps from MapsManager. It then strips each of the three win
		/// modes whose mod is still locked for the player.
		/// </summary>
		void PrepareMatching()
		{
			this.matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();
			this.matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
			this.matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(this.matchParameters.heroClientId);
			this.matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(this.matchParameters.heroClientId);
			this.matchParameters.maps = MapsManager.GetMapsForMatching();
			this.matchParameters.playersCount = 0;
			if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.Conquest))
			{
				this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.Conquest);
			}
			if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.Domination))
			{
				this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.Domination);
			}
			if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.KingOfTheHill))
			{
				this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.KingOfTheHill);
			}
		}

		public void SetInfo(IProfile profile)
		{
			UpdateHeroView(profile);
			UpdateLeagueView(profile);
			UpdateChestsView(profile);

			UpdateHeroes(profile);
		}

		/// <summary>
		/// With zero opened heroes, the select button is disabled and the no-hero container is
		/// shown; with one or more, the button is enabled and the container is hidden.
		/// </summary>
		public void UpdateHeroes(IProfile profile)
		{
			this.heroesChooser.SetInfo(profile, profile.heroClientId);

			var heroesOpenedCount = profile.GetHeroesOpenedCount();
			this.selectHeroButton.SetEnabledState(heroesOpenedCount > 0);
			this.noHeroContainer.ShowHide(heroesOpenedCount == 0);
		}

		/// <summary>
		/// Charges are written as count/countMax, so 3 and 5 give "3/5"; the charge container is
		/// hidden when the hero's charges are unlimited.
		/// </summary>
		public void UpdateHeroView(IProfile profile)
		{
			var heroProfileInfo = profile.GetHeroItem();
			this.heroInfo.SetInfo(heroProfileInfo, heroProfileInfo.IsUpgradeAvailable());
			this.charges.SetText(string.Format("{0}/{1}", heroProfileInfo.charges.count, heroProfileInfo.charges.countMax));
			this.containerCharges.ShowHide(!heroProfileInfo.charges.IsUnlimited());
		}

		public void UpdateLeagueView(IProfile profile)
		{
			this.leagueInfo.SetInfo(profile);
		}

		public void UpdateChestsView(IProfile profile)
		{
			this.chests.SetInfo(profile);
		}

		/// <summary>
		/// Walks the first three first-start maps in order and returns the id of the first one not
		/// completed at any AI complexity: with map 0 completed and map 1 not, map 1's id is
		/// returned. When all three are completed it returns 0, which DoBattle reads as no campaign
		/// map to start.
		/// </summary>
		int GetLocalCampaignMapIdATest()
		{
			var mapIds = FirstStartManager.GetFirstMaps();

			var campaignMapInfo = CampaignManager.GetCampaignMapInfoById(FirstStartManager.GetGroupId());

			var campaignMapId = mapIds[0];
			bool isCampaignMapCompleted = CampaignManager.IsCompleted(campaignMapInfo, MapsManager.instance.GetMap(campaignMapId), AIComplexity.Any);
			if (isCampaignMapCompleted == true)
			{
				campaignMapId = mapIds[1];
				isCampaignMapCompleted = CampaignManager.IsCompleted(campaignMapInfo, MapsManager.instance.GetMap(campaignMapId), AIComplexity.Any);
				if (isCampaignMapCompleted == true)
				{
					campaignMapId = mapIds[2];
					isCampaignMapCompleted = CampaignManager.IsCompleted(campaignMapInfo, MapsManager.instance.GetMap(campaignMapId), AIComplexity.Any);
				}
			}
			if (isCampaignMapCompleted == true)
			{
				campaignMapId = 0;
			}

			return campaignMapId;
		}

		#region Buttons
		public void DoBattle()
		{
			Debug.Log("DoBattle");

			int campaignMapId;
			// The assignment inside the condition runs only for variant A because &&
			// short-circuits, and a result of 0 falls through to the rating-match path.
			if (SocialUtils.GetActive().GetLocalProfile().testVariant == User.TestVariant.A && (campaignMapId = this.GetLocalCampaignMapIdATest()) != 0)
			{
				Debug.Log("Campaign start: " + campaignMapId);
				var campaignMapInfo = CampaignManager.GetCampaignMapInfoById(FirstStartManager.GetGroupId());
				MapsManager.instance.LoadMap(campaignMapId, mapInfo =>
				{
					CampaignManager.StartMap(campaignMapInfo, mapInfo, AIComplexity.Easy, AIComplexity.Easy, FirstStartManager.GetHeroId(), FirstStartManager.GetHeroLevel());
				}, null, AIComplexity.Any, Mode.Default);
				return;
			}

			// Reads the matchParameters field when invoked, not when created.
			Action goBattle = () =>
			{
				WindowSystem.Show<WaitingScreen>(x =>
				{
					x.OnParametersPass(matchParameters);
				});
			};

			// Warns once per run when the profile has no empty chest slot, and only Button1
			// continues to the match. The flag is set before the popup appears, so declining does
			// not bring the warning back.
			Action goBattleCheckChests = () =>
			{
				if (sessionNoSlotsWarningShown == false && SocialUtils.GetActive().GetLocalProfile().chests.HasEmptySlots() == false)
				{
					sessionNoSlotsWarningShown = true;
					WindowSystem.Show<RequestPopupScreen>(x =>
					{
						x.SetParameters(new LocalizationKey {key = "MobileUI|PvPNoEmpty|Header"}, new LocalizationKey {key = "MobileUI|PvPNoEmpty|Text"}, new LocalizationKey {key = "MobileUI|PvPNoEmpty|ButtonOk"}, result =>
						{
							if (result == RequestPopupScreen.Buttons.Button1)
							{
								goBattle();
							}
						});
					});
				}
				else
				{
					goBattle();
				}
			};

			// Device-level PlayerPrefs flag where 0 means the first-multiplayer check has not run
			// yet. It is set to 1 before any popup, so the warning is offered only once, even if
			// the player declines.
			var states = PlayerPrefs.GetInt("Temp.FirstMultiplayerWithoutTutorial", 0);
			if (states == 0)
			{
				PlayerPrefs.SetInt("Temp.FirstMultiplayerWithoutTutorial", 1);
				var campaignMapInfo = CampaignManager.GetCampaignMapInfoById(FirstStartManager.GetGroupId());
				var isCampaignMapCompleted = CampaignManager.IsCompleted(campaignMapInfo, MapsManager.instance.GetMap(FirstStartManager.GetFirstMapId()), AIComplexity.Any);

				Debug.Log("FirstMultiplayerWithoutTutorial: " + isCampaignMapCompleted + " << " + FirstStartManager.GetGroupId() + ", " + FirstStartManager.GetFirstMapId());
				if (isCampaignMapCompleted == false)
				{
					WindowSystem.Show<RequestPopupScreen>(x =>
					{
						x.OnParametersPass(RequestPopupScreen.Buttons.Button1 | RequestPopupScreen.Buttons.Button2,
						                   new LocalizationKey {key = "MobileUI|PvPWarning|Header"},
						                   new LocalizationKey {key = "MobileUI|PvPWarning|Text"},
						                   new LocalizationKey {key = "MobileUI|PvPWarning|ButtonNo"},
						                   new LocalizationKey {key = "MobileUI|PvPWarning|ButtonOk"},
						                   result =>
						{
							// Only Button2 continues to the chest check; any other result leaves
							// the player on the menu.
							if (result == RequestPopupScreen.Buttons.Button2)
							{
								goBattleCheckChests();
							}
						});
					});
				}
				else
				{
					goBattleCheckChests();
				}
			}
			else
			{
				goBattleCheckChests();
			}
		}

		public void DoHeroClick()
		{
			Debug.Log("DoHeroClick");

			if (OfflineManager.IsOfflineMode() == true)
			{
				OfflineManager.instance.ShowNoInternet();
				return;
			}

			var profile = SocialUtils.GetActive().GetLocalProfile();

			var screen = WindowSystem.Show<CraftScreen>(x =>
			{
				x.OnParametersPass(profile.GetHeroItem());
			});
			screen.ShowAfterAnimation();
		}

		/// <summary>
		/// Like DoHeroClick, this refuses to open while offline; otherwise it swaps the info side
		/// for the chooser and refreshes the chooser list and button state.
		/// </summary>
		public void DoChangeHero()
		{
			Debug.Log("DoChangeHero");
			if (OfflineManager.IsOfflineMode() == true)
			{
				OfflineManager.instance.ShowNoInternet();
				return;
			}

			this.containerInfo.Hide();
			this.heroInfo.Hide();

			this.containerChooser.Show();

			UpdateHeroes(SocialUtils.GetActive().GetLocalProfile());
		}

		public void DoCloseHeroesChooser()
		{
			Debug.Log("DoCloseHeroesChooser");
			this.containerInfo.Show();
			this.heroInfo.Show();

			this.containerChooser.Hide();
		}

		/// <summary>
		/// Writes through the editable profile only when a different hero is picked: the chooser
		/// closes, the hero fields of matchParameters are patched from the read-only profile, and
		/// the new id is stored last. Picking the active hero leaves the chooser open and changes
		/// nothing.
		/// </summary>
		public void DoHeroChanged(HeroItem heroItem)
		{
			var profile  = SocialUtils.GetActive().GetLocalProfileForEdit();
			if (profile.heroClientId != heroItem.info.clientId)
			{
				DoCloseHeroesChooser();
				matchParameters.heroClientId = heroItem.info.clientId;
				matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(heroItem.info.clientId);
				matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(heroItem.info.clientId);
				profile.SetHeroClientId(heroItem.info.clientId);
			}
		}

		public void DoShowLeague()
		{
			Debug.Log("DoOpenLeague");
			var screen = this.GetWindow<MainMenuScreen>();
			screen.FlowLeagues(SocialUtils.GetActive().GetLocalProfile().serverUserId);
		}
		#endregion
	}
}
