/*
 * Tutorial screen with no behaviour beyond TutorialScreenBase; TestDummy shows it.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.GameplayTutorial {

	public class DummyScreen : TutorialScreenBase {
		
	}

}
