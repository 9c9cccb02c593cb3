/*
 * Tutorial hint that pauses the current battle when it starts showing, and resumes it when hiding
 * ends if the battle still exists. On show, a ConsoleKeys module, when present, is cleared and
 * given the Auto navigation under Tag0 as its selector on both axes.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Types;
using BRINOLIO.Gameplay;

namespace BRINOLIO.UI.GameplayTutorial.Morale {

	public class HintsScreen : TutorialScreenBase, IConsoleSelector {

		public IWindowNavigation GetNavigationDefault() {

			return this.GetLayoutComponent<WindowComponent>(LayoutTag.Tag0).GetSubComponentInChildren<IWindowNavigation>((x) => x.GetNavigationType() == NavigationType.Auto);

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			Battle.current.Pause(true);

			var consoleKeys = this.GetModule<ConsoleKeys>();
			if (consoleKeys != null) {

				consoleKeys.Clear();
				consoleKeys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Both);

			}

		}

		public override void OnHideEnd() {

			base.OnHideEnd();

			if (Battle.current != null) {

				Battle.current.Resume();

			}

		}

	}

	public class HintsScreenBase : LayoutWindowType {

	}

}
