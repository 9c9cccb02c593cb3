/*
 * Base cell for one profile thing. It sets the icon through ThingsManager, stores a click handler
 * that receives the thing, and shows the in-slot marker only when the cell is active and the thing
 * sits in a slot. The selected container follows isActive. The virtual custom-action members
 * default to no action, with an empty caption and false.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ThingItemComponent : ButtonComponent
	{
		public WindowComponent inSlotsContainer;
		public WindowComponent selectedContainer;
		public ImageComponent icon;

		/// <summary>
		/// Kept so UpdateInfo can be called again later without passing the active flag.
		/// </summary>
		private bool isActive;

		public virtual void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, Action<ProfileThings.ProfileThing> onClick, bool isActive = true)
		{
			this.isActive = isActive;

			// A null onClick sets no callback here, so any callback from an earlier SetInfo stays.
			if (onClick != null) SetCallback(() => onClick(thing));
			
			ThingsManager.SetImage(icon, things.imagePath, thing);
			
			this.UpdateInfo(things, thing);
		}

		public void UpdateInfo(ProfileThings things, ProfileThings.ProfileThing thing)
		{
			// Both containers are optional; a missing one is simply skipped.
			if (this.inSlotsContainer != null) this.inSlotsContainer.ShowHide(this.isActive == true && things.IsContainsInSlot(thing) == true);
			if (this.selectedContainer != null) this.selectedContainer.ShowHide(this.isActive);
		}

		public virtual LocalizationKey GetCustomActionCaption(ProfileThings.ProfileThing thing)
		{
			return default(LocalizationKey);
		}

		public virtual bool HasCustomAction(ProfileThings.ProfileThing thing)
		{
			return false;
		}
		
		public virtual void DoCustomAction(ProfileThings.ProfileThing thing)
		{
			
		}
	}
}
