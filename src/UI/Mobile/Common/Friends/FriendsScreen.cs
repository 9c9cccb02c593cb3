/*
 * Friends screen with a friends list panel and a user search panel, both rebuilt each time the
 * screen is shown. Adding or removing a user in one panel refreshes the other panel once the
 * server call succeeds, so both stay in step. Clicking a user goes to the caller's onUserClick if
 * one was passed; otherwise a profile popup opens. ignoreIds is given to both panels. OnEmptyPass
 * clears the stored callback and the list, so values from an earlier showing are not reused.
 */
using BRINOLIO.UI.Mobile.Profile.ProfilePopup;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using BRINOLIO.ServerApi;
using System.Collections.Generic;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Common.Friends
{
    public class FriendsScreen : FriendsScreenBase
    {
        private SearchFriendsComponent searchFriends;
        private FriendsViewComponent friendsView;
        private ButtonComponent backButton;

        private Action<IProfile, string> onUserClick;
        private List<long> ignoreIds;

        public void OnParametersPass(Action<IProfile, string> onUserClick)
        {
            this.onUserClick = onUserClick;
            // The single-argument overload clears ignoreIds, so an older list does not carry over.
            this.ignoreIds = null;
        }
        public void OnParametersPass(Action<IProfile, string> onUserClick, List<long> ignoreIds)
        {
            this.onUserClick = onUserClick;
            this.ignoreIds = ignoreIds;
        }

        public override void OnEmptyPass()
        {
            base.OnEmptyPass();

            this.ignoreIds = null;
            this.onUserClick = null;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out backButton);
            this.backButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out searchFriends);
            this.GetLayoutComponent(out friendsView);
        }
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.UpdateInfo();
        }

        public void UpdateInfo()
        {
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
        }
        private void SetInfo(IProfile profile)
        {
            this.UpdateFriendsView();
            this.UpdateSearchView();
        }

        public void UpdateFriendsView()
        {
            // The friends list shows both add and remove buttons.
            friendsView.SetFlags(FriendsViewComponent.Flags.AddButton | FriendsViewComponent.Flags.RemoveButton);
            friendsView.SetIgnoreList(this.ignoreIds);
            // An add or remove from the friends list refreshes the search panel, not the list
            // itself.
            friendsView.Refresh(DoUserClick, (p) => this.DoAdd(p, this.UpdateSearchView), (p) => this.DoRemove(p, this.UpdateSearchView));
        }
        public void UpdateSearchView()
        {
            // An add or remove from the search results refreshes the friends list.
            searchFriends.SetCallbacks(DoUserClick, (p) => this.DoAdd(p, this.UpdateFriendsView), (p) => this.DoRemove(p, this.UpdateFriendsView));
            searchFriends.SetIgnoreList(this.ignoreIds);
            searchFriends.Refresh();
        }

        private void DoAdd(IProfile userProfile, Action callback)
        {
            // callback runs only on success. The failure handler does nothing, so on failure
            // neither panel is refreshed.
            FriendsManager.Add(userProfile.serverUserId, () => 
            {
                callback();
            }, (res) => 
            {
            });
        }
        private void DoRemove(IProfile userProfile, Action callback)
        {
            FriendsManager.Remove(userProfile.serverUserId, () => 
            {
                callback();
            }, (res) => 
            {
            });
        }

        private void DoUserClick(IProfile userProfile, string customUserId)
        {
            if (onUserClick != null) 
            {
                onUserClick(userProfile, customUserId);
            }
            else 
            {
                // Without a caller-supplied handler, the profile popup opens for the user's server
                // id, and customUserId is not used.
                WindowSystem.Show<ProfilePopupScreen>(x => x.OnParametersPass(userProfile.serverUserId));
            }
        }
    }
}
