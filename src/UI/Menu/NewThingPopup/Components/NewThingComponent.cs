/*
 * Shows one profile thing by loading that thing's own view prefab into a linker and filling it
 * with the local player's things.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using static BRINOLIO.Managers.SocialPlatforms.ProfileThings;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.ProfilePopup.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Menu.NewThingPopup.Components {
    public class NewThingComponent : WindowComponent {
        
        public LinkerComponent linker;
        
        public void SetInfo(ProfileThing info) {
            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            var socialProfileThings = profile.things;
            // The linked view is unloaded before its prefab resource changes, so the following Get
            // builds the view for this thing.
            linker.Unload();
            linker.prefabResource = info.info.view;
            linker.Get<ThingItemComponent>().SetInfo(socialProfileThings, info, null, false);
        }
    }
}
