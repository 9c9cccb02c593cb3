/*
 * Popup that announces a new thing. OnParametersPass stores the thing, and OnShowBegin passes it
 * to the NewThingComponent found in OnInit. If the window has a ConsoleKeys module, its keys are
 * cleared on each show and only a back button is added.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewThingPopup
{
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.NewThingPopup.Components;

    public class NewThingPopupScreen : BRINOLIO.UI.Mobile.NewThingPopup.NewThingPopupScreenBase
    {
        private NewThingComponent viewInfo;

        // Attributes
        private ProfileThings.ProfileThing thingInfo;
        
        public void OnParametersPass(ProfileThings.ProfileThing thingInfo)
        {
            this.thingInfo = thingInfo;
        }
        
        public override void OnInit()
        {
            base.OnInit();

            // LayoutComponents
            this.GetLayoutComponent(out this.viewInfo);
        }
        
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // The module is optional, so this setup is skipped when it is absent.
            var consoleKeysModule = this.GetModule<UnityEngine.UI.Windows.Modules.ConsoleKeys>();
            if (consoleKeysModule != null)
            {
                consoleKeysModule.Clear();
                consoleKeysModule.AddBackButton();
            }

            this.viewInfo.SetInfo(this.thingInfo);
        }
    }
}
