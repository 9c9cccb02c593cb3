/*
 * Empty marker component that TutorialScreenBase fetches from its layout on init.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.GameplayTutorial.Components {

	public class TutorialComponent : WindowComponent {

	}

}
