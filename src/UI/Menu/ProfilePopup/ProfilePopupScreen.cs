/*
 * A profile popup that shows the local player's profile, a given profile object, or a profile
 * loaded by server user id. Parameters are passed before showing. OnShowBegin then applies the
 * known profile, or shows a loader and requests the user by id, applying the result only if the
 * window is still showing that same id. ApplyInfo fills the statistic, things, customization,
 * social and summary blocks and opens tab 0. Tab selection swaps the visible content containers by
 * index. Putting a thing into a slot goes to the server first and updates the local profile only
 * on success.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Menu.TopMenu.Components;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.Menu.ProfilePopup.Components.Statistic;
using BRINOLIO.Menu.ProfilePopup.Components.Things;
using BRINOLIO.Menu.TopMenu.Components;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Modules;


namespace BRINOLIO.UI.Menu.ProfilePopup {
    public class ProfilePopupScreen : ProfilePopupScreenBase {
        /// <summary>
        /// Layout tags of the per-tab content containers. The position in this array is the tab
        /// index that OnTabSelect uses.
        /// </summary>
        public LayoutTag[] tabsContentTags;

        private WindowLayoutElement[] tabsContent;
        private TabsComponent tabs;

        private WindowLayoutElement content;
        private WindowLayoutElement loader;
        private HeroesGridComponent grid;
        private SocialButtonsComponent socials;

        private LeagueBlockComponent mainLeague;
        private ThingsBlockComponent mainThings;
        private StatisticBlockComponent mainStatistic;
        private ReplaysBlockComponent mainReplays;
        private StatisticBlockComponent statistic;
        private ProfilePanelComponent userInfoComponent;

        private ButtonComponent addFriendButton;
        private AwardsComponent awards;
        private CustomizationComponent customization;
        private ThingsComponent things;
        private FriendsComponent friendsView;
        private ButtonComponent backButton;

        private long userId;
        private IProfile userInfo;
        private HeroInfo heroInfoFilter;
        /// <summary>
        /// -1 means no tab has been shown yet, so the first OnTabSelect has nothing to hide.
        /// </summary>
        private int lastTabIndex = -1;

        public void OnParametersPass(long userId) {
            this.userId = userId;
            this.userInfo = null;
            // When the id belongs to the local player, the local profile is used and userId is
            // reset to -1, so OnShowBegin skips loading.
            if (this.userId == SocialUtils.GetActive().GetLocalProfile().serverUserId) this.OnParametersPass(SocialUtils.GetActive().GetLocalProfile());
        }

        public void OnParametersPass(IProfile userInfo) {
            // -1 marks that no load by id is needed, because a profile object is already set.
            this.userId = -1L;
            this.userInfo = userInfo;
        }

        public override void OnEmptyPass() {
            this.userId = -1L;
            this.userInfo = SocialUtils.GetActive().GetLocalProfile();
        }

        public override void OnInit() {
            base.OnInit();
            this.content = this.GetLayoutContainer(LayoutTag.Tag2);
            this.loader = this.GetLayoutContainer(LayoutTag.Tag6);

            this.GetLayoutComponent(out this.mainLeague, LayoutTag.Tag18);
            this.GetLayoutComponent(out this.mainThings, LayoutTag.Tag20);
            this.GetLayoutComponent(out this.mainStatistic, LayoutTag.Tag21);
            this.GetLayoutComponent(out this.mainReplays, LayoutTag.Tag22);

            this.GetLayoutComponent(out this.addFriendButton, LayoutTag.Tag25);
            this.GetLayoutComponent(out this.socials, LayoutTag.Tag0);
            this.addFriendButton.SetCallback(() => this.OnFriendAdd());

            this.GetLayoutComponent(out this.userInfoComponent, LayoutTag.Tag0);

            this.GetLayoutComponent(out this.tabs, LayoutTag.Tag0);
            this.tabs.SetCallback((index, subIndex) => this.OnTabSelect(index, subIndex));

            this.GetLayoutComponent(out this.backButton, LayoutTag.Tag0);
            this.backButton.SetCallback(() => this.OnBackButton());

            this.GetLayoutComponent(out this.statistic, LayoutTag.Tag0);

            this.GetLayoutComponent(out this.grid, LayoutTag.Tag0);
            this.grid.Init(
                HeroesManager.GetItems(),
                heroInfo => this.OnHeroChanged(heroInfo),
                Menu.Components.HeroesGridComponent.GenerateType.None
                | Menu.Components.HeroesGridComponent.GenerateType.ShowAll
            );

            this.GetLayoutComponent(out this.friendsView, LayoutTag.Tag0);

            this.GetLayoutComponent(out this.customization, LayoutTag.Tag0);

            this.GetLayoutComponent(out this.things, LayoutTag.Tag0);

            // tabsContent is built in tag order, so it has exactly as many entries as
            // tabsContentTags.
            this.tabsContent = new WindowLayoutElement[this.tabsContentTags.Length];
            for (int i = 0; i < this.tabsContentTags.Length; ++i) {
                this.tabsContent[i] = this.GetLayoutContainer(this.tabsContentTags[i]);
            }
        }

        public override void OnShowBegin() {
            base.OnShowBegin();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Clear();
                consoleKeys.AddDefaults();
                consoleKeys.AddBackButton(() => this.OnBackButton());
                consoleKeys.Hide(Manager.InputKey.Start);
                consoleKeys.Hide(Manager.InputKey.Y);
            }

            // The replay and things lists are cleared on every show, so a previous profile's
            // entries are not shown while the new one is applied or loading.
            this.mainReplays.list.Clear();

            this.things.Clear();

            if (this.userInfo == null) {

                this.loader.Show();
                this.content.Hide();

                // ApplyInfo(null) only clears userInfo and returns, so nothing else is filled
                // while loading.
                this.ApplyInfo(null);

                // The requested id is captured so that a late response for an earlier user is
                // dropped once userId has changed.
                var needUserId = this.userId;
                UsersManager.LoadUserInfo(
                    this.userId,
                    userInfo => {

                        // Responses that arrive after the window has left the showing or shown
                        // state are ignored.
                        if (this.GetState() != WindowObjectState.Showing &&
                            this.GetState() != WindowObjectState.Shown) {
                            return;
                        }

                        if (needUserId != this.userId) return;

                        this.ApplyInfo(userInfo);
                    },
                    resp => {
                        // A failed load reports the error and closes the popup.
                        GameManager.RaiseError(resp);
                        this.Hide();
                    }
                );

            } else {

                this.ApplyInfo(this.userInfo);

            }

        }

        private void OnBackButton() {
            this.GetWindow().events.backButtonBehaviour.Call();
        }

        private void OnTabSelect(int index, int subIndex) {

            // The previous tab's container is hidden and its tab state restored before the new one
            // is shown. On the first call lastTabIndex is -1 and this step is skipped. index must
            // lie within tabsContent.
            if (lastTabIndex >= 0) {
                this.tabsContent[lastTabIndex].Hide();
                this.tabs.SetIndexState(lastTabIndex, subIndex, true, false);
            }

            this.tabsContent[index].Show();
            this.tabs.SetIndexState(index, subIndex, false, false);

            // Only tab 4 (friendsView) and tab 6 (things) refresh their data when opened; the
            // other cases do nothing.
            switch (index) {
                case 0: {

                    break;
                }
                case 1: {

                    break;
                }
                case 2: {

                    break;
                }
                case 3: {

                    break;
                }
                case 4: {

                    this.friendsView.Refresh();

                    break;
                }
                case 5: {

                    break;
                }
                case 6: {
                    this.things.RefreshItems();
                    break;
                }
            }

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                // The console selector moves to the first navigable, visible element inside the
                // newly shown tab's container.
                consoleKeys.AddSelector(this.tabsContent[index].GetSubComponentInChildren<IWindowNavigation>(
                    x => x.GetNavigationType() != NavigationType.None && x.IsVisible() == true
                ));
            }

            lastTabIndex = index;

        }

        private void OnHeroChanged(HeroInfo heroInfo) {

            heroInfoFilter = heroInfo;
            // A null hero shows the profile's overall statistic; any other hero shows that hero's
            // statistic from the profile. userInfo must already be set.
            if (this.heroInfoFilter == null) {

                this.statistic.SetInfo(heroInfo, this.userInfo.stat);

            } else {

                var hero = this.userInfo.GetHeroItem(this.heroInfoFilter);
                this.statistic.SetInfo(hero.info, hero.statistic);

            }

        }

        public void SelectTab(int index) {
            this.tabs.Select(index, -1);
        }

        private void OnPutThingIntoSlot(int slotId, ProfileThings.ProfileThing thing, Action callback) {

            NetworkManager.PutThingIntoSlot(slotId, thing.id, (response) => {

                // The local profile is updated only when the server call succeeds, but callback
                // runs either way, so the caller is always notified.
                if (!response.WithError()) {

                    SocialUtils.GetActive().GetLocalProfileForEdit().PutThingIntoSlot(slotId, thing);

                }

                callback();

            });

        }

        private void OnFriendAdd() {
            // The button is hidden at once and shown again only if the request fails. The this !=
            // null check uses Unity's destroyed-object comparison, in case the popup is gone when
            // the error arrives.
            this.addFriendButton.Hide();
            FriendsManager.Add(this.userInfo.serverUserId, () => { }, err => { if (this != null) this.addFriendButton.Show(); });
        }

        public void ApplyInfo(IProfile userInfo) {

            this.userInfo = userInfo;
            if (this.userInfo == null) return;

            // isMine compares server ids with the local profile. It gates customization, the
            // add-friend button and the visibility of tabs 2 and 4.
            var isMine = this.userInfo.serverUserId == SocialUtils.GetActive().GetLocalProfile().serverUserId;
            if (isMine == true) {
                // The as cast yields null when the profile is not a LocalProfile.
                this.customization.SetInfo(this.userInfo as LocalProfile);
            }


            if (this.things != null)
                this.things.Init(this.userInfo, this.OnPutThingIntoSlot);

            this.statistic.SetInfo(null, userInfo.stat);
            this.userInfoComponent.SetInfo(userInfo);

            this.addFriendButton.ShowHide(isMine == false && FriendsManager.IsMyFriend(this.userInfo.serverUserId) == false);
            this.loader.Hide();
            this.content.Show();

            this.grid.OnClick(null, true);
            this.SelectTab(0);

            if (this.socials != null) {
                this.socials.ShowHide(userInfo.socials.IsReady());
                this.socials.SetInfo(this.userInfo, editable: true);
            }

            // Tabs 2 and 4 are shown only for the player's own profile.
            this.tabs.SetIndexShowState(2, -1, isMine);
            this.tabs.SetIndexShowState(4, -1, isMine);

        this.mainLeague.SetInfo(this.userInfo);

        if (this.mainThings != null)
            this.mainThings.SetInfo(this.userInfo);

        this.mainStatistic.SetInfo(this.userInfo);
            this.mainReplays.SetInfo(this.userInfo);
        }
    }

}
