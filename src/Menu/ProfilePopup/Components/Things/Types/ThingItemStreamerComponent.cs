/*
 * Profile thing list item for streamers. Besides showing the caption, it offers a custom action.
 * The action's label is a LocalizationKey built from the streamer's button text. The action exists
 * only when the streamer's url is non-empty, and running it opens that url through
 * Application.OpenURL.
 */
namespace BRINOLIO.Menu.ProfilePopup.Components.Things.Types
{
    using System;
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class ThingItemStreamerComponent : ThingItemComponent
    {

        public TextComponent caption;

        public override void SetInfo(ProfileThings things, ProfileThings.ProfileThing thing, Action<ProfileThings.ProfileThing> onClick, bool isActive = true)
        {
            base.SetInfo(things, thing, onClick, isActive);
            
            this.caption.SetText(thing.caption);

        }

        public override LocalizationKey GetCustomActionCaption(ProfileThings.ProfileThing thing)
        {
            
            // Each override here expects thing.data to be a ThingStreamer; the as cast gives null
            // for anything else, and the member read then throws.
            var streamer = thing.data as Database.Things.ThingStreamer;
            return new LocalizationKey(streamer.button);

        }

        public override bool HasCustomAction(ProfileThings.ProfileThing thing)
        {
            
            var streamer = thing.data as Database.Things.ThingStreamer;
            return !string.IsNullOrEmpty(streamer.url);
            
        }

        public override void DoCustomAction(ProfileThings.ProfileThing thing)
        {
            
            var streamer = thing.data as Database.Things.ThingStreamer;
            Application.OpenURL(streamer.url);
            
        }

    }

}
