/*
 * Avatar button that displays a profile's avatar image and border and keeps them current through
 * the profile's change callbacks. SetInfo moves the subscriptions from any previous profile to the
 * new one, and OnDeinit removes them. The last avatar and border ids are cached, so repeated ids
 * skip the image request. The editable flag controls both the edit icon and whether the button
 * takes input.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	using BRINOLIO.Managers;
	using BRINOLIO.Managers.SocialPlatforms;

	public class ProfileAvatarComponent : ButtonComponent
	{
		public UnityEngine.UI.Windows.Components.ImageComponent border;

		public UnityEngine.UI.Windows.Components.ImageComponent avatar;

		public WindowComponent editableIcon;
		public CanvasGroup canvasGroup;

		private IProfile profile;

		/// <summary>
		/// Start at -1 so the first update with any id loads an image.
		/// </summary>
		private int lastAvatarId = -1;
		private int lastAvatarBorderId = -1;

		public override void OnDeinit(System.Action callback)
		{
			base.OnDeinit(callback);
			if (this.profile == null)
			{
				return;
			}
			this.profile.RemoveCallback(CallbackEventType.AvatarChanged, new System.Action<IProfile>(this.OnAvatarChanged));
			this.profile.RemoveCallback(CallbackEventType.AvatarBorderChanged, new System.Action<IProfile>(this.OnAvatarBorderChanged));
		}

		/// <summary>
		/// The profile argument must not be null, since it is dereferenced right after being
		/// stored.
		/// </summary>
		public void SetInfo(IProfile profile, bool editable = false)
		{
			if (this.profile != null)
			{
				this.profile.RemoveCallback(CallbackEventType.AvatarChanged, new System.Action<IProfile>(this.OnAvatarChanged));
				this.profile.RemoveCallback(CallbackEventType.AvatarBorderChanged, new System.Action<IProfile>(this.OnAvatarBorderChanged));
			}
			this.profile = profile;
			// Removing before adding keeps one registration when the same profile is passed again.
			this.profile.RemoveCallback(CallbackEventType.AvatarChanged, new System.Action<IProfile>(this.OnAvatarChanged));
			this.profile.AddCallback(CallbackEventType.AvatarChanged, new System.Action<IProfile>(this.OnAvatarChanged));
			this.profile.RemoveCallback(CallbackEventType.AvatarBorderChanged, new System.Action<IProfile>(this.OnAvatarBorderChanged));
			this.profile.AddCallback(CallbackEventType.AvatarBorderChanged, new System.Action<IProfile>(this.OnAvatarBorderChanged));
			this.SetInfo(this.profile.avatarIndex, this.profile.avatarBorderIndex);
			if (this.editableIcon != null)
			{
				this.editableIcon.ShowHide(editable);
			}
			// A non-editable avatar neither reacts to clicks nor blocks raycasts, so input passes
			// through to what is underneath.
			this.canvasGroup.interactable = editable;
			this.canvasGroup.blocksRaycasts = editable;
		}

		private void OnAvatarChanged(IProfile profile)
		{
			this.UpdateAvatarImage(profile.avatarIndex);
		}

		private void OnAvatarBorderChanged(IProfile profile)
		{
			this.UpdateAvatarBorder(profile.avatarBorderIndex);
		}

		public void SetInfo(int avatarId, int borderId)
		{
			this.UpdateAvatarImage(avatarId);
			this.UpdateAvatarBorder(borderId);
		}

		/// <summary>
		/// Requests the image only when the id differs from the last one; AvatarsManager gets a URL
		/// template with a {0} slot, the image type and the id.
		/// </summary>
		public void UpdateAvatarImage(int avatarId)
		{
			if (this.lastAvatarId == avatarId)
			{
				return;
			}
			this.lastAvatarId = avatarId;
			AvatarsManager.SetImage(this.avatar, "http://avatars-cdn.example/avatars/{0}.png", AvatarsManager.Type.Image, avatarId);
		}

		/// <summary>
		/// Same caching as the avatar image, tracked separately with its own last id and the Border
		/// type.
		/// </summary>
		public void UpdateAvatarBorder(int borderId)
		{
			if (this.lastAvatarBorderId == borderId)
			{
				return;
			}
			this.lastAvatarBorderId = borderId;
			AvatarsManager.SetImage(this.border, "http://avatars-cdn.example/avatars/{0}.png", AvatarsManager.Type.Border, borderId);
		}
	}
}
