/*
 * Empty base for the guest login screen that derives from SocialContainer rather than Container
 * and adds no members.
 */
namespace BRINOLIO.UI.Social.GuestLogin {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Effects.WindowEffects;

	using BRINOLIO.Gameplay;

	public class GuestLoginScreenBase : SocialContainer {

	}

}
