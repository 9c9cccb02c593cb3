/*
 * Empty Container subclass that SocialsNewScreen builds on; it declares no members and takes all
 * behaviour from Container.
 */
namespace BRINOLIO.UI.Other.SocialsNew {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Effects.WindowEffects;

	using BRINOLIO.Gameplay;

	public class SocialsNewScreenBase : Container {

	}

}
