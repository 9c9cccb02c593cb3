/*
 * Profile thing item for season entries: after the base setup, it shows the entry's place and
 * caption.
 */
using BRINOLIO.Database.Things;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components.Types {

    public class ThingItemSeasonComponent : ThingItemComponent {

        public TextComponent place;
        public TextComponent caption;
        
        public override void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, System.Action<ProfileThings.ProfileThing> onClick, bool isActive = true) {
            
            base.SetInfo(things, thing, onClick, isActive);

            // Requires thing.data to be a ThingSeason; for any other type the as cast gives null.
            var item = thing.data as ThingSeason;
            this.place.SetValue(item.place);
            this.caption.SetText(thing.caption);

        }

    }

}
