/*
 * Profile thing item for streamer entries that shows a caption and offers a custom action that
 * opens the entry's URL. HasCustomAction offers the action only when the url is not empty.
 * GetCustomActionCaption builds the button label from the entry's button key. Each method reads
 * thing.data as a ThingStreamer.
 */
using BRINOLIO.Database.Things;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components.Types {

    public class ThingItemStreamerComponent : ThingItemComponent {

        public TextComponent caption;

        public override void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, System.Action<ProfileThings.ProfileThing> onClick, bool isActive = true) {

            base.SetInfo(things, thing, onClick, isActive);
            this.caption.SetText(thing.caption);

        }

        public override LocalizationKey GetCustomActionCaption(ProfileThings.ProfileThing thing) {

            var item = thing.data as ThingStreamer;
            // Wraps the raw button string in a localization key.
            return new LocalizationKey(item.button);

        }

        public override bool HasCustomAction(ProfileThings.ProfileThing thing) {

            var item = thing.data as ThingStreamer;
            // A null or empty url means the item reports no custom action.
            return !string.IsNullOrEmpty(item.url);

        }

        public override void DoCustomAction(ProfileThings.ProfileThing thing) {

            var item = thing.data as ThingStreamer;
            // Does not check url again; HasCustomAction is the method that reports whether a url
            // exists.
            Application.OpenURL(item.url);

        }

    }

}
