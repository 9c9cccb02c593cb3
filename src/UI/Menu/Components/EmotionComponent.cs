/*
 * Emotion button whose visual prefab is loaded through a linker from the EmotionInfo; SetInfo
 * applies it immediately or defers it to the next OnShowBegin.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.HUD;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	using BRINOLIO.Database;
	using BRINOLIO.Gameplay.HUD;

    public class EmotionComponent : ButtonComponent
    {
        public LinkerComponent linker;

		private EmotionView view;

		private EmotionInfo info;

		private bool disabled;

		private System.Action onClick;

		private bool changeOnShowBegin;

		public override void OnInit()
		{
			base.OnInit();
			SetCallbackHover(new System.Action<bool>(this.OnHover));
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			if (this.changeOnShowBegin)
			{
				this.UpdateInfo();
			}
		}

		/// <summary>
		/// Fetches the view through the linker on each hover because UpdateInfo can replace the
		/// loaded prefab.
		/// </summary>
		private void OnHover(bool state)
		{
			this.linker.Get<EmotionView>(ref this.view);
			this.view.OnHover(state);
		}

		/// <summary>
		/// With changeOnShowBegin set, only the data is stored and UpdateInfo waits for
		/// OnShowBegin.
		/// </summary>
		public void SetInfo(EmotionInfo info, bool disabled, System.Action onClick, bool changeOnShowBegin = false)
		{
			this.info = info;
			this.disabled = disabled;
			this.onClick = onClick;
			this.changeOnShowBegin = changeOnShowBegin;
			if (this.changeOnShowBegin)
			{
				return;
			}
			this.UpdateInfo();
		}

		private void UpdateInfo()
		{
			// The old view is unloaded before the prefab is switched, so the following Get returns
			// an instance of the new emotion's view.
			this.linker.Unload();
			this.linker.prefabNoResource = this.info.GetView();
			this.linker.Get<EmotionView>(ref this.view);
			if (this.disabled)
			{
				this.SetDisabled();
			}
			else
			{
				this.SetEnabled();
			}
			// The click delegate reads the onClick field when clicked, so a later SetInfo changes
			// the handler even without another UpdateInfo.
			this.SetCallback(delegate
			{
				if (this.onClick != null)
				{
					this.onClick();
				}
			});
		}
    }
}
