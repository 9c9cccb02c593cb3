/*
 * Shows the leagues list and a leaderboard for one user, whose id is passed in through
 * OnParametersPass before the screen is shown. OnInit finds the layout components, wires the back
 * button to the shared back behaviour and wires the repeat button to Refresh. On every show,
 * Refresh first fills the leagues list with no league marked and then requests the leaderboard. If
 * the request fails, the leaderboard is hidden and the repeat button is shown; otherwise the rows
 * are filled and the user's own league is marked.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Menu.Components.Leagues;
using BRINOLIO.UI.Mobile.Common.Leagues.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Common.Leagues {
    public class LeaguesScreen : LeaguesScreenBase {
        #region components
        private LeaderboardViewComponent leaderboardView;
        private LeaguesComponent leaguesView;
        private ButtonComponent backButton;
        private UI.Mobile.Components.RepeatButtonComponent repeatButton;
        #endregion

        #region variables
        /// <summary>
        /// Id of the user whose leaderboard is requested and highlighted; it stays 0 if
        /// OnParametersPass is never called.
        /// </summary>
        private long userId;
        #endregion

        #region base calls
        public void OnParametersPass(long userId) {
            this.userId = userId;
        }

        public override void OnInit() {
            base.OnInit();
            this.GetLayoutComponent(out this.backButton, LayoutTag.DEFAULT);
            this.backButton.SetCallback(events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out this.repeatButton, LayoutTag.DEFAULT);
            this.repeatButton.SetCallback(this.Refresh);

            this.GetLayoutComponent(out this.leaderboardView, LayoutTag.DEFAULT);
            this.GetLayoutComponent(out this.leaguesView, LayoutTag.DEFAULT);
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            Refresh();
        }
        #endregion

        #region public methods
        public void Refresh() {
            var leagues = LeaguesManager.GetLeagues();
            // Hidden at the start of every attempt and shown again only when the request fails, so
            // the user can retry.
            this.repeatButton.Hide();

            // -1 lists the leagues before the user's own league is known; the response callback
            // replaces it with the real index.
            leaguesView.SetInfo(leagues, -1);
            leaderboardView.BeginLoad();
            NetworkManager.GetLeaderBoard(userId,
                response => {
                    if (response.WithError() == true) {
                        this.repeatButton.Show();
                        this.leaderboardView.Hide();
                        return;
                    }

                    leaderboardView.SetData(response.data.list,
                                            response.data.myList,
                                            userId,
                                            false,
                                            this.DoShowProfile);

                    leaderboardView.EndLoad();
                    LeaguesManager.GetInfo(response,
                                           userId,
                                           (myScore, maxPlace, maxPoints) => {
                                               // A null score falls back to league index 0.
                                               leaguesView.SetInfo(leagues, myScore == null ? 0 : myScore.leagueIndex);
                                           });
                });
        }
        #endregion

        #region private methods

        /// <summary>
        /// Opens the profile popup for the user of the tapped leaderboard row.
        /// </summary>
        private void DoShowProfile(LeaderboardViewComponent.Item item) {
            WindowSystem.Show<BRINOLIO.UI.Mobile.Profile.ProfilePopup.ProfilePopupScreen>(x => { x.OnParametersPass(item.userScore.userId); });
        }
        #endregion
    }

    public class LeaguesScreenBase : CommonContainer { }
}
