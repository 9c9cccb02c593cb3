/*
 * Drives the scrolling leaderboard page of the leagues popup. SetInfo stores the league, the user
 * and the hover flag, resolves the linked child components and puts the page into its loading
 * state. When the component finishes showing, Refresh requests the leaderboard from the network
 * and fills the top players, the list and the league summary. The loader stays up until
 * LeaguesManager.GetInfo reports back, and only then is the content revealed. SetInfo must run
 * before the show ends, because Refresh relies on the fields it sets.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Menu.Components.Leagues;
using BRINOLIO.UI.Menu.ProfilePopup;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.Menu.MultiplayerLeaguesPopup.Components {
    using BRINOLIO.Menu.MultiplayerLeaguesPopup;

    public class LeaguesContentComponent : WindowComponent {

        public RectTransform contentRect;
        public UnityEngine.UI.Windows.Extensions.ScrollRect scrollRect;
        public LinkerComponent topPlayersLinker;
        public LinkerComponent leagueInfoLinker;
        public LinkerComponent seasonInfoLinker;
        public LinkerComponent leaderboardViewLinker;
        public WindowComponent content;
        public WindowComponent loader;
        
        private TopPlayersComponent topPlayers;
        private LeagueInfoComponent leagueInfo;
        private WindowComponent seasonInfo;
        private LeaderboardViewComponent leaderboardView;

        private LeagueInfo currentLeagueInfo;
        private long currentUserId;

        private bool showPopupOnHover;
        private Vector2 prevPosition;

        /// <summary>
        /// Extra height added to the component's own height when sizing the scroll content. A
        /// component 1000 units tall gives content 1800 units tall.
        /// </summary>
        public float headerHeight = 800f;

        public void SetInfo(LeagueInfo leagueInfo, long userId, bool showPopupOnHover) {

            this.currentLeagueInfo = leagueInfo;
            this.currentUserId = userId;
            this.showPopupOnHover = showPopupOnHover;
            
            // Each linker fills its private field here. Refresh uses these fields, so they must be
            // resolved before the first refresh.
            this.topPlayersLinker.Get(ref this.topPlayers);
            this.leagueInfoLinker.Get(ref this.leagueInfo);
            this.seasonInfoLinker.Get(ref this.seasonInfo);
            this.leaderboardViewLinker.Get(ref this.leaderboardView);

            var headerUISize = this.GetRectTransform().rect.size;
            // A zero x in sizeDelta leaves the width to the anchors, so only the height is set.
            this.contentRect.sizeDelta = new Vector2(0f, headerUISize.y + this.headerHeight);

            this.loader.Show(); // Show loader
            this.content.Hide();

            this.leagueInfo.Hide();
            this.topPlayers.Hide();

            this.leaderboardView.BeginLoad();

        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();
            
            // Every completed show sends a fresh network request, so reopening the popup reloads
            // the data.
            this.Refresh();

        }

        public override void OnHideEnd() {

            base.OnHideEnd();
            
        }

        private void OnLeaderboardViewChanged(Vector2 a) {

            if (this.scrollRect.verticalNormalizedPosition > 0f) {

                var newPos = this.leaderboardView.scrollRect.content.anchoredPosition;
                var delta = this.prevPosition - newPos;
                if (delta.y < 0f) {

                    this.scrollRect.Move(delta * 2f);

                }
                this.prevPosition = newPos;
                
            }
            
        }

        public void Refresh() {

            NetworkManager.GetLeaderBoard(this.currentUserId, (response) => {

                // On error only the list shows an error state. The loader stays visible and the
                // content stays hidden.
                if (response.WithError() == true) {

                    this.leaderboardView.SetError();
                    
                } else {
                    
                    this.topPlayers.SetInfo(response.data.winner, TopPlayersComponent.Type.Winner);
                    this.topPlayers.SetInfo(response.data.defender, TopPlayersComponent.Type.Defender);
                    this.topPlayers.SetInfo(response.data.attacker, TopPlayersComponent.Type.Attacker);
                    this.topPlayers.Show();

                    // DoProfileShow is handed over as the click handler for the list entries.
                    this.leaderboardView.SetData(response.data.list, response.data.myList, this.currentUserId, this.showPopupOnHover, this.DoProfileShow);

                    var module = this.GetWindow().GetModule<ConsoleKeys>();
                    if (module != null) {

                        // When the window has console key support, the first list entry becomes
                        // the selector target.
                        module.AddSelector(this.leaderboardView.GetFirst());

                    }

                    // The loader is swapped for the content only inside this callback, once the
                    // user's own score is known.
                    LeaguesManager.GetInfo(response, this.currentUserId, (myScore, maxPlace, maxPoints) => {
                        
                        this.leagueInfo.SetInfo(this.currentLeagueInfo, myScore);
                        this.leagueInfo.Show();

                        this.leaderboardView.EndLoad();
                        
                        this.loader.Hide();
                        this.content.Show();
                        
                    });
                    
                }
                
            });
            

        }

        /// <summary>
        /// Opens the profile popup for the clicked entry's user id.
        /// </summary>
        private void DoProfileShow(LeaderboardViewComponent.Item item) {
            
            WindowSystem.Show<ProfilePopupScreen>(item.userScore.userId);
            
        }

    }
}
