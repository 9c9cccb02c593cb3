/*
 * Drives the main menu. On init it finds the menu component in its layout and wires each of the
 * four buttons to a handler. When showing ends, it resets the console-keys module and registers
 * vertical navigation that starts at the single-player button. The handlers move on through flow
 * methods of the base class, or show settings directly.
 */
using BRINOLIO.TvOS.Main.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.TvOS.Main
{
	public class MainScreen : MainScreenBase, UnityEngine.UI.Windows.Modules.IConsoleSelector
	{
		private MainMenuComponent menu;

		public override void OnInit()
		{
			base.OnInit();
			// If the layout has no menu component, or a button field is unset, the SetCallback
			// calls below throw.
			this.GetLayoutComponent<MainMenuComponent>(out this.menu, LayoutTag.None);
			this.menu.singleplayer.SetCallback(this.OnSingleplayer);
			this.menu.multiplayer.SetCallback(this.OnMultiplayer);
			this.menu.shop.SetCallback(this.OnShop);
			this.menu.settings.SetCallback(this.OnSettings);
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			WindowSystem.SetDefaultsForRuntime(this);
		}

		public override void OnWindowActive()
		{
			base.OnWindowActive();
		}

		public override void OnWindowInactive()
		{
			base.OnWindowInactive();
		}

		public override void OnShowEnd()
		{
			base.OnShowEnd();
			ConsoleKeys _consoleKeys = this.GetModule<ConsoleKeys>();
			// The module may be absent, in which case no console navigation is set up.
			if (_consoleKeys != null)
			{
				_consoleKeys.Clear(true);
				_consoleKeys.AddAction(null);

				_consoleKeys.RegisterInput(() =>
				{
					// The selector is added inside the input handler, so it exists only once that
					// handler runs.
					_consoleKeys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
				});
				_consoleKeys.RegisterNoInput(() =>
				{

				});

				_consoleKeys.ChangeInput();
			}
		}

		public IWindowNavigation GetNavigationDefault()
		{
			return this.menu.singleplayer;
		}

		private void OnSingleplayer()
		{
			// Stores -1 under this key before hiding this screen and opening the campaign grid.
			PlayerPrefs.SetInt("CampaignTabScreen.Group", -1);
			FlowHideCampaignGrid();
		}

		private void OnMultiplayer()
		{
			FlowHideMultiplayerTypeChooser();
		}

		private void OnShop()
		{
			this.FlowFunctionShopFunction();
		}

		private void OnSettings()
		{
			WindowSystem.Show<BRINOLIO.UI.Mobile.Common.Settings.SettingsScreen>();
		}
	}
}
