/*
 * Shows a newly obtained thing by loading the thing's own view prefab into a linker and filling it
 * as a ThingItemComponent with the local profile's things.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewThingPopup.Components
{
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.Profile.Things.Components;

    public class NewThingComponent : UI_W.WindowComponent
    {
        public UI_WC.LinkerComponent linker;

        public void SetInfo(ProfileThings.ProfileThing info)
        {
            var profile = SocialUtils.GetActive().GetLocalProfile().things;

            // The linker is unloaded before its prefab resource is replaced, and Get is called
            // only afterwards with the new thing's view.
            this.linker.Unload();
            this.linker.prefabResource = info.info.view;
            this.linker.Get<ThingItemComponent>().SetInfo(profile, info, null);
        }
    }
}
