/*
 * Builds a pause-style popup menu whose buttons are rebuilt on each show to suit where it was
 * opened: main menu, campaign, local match, online match or replay. Callers pass that context and
 * a pause flag through OnParametersPass before the window shows. OnInit wires the header to the
 * back-button behaviour and the optional footer button to closing. OnShowBegin fills the list,
 * sets up console key navigation when that module exists, and pauses the current battle if asked;
 * OnHideBegin resumes it. Actions that leave the match surrender, disconnect and tear down the
 * gameplay screen behind an async loader.
 */
namespace BRINOLIO.UI.Menu.PopupMenu
{
	using UnityEngine;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Extensions;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Modules;
	using UnityEngine.UI.Windows.Plugins.Localization;
	using BRINOLIO.UI.Mobile.Common.Settings;
	using UI.Gameplay.Gameplay;
	using BRINOLIO.Gameplay;
	using BRINOLIO.Database;
	using BRINOLIO.Managers;
	using BRINOLIO.Managers.Multiplayer;
	using BRINOLIO.UI.Mobile.Campaign.Campaign;

	public class PopupMenuScreen : PopupMenuScreenBase
	{
		/// <summary>
		/// Selects which set of items OnShowBegin adds; each value has its own branch there.
		/// </summary>
		public enum Variant : byte
		{
			InMenu,
			InCampaign,
			InLocalMatch,
			InRealMatch,
			InReplay,
		}

		[Header("Localization Keys")]
		public LocalizationKey locKeySettings;
		public LocalizationKey locKeyChangePlayer;
		public LocalizationKey locKeyQuit;
		public LocalizationKey locKeyRestart;
		public LocalizationKey locKeyQuitToMap;
		public LocalizationKey locKeyQuitToMenu;
		public LocalizationKey locKeyResign;

		/// <summary>
		/// Read by OnShowBegin and OnRestart, so OnParametersPass must run before showing;
		/// otherwise it stays InMenu.
		/// </summary>
		private Variant variant;
		/// <summary>
		/// When true, showing pauses Battle.current and hiding resumes it, so the two stay paired.
		/// </summary>
		private bool pauseBattle;

		private ButtonComponent button;
		private ButtonComponent header;
		private Components.PopupMenuComponent menu;

		public void OnParametersPass(Variant variant, bool pauseBattle)
		{
			this.variant = variant;
			this.pauseBattle = pauseBattle;
		}

		public override void OnInit()
		{
			base.OnInit();

			this.GetLayoutComponent(out this.header, LayoutTag.Header);
			this.GetLayoutComponent(out this.button, LayoutTag.Footer);
			this.GetLayoutComponent(out this.menu, LayoutTag.Content);
			
			// The header is used without a null check, unlike the footer button below, which may
			// be absent.
			this.header.SetCallback(this.events.backButtonBehaviour.Call);
			if (this.button != null) this.button.SetCallback(this.OnContinue);
		}
		
