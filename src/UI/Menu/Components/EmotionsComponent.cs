/*
 * Shows a hero's emotions as a popup list, builds one EmotionComponent per emotion and reports the
 * tapped index through a callback. Hero data may arrive before or after the popup is shown:
 * UpdateInfo waits for it, and SetInfo rebuilds once it comes. When a close handler is set, the
 * popup becomes closeable. A global pointer-up listener, added on show and removed on hide, then
 * calls that handler for releases outside this component's canvas group.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.EventSystems;
using BRINOLIO.Database;
using BRINOLIO.UI.Components;
using System;
using UnityEngine.Events;
using System.Linq;

namespace BRINOLIO.UI.Menu.Components
{
	public class EmotionsComponent : ListComponent, IHeroInfoSet
	{
		public CanvasGroup canvasGroup;
		public GridLayoutGroup gridLayoutGroup;

		private Action<int> callback;
		private Action onClose;

		public Graphic background;

		private bool closeable;
		private bool opened;

		private HeroInfo heroInfo;
		private bool disabled;

		private bool waitForInfo;

		public override void OnShowBegin()
		{
			base.OnShowBegin();

			gridLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
			opened = true;
			UpdateInfo();

			WindowSystemInput.onPointerUp.AddListener(this.OnPointerUp);
		}

		public override void OnHideBegin()
		{
			base.OnHideBegin();

			gridLayoutGroup.childAlignment = TextAnchor.MiddleRight;
			opened = false;

			WindowSystemInput.onPointerUp.RemoveListener(this.OnPointerUp);
		}

		private void OnPointerUp(int id)
		{
			if (this.closeable == false) return;
			if (this.opened == false)
			{
				// The release that opened the popup is skipped; later releases may close it.
				this.opened = true;
				return;
			}

			var raycast = (EventSystem.current.currentInputModule as WindowSystemInputModule).GetCurrentRaycast(id);
			var go = raycast.gameObject;
			// A release counts as outside when it hits nothing, or hits an object with no ancestor
			// CanvasGroup equal to this one.
			if (go == null || go.GetComponentsInParent<CanvasGroup>().Contains(this.canvasGroup) == false)
			{
				if (this.onClose != null) this.onClose();
			}
		}

		public void SetInfo(HeroInfo heroInfo)
		{
			this.SetInfo(heroInfo, disabled: true);
		}

		public void SetInfo(HeroInfo heroInfo, bool disabled)
		{
			// Heroes without an emotions array are ignored, leaving the previous hero and disabled
			// flag in place.
			if (heroInfo.emotions == null) return;

			this.heroInfo = heroInfo;
			this.disabled = disabled;
			// waitForInfo is never cleared, so once the popup has been shown before data arrived,
			// every later SetInfo rebuilds at once.
			if (this.waitForInfo == true)
			{
				this.UpdateInfo();
			}
		}

		private void UpdateInfo()
		{
			if (this.heroInfo == null || this.heroInfo.emotions == null)
			{
				this.waitForInfo = true;
				return;
			}

			this.closeable = false;
			this.background.enabled = false;
			this.SetItems<EmotionComponent>(this.heroInfo.emotions.Length, (item, index) => 
			{
				item.SetInfo(this.heroInfo.emotions[index], this.disabled, () => 
				{
					if (this.callback != null) this.callback(index);
				}, true);
				item.Show();
			});

			// Closing is armed only when SetCallbacks supplied onClose before this rebuild;
			// resetting opened makes the next pointer release be swallowed.
			if (this.onClose != null)
			{
				this.background.enabled = true;
				this.closeable = true;
				this.opened = false;
			}
		}

		public void SetCallbacks(Action<int> callback, Action onClose = null)
		{
			this.callback = callback;
			this.onClose = onClose;
		}

	}
}
