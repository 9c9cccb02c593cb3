/*
 * Popup screen that announces a profile thing. The thing arrives through OnParametersPass, the
 * NewThingComponent is fetched in OnInit, and OnShowBegin limits console navigation to a back
 * button before rendering the thing.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using static BRINOLIO.Managers.SocialPlatforms.ProfileThings;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.UI.Menu.NewThingPopup.Components;

namespace BRINOLIO.UI.Menu.NewThingPopup {
    public class NewThingPopupScreen : NewThingPopupScreenBase {
        
        private NewThingComponent viewInfo;
        
        private ProfileThing thingInfo;
        
        public void OnParametersPass(ProfileThing thingInfo) {
            this.thingInfo = thingInfo;
        }
        
        public override void OnInit() {
            base.OnInit();
            this.GetLayoutComponent<NewThingComponent>(out viewInfo);
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            // Clears existing console key bindings, so only back is active while the popup shows.
            var keys = this.GetModule<ConsoleKeys>();
            if (keys != null) {
                keys.Clear(true);
                keys.AddBackButton();
            }
            viewInfo.SetInfo(thingInfo);
        }
    }
}
