/*
 * Screen that hosts the social linking view; on init it takes the Tag0 layout button and routes
 * its click to the window's back-button behaviour, so closing works the same as pressing back.
 */
namespace BRINOLIO.UI.Other.SocialsNew {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Notifications;
	using BRINOLIO.Managers;
	using BRINOLIO.UI.Menu;
	using BRINOLIO.Database;
	using System.Runtime.CompilerServices;

	public class SocialsNewScreen : SocialsNewScreenBase {

		ButtonComponent closeButton;

		public override void OnInit() {

			base.OnInit();

			this.GetLayoutComponent<ButtonComponent>(out this.closeButton, UnityEngine.UI.Windows.LayoutTag.Tag0);
			this.closeButton.SetCallback(this.events.backButtonBehaviour.Call);

		}

	}

}
