/*
 * Empty Container subclass that TutorialWaitForClickScreen extends; it declares no members, so all
 * shared window behaviour comes from Container.
 */
namespace BRINOLIO.UI.Other.TutorialWaitForClick {
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Plugins.Effects.WindowEffects;

	using BRINOLIO.Gameplay;

	public class TutorialWaitForClickScreenBase : Container {

	}

}
