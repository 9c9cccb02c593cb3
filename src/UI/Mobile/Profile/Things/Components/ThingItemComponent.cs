/*
 * Base view for one profile item, with overridable hooks for a custom action. SetInfo stores
 * whether the item is active, optionally wires a click callback, loads the icon and updates the
 * badges. UpdateInfo can be called again later to refresh the badges. It shows the slot marker
 * only for an active item that is currently in a slot, and the selection marker whenever the item
 * is active. The custom-action methods default to no caption, no action and no effect; derived
 * views override them.
 */
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;
using System;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components
{
    public class ThingItemComponent : ButtonComponent
    {
        public WindowComponent inSlotsContainer;
        public WindowComponent selectedContainer;

        public ImageComponent icon;
        
        /// <summary>
        /// This stays set from the last SetInfo call and is read by every later UpdateInfo.
        /// </summary>
        private bool isActive;

        public virtual void SetInfo(ProfileThings things,
                                    ProfileThings.ProfileThing thing,
                                    Action<ProfileThings.ProfileThing> onClick,
                                    bool isActive = true)
        {
            this.isActive = isActive;

            // A null onClick leaves the existing callback untouched, which suits views that should
            // not react to presses.
            if (onClick != null)
            {
                SetCallback(() =>
                {
                    onClick(thing);
                });
            }

            ThingsManager.SetImage(this.icon, things.imagePath, thing);
            this.UpdateInfo(things, thing);
        }

        public void UpdateInfo(ProfileThings things, ProfileThings.ProfileThing thing)
        {
            bool visible = true;

            // Both containers are optional; a missing one is skipped.
            if (this.inSlotsContainer != null) this.inSlotsContainer.ShowHide(this.isActive == visible && things.IsContainsInSlot(thing) == visible);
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
