/*
 * Empty Container subclass serving as the base of UserTipWindowScreen; it declares nothing and
 * inherits all behaviour.
 */
namespace BRINOLIO.UI.Other.UserTipWindow {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Effects.WindowEffects;

	using BRINOLIO.Gameplay;

	public class UserTipWindowScreenBase : Container {

	}

}
