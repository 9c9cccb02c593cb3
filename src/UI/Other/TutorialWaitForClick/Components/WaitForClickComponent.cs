/*
 * Tutorial overlay that highlights one interactive element. SetInfo anchors a HUD item to the
 * element's rect across the two windows' cameras, sizes a mask from the element and fires an
 * animator trigger with the iteration index. LateUpdate then moves the mask rect to the HUD item's
 * position every frame.
 */
namespace BRINOLIO.UI.Other.TutorialWaitForClick.Components {
	using UnityEngine;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using BRINOLIO.UI.Components;




	using ME;
	using BRINOLIO.Gameplay;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI;
	using BRINOLIO.Managers;

	public class WaitForClickComponent : ImageComponent {

		public RawImageMask imageMask;
		public HUDItem hudItem;

		public Animator animator;
		public string animatorTriggerName;
		public string animatorIterationIndexName;

		private Vector2 size;

		public void SetInfo(IInteractableComponent component, int iterationIndex) {

			var rect = component.GetRectTransform();
			var selfRect = rect.GetComponentInChildren<Graphic>();
			this.hudItem.InitHUD(rect, this.GetWindow().workCamera, component.GetWindow().workCamera, Vector3.zero);
			// The mask size is the sum of three sizeDelta values: for example (100,40) + (0,0) +
			// (100,40) gives (200,80). GetComponentInChildren also checks the element itself, so
			// selfRect may be the element's own Graphic.
			var newSize = rect.sizeDelta + (rect.parent as RectTransform).sizeDelta + selfRect.rectTransform.sizeDelta;
			this.size = newSize;
			
			this.animator.SetInteger(this.animatorIterationIndexName, iterationIndex);
			this.animator.SetTrigger(this.animatorTriggerName);

		}

		public void LateUpdate() {

			this.imageMask.rect = new Rect(this.hudItem.transform.localPosition, this.size);

		}

	}

}
