/*
 * Popup screen that shows a league. The league is handed in through OnParametersPass, the
 * NewLeagueComponent is looked up once in OnInit, and OnShowBegin resets console navigation to a
 * single back button and then renders the stored league.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using UnityEngine.EventSystems;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Menu.NewLeaguePopup.Components;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Menu.ProfilePopup.Components;

namespace BRINOLIO.UI.Menu.NewLeaguePopup {
    public class NewLeaguePopupScreen : NewLeaguePopupScreenBase {
        
        private NewLeagueComponent viewInfo;
        
        private LeagueInfo leagueInfo;
        
        public void OnParametersPass(LeagueInfo leagueInfo) {
            this.leagueInfo = leagueInfo;
        }
        
        public override void OnInit() {
            base.OnInit();
            this.GetLayoutComponent<NewLeagueComponent>(out viewInfo);
        }
        
        public override void OnShowBegin() {
            base.OnShowBegin();
            var keys = this.GetModule<ConsoleKeys>();
            if (keys != null) {
                keys.Clear(true);
                keys.AddBackButton();
            }
            // Renders whatever league was last passed, or null if none was passed before showing.
            viewInfo.SetInfo(leagueInfo);
        }

        public NewLeaguePopupScreen() {
        }
    }
}
