/*
 * Profile thing list item for seasons: after the base setup it shows the season's place and the
 * thing's caption. thing.data must be a ThingSeason, because the as cast gives null otherwise and
 * reading place then throws.
 */
namespace BRINOLIO.Menu.ProfilePopup.Components.Things.Types
{
    using System;
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine.UI.Windows.Components;

    public class ThingItemSeasonComponent : ThingItemComponent
    {

        public TextComponent place;
        public TextComponent caption;

        public override void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, Action<ProfileThings.ProfileThing> onClick, bool isActive = true)
        {
            base.SetInfo(things, thing, onClick, isActive);
            
            var season = thing.data as Database.Things.ThingSeason;
            this.place.SetValue(season.place);
            this.caption.SetText(thing.caption);

        }

    }

}
