/*
 * Tutorial screen that waits for a click on a given element. The window system passes the element
 * and an iteration index through OnParametersPass. OnShowBegin forwards both to the
 * WaitForClickComponent fetched in OnInit, so the parameters must arrive before the screen is
 * shown.
 */
namespace BRINOLIO.UI.Other.TutorialWaitForClick {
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
	using BRINOLIO.UI.Components;
	using UnityEngine.Events;
	using UnityEngine.UI.Windows.Plugins.Flow;
	using BRINOLIO.Gameplay;
	using BRINOLIO.UI.Other.TutorialWaitForClick.Components;

	public class TutorialWaitForClickScreen : TutorialWaitForClickScreenBase, IWaitForClickOnElementWindow {

		private WaitForClickComponent waitForClickComponent;

		private IInteractableComponent component;
		private int iterationIndex;

		void UnityEngine.UI.Windows.IWaitForClickOnElementWindow.OnParametersPass(IInteractableComponent component, object iterationIndex) {

			this.component = component;
			// The index arrives boxed as object; unboxing throws InvalidCastException unless it
			// holds an int, and NullReferenceException if it is null.
			this.iterationIndex = (int)iterationIndex;

		}

		public override void OnInit() {

			base.OnInit();

			this.GetLayoutComponent<WaitForClickComponent>(out this.waitForClickComponent, LayoutTag.Tag0);

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			this.waitForClickComponent.SetInfo(this.component, this.iterationIndex);

		}

	}

}
