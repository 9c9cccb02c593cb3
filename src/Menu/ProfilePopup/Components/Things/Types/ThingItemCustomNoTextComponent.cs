/*
 * Profile thing list item that, after the base ThingItemComponent has set up the item, writes the
 * thing's caption into its caption text component, which must be assigned.
 */
namespace BRINOLIO.Menu.ProfilePopup.Components.Things.Types
{
    using System;
    using BRINOLIO.Managers.SocialPlatforms;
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
