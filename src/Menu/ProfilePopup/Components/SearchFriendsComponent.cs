/*
 * Searches users by text and lists the matches with add and remove buttons. Ending an edit in the
 * input field runs the search: the list is cleared under a loader and the server query runs
 * asynchronously. On success the results are filtered and shown, with clicks forwarded to the
 * callbacks set by SetCallbacks. Refresh repeats the last query, and each show starts from an
 * empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.BundlesManager;
using UnityEngine.UI.Windows.Plugins.Collections;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services.AnalyticsService;
using UnityEngine.UI.Windows.Plugins.Services.Billing;
using UnityEngine.UI.Windows.Plugins.Services.InAppPurchasing;
using UnityEngine.UI.Windows.Plugins.Services.RateService;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.ProfilePopup;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using BRINOLIO.ServerApi;
using UnityEngine.UI.Windows.Plugins.Services.AdsService;

namespace BRINOLIO.Menu.ProfilePopup.Components {
    public class SearchFriendsComponent : WindowComponent {

        public LinkerComponent friendsViewLinker;
        private FriendsViewComponent friendsView;

        public InputFieldComponent inputField;

        private System.Action<IProfile, string> onChoose;
        private System.Action<IProfile> onAdd;
        private System.Action<IProfile> onRemove;

        private string lastSearch;
        private List<long> ignoreList;

        public override void OnInit() {
            
            base.OnInit();

            this.friendsViewLinker.Get(out this.friendsView);
            this.inputField.SetOnEditEndCallback(this.OnSearch);

        }

        public override void OnDeinit(System.Action callback) {
            
            base.OnDeinit(callback);

            this.onChoose = null;

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            // Clearing between BeginLoad and EndLoad empties the list on each show, so earlier
            // results are not shown.
            this.friendsView.BeginLoad();
            this.friendsView.Clear();
            this.friendsView.EndLoad();

        }

        public void SetCallbacks(System.Action<IProfile, string> onChoose, System.Action<IProfile> onAdd, System.Action<IProfile> onRemove) {

            this.onChoose = onChoose;
            this.onAdd = onAdd;
            this.onRemove = onRemove;

        }

        /// <summary>
        /// Profiles with isMeToFriend or isFriend set get the invited marker and a disabled cell;
        /// all others get the marker hidden.
        /// </summary>
        private void FriendsViewFilter(FriendsCellComponent element) {

            var profile = element.GetInfo();
            if (profile.isMeToFriend || profile.isFriend) {

                element.invited.Show(AppearanceParameters.Default().ReplaceImmediately());
                element.SetDisabled();

            } else {

                element.invited.Hide(AppearanceParameters.Default().ReplaceImmediately());

            }

            element.SetCallback(element.FireOnClick);

        }

        public void SetIgnoreList(List<long> ignoreList) {

            this.ignoreList = ignoreList;

        }

        public void Refresh() {

            this.OnSearch(this.lastSearch);

        }

        private void OnSearch(string value) {

            // Null becomes empty, and the untrimmed text is kept for Refresh while only the
            // trimmed text is sent, e.g. "  bob " searches for "bob".
            if (value == null) value = string.Empty;
            this.lastSearch = value;
            var search = value.Trim();
            this.friendsView.BeginLoad();
            this.friendsView.Clear();
            
            // Blank input skips the request and leaves the list empty.
            if (string.IsNullOrEmpty(search) == false) {

                NetworkManager.SearchUsers(search, (wwwResult) => {

                    if (wwwResult.WithError() == false) {

                        // Local player and known friends are dropped from the results.
                        var profiles = Managers.SocialPlatforms.UserProfile.Create(wwwResult.data.profiles, profile => profile.serverUserId != SocialUtils.GetActive().GetLocalProfile().serverUserId && FriendsManager.IsMyFriend(profile.serverUserId) == false);

                        this.friendsView.SetFlags(FriendsViewComponent.Flags.AddButton | FriendsViewComponent.Flags.RemoveButton);
                        // The ignore list set through SetIgnoreList is handed to the view with
                        // each result set; it is null if SetIgnoreList was never called.
                        this.friendsView.SetIgnoreList(this.ignoreList);
                        // Each result handler calls the stored delegates directly, so SetCallbacks
                        // must have run before a result is used.
                        this.friendsView.SetDataCustom(profiles, (profile, customUserId) => {

                            this.onChoose(profile, customUserId);

                        }, (profile) => {

                            this.onAdd(profile);
                            
                        }, (profile) => {

                            this.onRemove(profile);

                        }, this.FriendsViewFilter);

                    }

                    // EndLoad runs on both success and error, so the loader is hidden whenever the
                    // request returns; on error the list stays empty.
                    this.friendsView.EndLoad();

                });

            } else {

                this.friendsView.EndLoad();

            }

        }

    }

}