		public override void OnShowBegin()
		{
			base.OnShowBegin();

			var consoleKeys = this.GetModule<ConsoleKeys>();
			
			// Clearing first stops items from an earlier show from piling up, since the list is
			// rebuilt every time.
			menu.Clear();

			if (this.variant == Variant.InMenu)
			{
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnSettings()).SetText(this.locKeySettings);

				if (SocialUtils.GetActive().canChangePlayer == true)
				{
					menu.AddItem<ButtonComponent>().SetCallback(() => this.OnLogout()).SetText(this.locKeyChangePlayer);
				}

				var showQuit = true;
				// Quit is left out whenever the console key module is present.
				if (consoleKeys != null) showQuit = false;
				if (showQuit == true)
				{
					menu.AddItem<ButtonComponent>().SetCallback(() => this.OnQuit()).SetText(this.locKeyQuit);
				}
			}
			else if (variant == Variant.InCampaign)
			{
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnSettings()).SetText(this.locKeySettings);
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnRestart()).SetText(this.locKeyRestart);
				// On tvOS the quit-to-map item is skipped, so this list has three items instead of
				// four.
				if (WindowSystem.GetCurrentRuntimePlatform() != RuntimePlatform.tvOS) menu.AddItem<ButtonComponent>().SetCallback(() => this.OnMap()).SetText(this.locKeyQuitToMap);
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnMenu()).SetText(this.locKeyQuitToMenu);
			}
			else if (variant == Variant.InLocalMatch)
			{
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnSettings()).SetText(this.locKeySettings);
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnRestart()).SetText(this.locKeyRestart);
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnMenu()).SetText(this.locKeyQuitToMenu);
			}
			else if (variant == Variant.InRealMatch)
			{
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnSettings()).SetText(this.locKeySettings);
				// Resign is offered only with a live battle, a non-spectator local player who has
				// not ended, and a mode other than co-op.
				if (Battle.current != null &&
					Battle.current.HasMode(Battle.Mode.Spectator) == false &&
					Battle.current.players.me.ended == false &&
					Battle.current.matchingParameters.GetMode() != BRINOLIO.Database.Map.Mode.COOP) 
				{
					menu.AddItem<ButtonComponent>().SetCallback(() => this.OnDefeat()).SetText(this.locKeyResign);
				}
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnMenu()).SetText(this.locKeyQuitToMenu);
			}
			else if (this.variant == Variant.InReplay)
			{
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnSettings()).SetText(this.locKeySettings);
				menu.AddItem<ButtonComponent>().SetCallback(() => this.OnMenu()).SetText(this.locKeyQuitToMenu);
			}
			
			// With console keys, focus starts on the first menu item and the footer button is
			// hidden while input is present, then shown again when it is not.
			if (consoleKeys != null)
			{
				consoleKeys.Clear(true);
				consoleKeys.AddBackButton();
				consoleKeys.RegisterInput(() => {
					consoleKeys.AddSelector(menu.GetItem(0, true), ConsoleKeys.Axis.Vertical);
					if (this.button != null) this.button.Hide();
				});
				consoleKeys.RegisterNoInput(() =>
				{
					if (this.button != null) this.button.Show();
				});
				consoleKeys.ChangeInput();
				
			} else if (this.button != null)
			{
				this.button.Show();
			}

			// Skipped when no battle is running, so the menu can also open outside gameplay.
			if (this.pauseBattle == true && BRINOLIO.Gameplay.Battle.current != null) BRINOLIO.Gameplay.Battle.current.Pause();
		}

		public override void OnHideBegin()
		{
			base.OnHideBegin();
			if (this.pauseBattle == true && BRINOLIO.Gameplay.Battle.current != null) BRINOLIO.Gameplay.Battle.current.Resume();
		}

		public void OnSettings()
		{
			WindowSystem.Show<SettingsScreen>();
		}

		public void OnMap()
		{
			// The loader stays up through the whole teardown and is hidden only in the last
			// callback.
			WindowSystem.ShowAsyncLoader(() => {
				// Surrenders and closes this popup, then records the battle defeat with a
				// disconnect status.
				this.OnDefeat();

				if (Battle.current != null)
				{
					Battle.current.Defeat(Battle.Results.DefeatStatus.Disconnect);
				}

				// Map group info is read before teardown begins and is handed to the campaign
				// screen opened at the end.
				var mapGroupInfo = CampaignManager.GetMapGroupInfo();

				var gameplayScreen = WindowSystem.FindOpened<GameplayScreen>();
				MultiplayerManager.Disconnect(() => {

					gameplayScreen.UnloadPre(() => {

						gameplayScreen.UnloadPost();

					});

					// Once the quit finishes, the gameplay screen hides and the campaign map opens
					// after its animation.
					gameplayScreen.QuitToMenu(false, MultiplayerCustomTab.ClientType.None, () => {

						gameplayScreen.Hide();

						var screen = WindowSystem.Show<CampaignScreen>((x) => x.OnParametersPass(mapGroupInfo, null));
						screen.ShowAfterAnimation();
						WindowSystem.HideAsyncLoader();

					});
				});

			});
		}

		public void OnMenu()
		{
			// Follows the same steps as OnMap but ends on the menu instead of opening the campaign
			// screen.
			WindowSystem.ShowAsyncLoader(() => {
				
				this.OnDefeat();
				
				if (Battle.current != null)
				{
					Battle.current.Defeat(Battle.Results.DefeatStatus.Disconnect);
				}

				var gameplayScreen = WindowSystem.FindOpened<GameplayScreen>();
				MultiplayerManager.Disconnect(() => {
					
					gameplayScreen.UnloadPre(() => {
						
						gameplayScreen.UnloadPost();
						
					});
					
					gameplayScreen.QuitToMenu(false, MultiplayerCustomTab.ClientType.None, () => {
						
						gameplayScreen.Hide();
						WindowSystem.HideAsyncLoader();
						
					});
				});
				
			});
		}

		/// <summary>
		/// Hiding always happens, even with no battle; hiding also runs the resume in OnHideBegin
		/// when pausing was requested.
		/// </summary>
		public void OnDefeat()
		{
			if (Battle.current != null)
			{
				Battle.current.players.me.Surrender();
			}

			this.Hide();
		}

		public void OnRestart()
		{
			// Other variants make this a no-op, so the popup stays open.
			if (this.variant == Variant.InLocalMatch ||
				this.variant == Variant.InCampaign)
			{
				Battle.current.RestartLocalGame();
				this.Hide();
			}
		}

		public void OnLogout()
		{
			GameManager.Logout(null);
		}

		public void OnQuit()
		{
			Debug.Log("Quiting...");
			Application.Quit();
		}

		/// <summary>
		/// Bound to the footer button in OnInit; closing the popup resumes a paused battle.
		/// </summary>
		public void OnContinue()
		{
			this.Hide();
		}

	}
}
