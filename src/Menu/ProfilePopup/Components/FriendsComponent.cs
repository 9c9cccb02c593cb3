/*
 * Profile tab for friends: a friends list with add and remove buttons, plus a user search that
 * feeds into it. Choosing a profile in either view opens the profile popup for that user, and
 * adding someone from the search reloads the friends list.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.ProfilePopup;
using BRINOLIO.UI.Menu.FriendsPopup.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components {

	public class FriendsComponent : WindowComponent {

		public LinkerComponent friendsViewLinker;
        private FriendsViewComponent friendsView;

        public SearchFriendsComponent searchFriends;

        public override void OnInit() {
            
            base.OnInit();

            this.friendsViewLinker.Get(out this.friendsView);
            this.friendsView.SetFlags(FriendsViewComponent.Flags.AddButton | FriendsViewComponent.Flags.RemoveButton);

            this.searchFriends.SetCallbacks(onChoose: this.OnChoose, onAdd: this.OnAddFromSearch, onRemove: this.OnRemove);

        }

        public void Refresh() {

            // Passes the same choose handler the search uses, so choosing a profile behaves the
            // same in both views.
            this.friendsView.Refresh(this.OnChoose, this.OnAdd, this.OnRemove);

        }

        private void OnAddFromSearch(IProfile profile) {

            this.friendsView.Refresh(this.OnChoose, this.OnAdd, this.OnRemove);

        }

        private void OnAdd(IProfile profile) {
            
        }

        private void OnRemove(IProfile profile) {

        }

        private void OnChoose(IProfile profile, string customUserId = null) {

            // Only the server user id is passed on; customUserId is not used.
            WindowSystem.ShowAsync<ProfilePopupScreen>(x => x.OnParametersPass(profile.serverUserId));

        }

    }

}
