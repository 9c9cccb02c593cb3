/*
 * One social-network icon inside SocialButtonsComponent. SetInfo with a root and data resolves the
 * network by id, sets the icon and makes a click open the account URL. Pointer down and up are
 * forwarded to the root, so the long-press timer also runs when the press starts on this button. A
 * long press shows the remove button and disables the button's own click. Remove notifies the root
 * and the optional callback.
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
	using Database;

	public class SocialButtonComponent : ButtonComponent, IPointerDownHandler, IPointerUpHandler
	{
		public ButtonComponent removeButton;
		
		/// <summary>
		/// root and data stay null when only SetInfo(SocialInfo) is used. Pointer forwarding and
		/// root removal are then skipped, and no open-URL callback is set by that overload.
		/// </summary>
		private SocialButtonsComponent root;
		private ProfileSocials.ProfileSocialsItem data;
		private SocialInfo info;
		private Action<SocialInfo> removeCallback;

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			if (this.root != null) ((IPointerDownHandler)this.root).OnPointerDown(eventData);
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			if (this.root != null) ((IPointerUpHandler)this.root).OnPointerUp(eventData);
		}

		public override void OnInit()
		{
			base.OnInit();

			this.removeButton.SetCallback(() => {
				
				this.RemoveItem();
				
			});
		}

		public void SetRemoveCallback(Action<SocialInfo> callback)
		{
			this.removeCallback = callback;
		}

		public void SetInfo(SocialInfo info)
		{
			this.info = info;
			
			this.SetImage(this.info.icon);
		}

		public void SetInfo(SocialButtonsComponent root, ProfileSocials.ProfileSocialsItem data)
		{
			this.root = root;
			this.data = data;
			
			info = SocialsManager.GetItemById(data.networkId);
			this.SetImage(this.info.icon);
			
			this.SetCallback(this.OpenURL);
		}

		private void OpenURL()
		{
			// While the remove button is visible, a tap does not open the link.
			if (this.removeButton.IsVisibleSelf() == false)
			{
				Application.OpenURL(this.info.GetURL(this.data.account));
			}
		}

		private void RemoveItem()
		{
			// When both are present, both are notified in this order.
			if (this.root != null) this.root.RemoveItem(this.info);
			if (this.removeCallback != null) this.removeCallback(this.info);
		}

		public void OnLongPress()
		{
			this.removeButton.Show();
			this.button.enabled = false;
		}

		public void OnLongPressCancel()
		{
			this.removeButton.Hide();
			this.button.enabled = true;
		}
	}
}
