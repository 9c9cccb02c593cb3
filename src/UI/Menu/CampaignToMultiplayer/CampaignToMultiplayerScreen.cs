/*
 * Asks whether to move on to multiplayer. Yes opens multiplayer through the open TopMenuScreen and
 * closes this screen; No only closes it.
 */
using BRINOLIO.UI.Menu.TopMenu;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Event;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.CampaignToMultiplayer {
    public class CampaignToMultiplayerScreen : CampaignToMultiplayerScreenBase {
        
        private ButtonComponent buttonNo;
        private ButtonComponent buttonYes;

        public override void OnInit() {

            base.OnInit();

            // The buttons come from layout tags Tag5 and Tag6. Both must exist, since their
            // callbacks are set right after.
            this.GetLayoutComponent<ButtonComponent>(out this.buttonNo, LayoutTag.Tag5);
            this.GetLayoutComponent<ButtonComponent>(out this.buttonYes, LayoutTag.Tag6);

            this.buttonNo.SetCallback(this.OnNo);
            this.buttonYes.SetCallback(this.OnYes);
            
        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();
            
            var keys = this.GetModule<ConsoleKeys>();
            // Console keys are optional. When the module is present, its bindings are cleared, a
            // back action is added, and Yes becomes selectable on both axes.
            if (keys != null) {
                keys.Clear(true);
                keys.AddBackButton();
                keys.AddSelector(this.buttonYes, ConsoleKeys.Axis.Both);
            }
            
        }
        
        private void OnYes() {

            var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.OpenMultiplayer();
            this.Hide();
            
        }
        
        private void OnNo() {

            this.Hide();
            
        }

    }

}
