/*
 * Tutorial hint that completes on any pointer press, listening to
 * WindowSystemInput.onAnyPointerDown from show begin until hiding begins. GetNavigationDefault
 * returns a child IWindowNavigation with the Auto navigation type from under the Tag0 layout
 * component.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.GameplayTutorial.Morale {

	public class HintsClickScreen : TutorialScreenBase, IConsoleSelector {

		public IWindowNavigation GetNavigationDefault() {

			return this.GetLayoutComponent<WindowComponent>(LayoutTag.Tag0).GetSubComponentInChildren<IWindowNavigation>((x) => x.GetNavigationType() == NavigationType.Auto);

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			WindowSystemInput.onAnyPointerDown.AddListener(this.OnPointerDown);

		}

		public override void OnHideBegin() {

			base.OnHideBegin();

			WindowSystemInput.onAnyPointerDown.RemoveListener(this.OnPointerDown);

		}

		private void OnPointerDown() {

			this.Complete();

		}

	}

}
