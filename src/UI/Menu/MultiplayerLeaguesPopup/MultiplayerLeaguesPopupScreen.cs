/*
 * Popup screen that shows the leagues leaderboard for one user. The league and user come from
 * OnParametersPass, or, when the popup opens with no parameters, from the player's own league and
 * local profile. OnShowBegin sets up the console keys and passes the league and user to
 * LeaguesContentComponent, which loads the data.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Modules.Controls;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;

namespace BRINOLIO.UI.Menu.MultiplayerLeaguesPopup {
    using BRINOLIO.Menu.MultiplayerLeaguesPopup.Components;

    public class MultiplayerLeaguesPopupScreen : MultiplayerLeaguesPopupScreenBase {

        private LeaguesContentComponent leaguesContent;
        private ButtonComponent backButton;

        public bool showPopupOnHover = true;
        
        private LeagueInfo currentLeagueInfo;
        private long currentUserId;
        
        public void OnParametersPass(LeagueInfo leagueInfo, long userId) {
            
            this.currentLeagueInfo = leagueInfo;
            this.currentUserId = userId;
            
        }
        
        public override void OnEmptyPass() {
            
            // Without parameters the popup shows the player's own league and server user id.
            this.currentLeagueInfo = LeaguesManager.GetMyLeague();
            this.currentUserId = SocialUtils.GetActive().GetLocalProfile().serverUserId;
            
        }

        public override void OnInit() {

            base.OnInit();

            // Both components are fetched from the layout once here, and the later show and back
            // handlers rely on them.
            this.GetLayoutComponent(out this.leaguesContent);
            this.GetLayoutComponent(out this.backButton);
            
            this.backButton.SetCallback(this.OnBackButton);

        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            var module = this.GetModule<ConsoleKeys>();
            if (module != null) {
                
                module.Clear(withSelector: true);
                module.AddDefaults();
                module.AddBackButton();

                // The Y key is hidden among the console hints for this popup.
                module.Hide(Managers.Input.Manager.InputKey.Y);

            }
            
            // Called on every show, which puts the content back into its loading state before it
            // refreshes.
            this.leaguesContent.SetInfo(this.currentLeagueInfo, this.currentUserId, this.showPopupOnHover);
            

        }

        private void OnBackButton() {

            // Back goes through the window's configured back behaviour rather than closing the
            // popup directly.
            this.GetWindow().events.backButtonBehaviour.Call();

        }

    }
}
