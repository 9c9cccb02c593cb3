/*
 * Exposes the main menu's four buttons as public fields so that a screen can attach a click
 * callback to each one.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.TvOS.Main.Components
{
	public class MainMenuComponent : WindowComponent
	{
		public ButtonComponent singleplayer;
		public ButtonComponent multiplayer;
		public ButtonComponent shop;
		public ButtonComponent settings;
	}
}
