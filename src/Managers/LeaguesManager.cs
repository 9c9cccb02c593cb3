/*
 * Holds the league definitions loaded after authentication and answers league lookups and
 * leaderboard queries. InitializeAfterAuth loads the leagues and subscribes to the local profile's
 * league-change event, removing any earlier subscription first so repeated initialization leaves
 * one handler. A leaderboard lookup fetches a board from the network and searches it for a user.
 * It reports the user's entry, the deepest position and the top score through one callback. A
 * change of the profile's league index shows a popup for the new league.
 */
namespace BRINOLIO.Managers {

    using BRINOLIO.Database;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Menu.NewLeaguePopup;
    using BRINOLIO.ServerApi;
    using System.Collections;
    using Database.Managers;
    using UnityEngine;
    using UnityEngine.UI.Windows;

    public class LeaguesManager : BaseManager<LeaguesManager> {

        LeagueInfo[] leagues;
        
        public LeaguesManager() : base() { }

        public override System.Collections.IEnumerator InitializeAfterAuth(System.Action callback) {

            // The array order defines the league indexes: GetLeagueByIndex and the profile's
            // leagueIndex index straight into it.
            leagues = DatabaseManager.GetFiltered<LeagueInfo>(null);
            SocialUtils.GetActive().GetLocalProfile(0).RemoveCallback(CallbackEventType.LeagueChanged, OnLeagueChanged);
            SocialUtils.GetActive().GetLocalProfile(0).AddCallback(CallbackEventType.LeagueChanged, OnLeagueChanged);

            return base.InitializeAfterAuth(callback);
        }

        public static void RefreshMyLeaguePlace() {

            // The callback may run after this method returns; a null score leaves the stored
            // league place unchanged.
            GetInfo(SocialUtils.GetActive().GetLocalProfile(0).serverUserId, (score, maxPlace, maxPoints) => {

                if (score != null) SocialUtils.GetActive().GetLocalProfileForEdit(0).SetLeaguePlace(score.position);
                
            });

        }

        #region LEADER BOARD
        /// <summary>
        /// The callback runs exactly once on every path. It gets the user's entry with the maxima,
        /// or (null, 0, 0) when there is no data or the user is in neither list.
        /// </summary>
        public static void GetInfo(ResponseData<BoardTO> board, long userId, System.Action<BoardTO.UserScore, int, int> callback) {

            if (board.data == null || board.data.list == null) {

                callback.Invoke(null, 0, 0);
                return;

            }

            var isCalled = false;
            var maxPlace = 0;
            var maxPoints = 0;
            if (board.data.list.Count > 0) {

                // The first entry supplies the top score and the last entry's position the deepest
                // place. For example, a list from position 1 with 950 points to position 50 gives
                // maxPlace 50 and maxPoints 950.
                var max = board.data.list[0];
                var allMax = board.data.list[board.data.list.Count - 1];
                maxPlace = allMax.position;
                maxPoints = max.score;

                for (int i = 0; i < board.data.list.Count; ++i) {

                    if (board.data.list[i].userId == userId) {
                        
                        callback.Invoke(board.data.list[i], maxPlace, maxPoints);
                        isCalled = true;
                        break;
                        
                    }

                }

            }
            
            if (isCalled == false) {
                
                // Try to get it from myList
                if (board.data.myList.Count > 0) {

                    var allMax = board.data.myList[board.data.myList.Count - 1];
                    // myList can reach further down than the main list, so its last position
                    // raises maxPlace only when larger. maxPoints keeps the main list's value, or
                    // 0 if the main list was empty.
                    if (allMax.position > maxPlace) maxPlace = allMax.position;
                    
                    for (int i = 0; i < board.data.myList.Count; ++i) {

                        if (board.data.myList[i].userId == userId) {
                        
                            callback.Invoke(board.data.myList[i], maxPlace, maxPoints);
                            isCalled = true;
                            break;
                            
                        }

                    }
                    
                    // The user is in neither list: the computed maxima are dropped and nulls
                    // reported.
                    if (isCalled == false) {
                        
                        callback.Invoke(null, 0, 0);
                        
                    }
                    
                } else {

                    callback.Invoke(null, 0, 0);
                    
                }

            }

        }

        public static void GetInfo(long userId, System.Action<BoardTO.UserScore, int, int> callback) {

            NetworkManager.GetLeaderBoard(userId, (board) => {
                
                // On error the callback still runs, with (null, 0, 0), so callers get one answer
                // either way.
                if (board.WithError() == false) {
                    
                    LeaguesManager.GetInfo(board, userId, callback);
                    
                } else {

                    UnityEngine.Debug.LogError("Leaderboard get error");
                    callback.Invoke(null, 0, 0);

                }
                
            });
            
        }
        #endregion LEADER BOARD
        
        public static LeagueInfo[] GetLeagues() {
            
            return LeaguesManager.instance.leagues;
            
        }

        public static LeagueInfo GetLeagueByIndex(int index) {

            // Negative indexes return null; any other index goes straight into the array.
            if (index < 0) return null;
            
            return LeaguesManager.instance.leagues[index];

        }
        
        public static LeagueInfo GetMyLeague() {
            
            return LeaguesManager.GetLeagueByIndex(SocialUtils.GetActive().GetLocalProfile(0).leagueIndex);
            
        }

        private void OnLeagueChanged(IProfile profile) {

            var pIndex = profile.leaguePreviousIndex;
            // No popup when the previous index is negative or equals the current one.
            if (pIndex >= 0 &&
                pIndex != profile.leagueIndex) {

                // Show league popup
                var newLeague = LeaguesManager.GetLeagueByIndex(profile.leagueIndex);
                // newLeague is captured and passed to the popup once it is shown.
                WindowSystem.Show<NewLeaguePopupScreen>(w => { w.OnParametersPass(newLeague); });

            }

        }

    }

}
