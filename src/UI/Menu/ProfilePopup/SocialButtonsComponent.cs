/*
 * A row of social buttons for a profile, with an add button and long-press removal. SetInfo
 * subscribes to SocialsChanged and rebuilds the list on each change. Pointer down records the
 * time, and LateUpdate triggers the long press once WAIT_FOR_LONG_PRESS seconds pass while the
 * pointer is still down. The long press puts every child into remove mode. A later pointer down,
 * or a release before the timer fires, leaves remove mode.
 */
using System;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.ProfilePopup
{
	public class SocialButtonsComponent : ListComponent,
												IPointerDownHandler,
												IPointerUpHandler,
												IPointerExitHandler
	{
		/// <summary>
		/// The add button is hidden once the profile has this many socials: 4 shows it when
		/// editable, 5 hides it.
		/// </summary>
		public const int MAX_COUNT = 5;

		/// <summary>
		/// Seconds measured against realtimeSinceStartup, which Time.timeScale does not affect.
		/// </summary>
		private const float WAIT_FOR_LONG_PRESS = 1.2f;
		
		public ButtonComponent addButton;

		private bool pointerDown = false;
		private float pointerDownTime = 0;

		private IProfile profile;
		private bool editable;
		
		/// <summary>
		/// True from a long press until the next pointer down or an early release.
		/// </summary>
		private bool removeState;

		public override void OnInit()
		{
			base.OnInit();

			this.addButton.SetCallback(this.AddNewSocial);
		}

		public override void OnDeinit(Action callback)
		{
			base.OnDeinit(callback);

			if (this.profile != null)
			{
				profile.RemoveCallback(CallbackEventType.SocialsChanged, this.OnSocialsChanged);
			}
		}

		public void AddNewSocial()
		{
			WindowSystem.Show<UI.Other.SocialsNew.SocialsNewScreen>();
		}

		public void RemoveItem(SocialInfo info)
		{
			// Removal always edits the local editable profile at index 0, whichever profile is
			// shown.
			SocialUtils.GetActive().GetLocalProfileForEdit(0).RemoveSocial(info.networkId);
		}

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			// A press made while in remove mode first leaves that mode, then starts a new timer.
			if (this.removeState == true) this.OnLongPressCancel();
			this.pointerDownTime = Time.realtimeSinceStartup;
			this.pointerDown = true;
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			// pointerDown still true means the timer had not fired, so an early release cancels.
			// After a long press pointerDown is false, so releasing keeps remove mode.
			if (this.pointerDown == true)
			{
				this.OnLongPressCancel();
			}

			this.pointerDown = false;
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			// Leaving the area stops the timer but does not change remove mode.
			this.pointerDown = false;
		}

		public void LateUpdate()
		{
			// A press at 10.0 s fires at 11.2 s. Clearing pointerDown makes it fire only once per
			// press.
			if (this.pointerDown == true && Time.realtimeSinceStartup - this.pointerDownTime >= WAIT_FOR_LONG_PRESS)
			{
				this.pointerDown = false;
				this.OnLongPress();
			}
		}

		public void OnLongPress()
		{
			this.removeState = true;
			var items = this.GetItems<SocialButtonComponent>();
			for (int i = 0; i < items.Count; ++i)
			{
				items[i].OnLongPress();
			}
		}

		public void OnLongPressCancel()
		{
			this.removeState = false;
			var items = this.GetItems<SocialButtonComponent>();
			for (int i = 0; i < items.Count; ++i)
			{
				items[i].OnLongPressCancel();
			}
		}

		public void SetInfo(IProfile profile, bool editable = true)
		{
			// The previous profile is unsubscribed only when it differs; the same profile is
			// handled by the remove-then-add below.
			if (this.profile != null && this.profile != profile)
			{
				this.profile.RemoveCallback(CallbackEventType.SocialsChanged, this.OnSocialsChanged);
			}
			this.profile = profile;
			this.editable = editable;
			
			this.profile.RemoveCallback(CallbackEventType.SocialsChanged, this.OnSocialsChanged);
			this.profile.AddCallback(CallbackEventType.SocialsChanged, this.OnSocialsChanged);
			this.OnSocialsChanged(profile);
		}

		private void OnSocialsChanged(IProfile profile)
		{
			var socials = profile.socials;
			
			this.SetItems<SocialButtonComponent>(socials.Count(), (item, index) => {

				var data = socials.GetItem(index);
				item.SetInfo(this, data);
				
			});

			// The add button is re-evaluated after every rebuild, so reaching MAX_COUNT hides it.
			this.UpdateAddButton();
		}

		private void UpdateAddButton()
		{
			this.addButton.ShowHide(this.editable == true && this.profile.socials.Count() < MAX_COUNT);
		}
	}
}
