/*
 * Guest login screen with no members of its own; it behaves exactly as GuestLoginScreenBase does.
 */
namespace BRINOLIO.UI.Social.GuestLogin {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Notifications;
	using BRINOLIO.Managers;
	using BRINOLIO.UI.Menu;


	public class GuestLoginScreen : GuestLoginScreenBase {

	}

}
