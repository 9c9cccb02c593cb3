/*
 * Mobile profile thing list item: after the base ThingItemComponent setup, it writes the thing's
 * caption into its caption text component, which must be assigned.
 */
namespace BRINOLIO.UI.Mobile.Profile.Things.Components.Types
{
    using BRINOLIO.Managers.SocialPlatforms;
    using System;
    using UnityEngine.UI.Windows.Components;

    public class ThingItemCustomNoTextComponent : ThingItemComponent
    {

        public TextComponent caption;

        public override void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, Action<ProfileThings.ProfileThing> onClick, bool isActive = true)
        {
            base.SetInfo(things, thing, onClick, isActive);
            
            this.caption.SetText(thing.caption);

        }

    }

}
