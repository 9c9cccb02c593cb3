/*
 * Runs a popup with three tabs, notifications, friends and tasks, each of which loads its own
 * component resource into one content container. The screen opens and closes as a panel. ShowPanel
 * and HidePanel track isPanelOpened, send the window system an inactive or active state for this
 * window on each change, and set up console key hints. SetParameters or Reset decide which tab
 * opens and whether friend invites are offered. ShowTab hides and unloads the previous component
 * before it loads the next, then fills the new one from NotificationsManager, TasksManager or the
 * friends view. While the window is shown, incoming notifications are pushed into the loaded
 * notifications list.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

using WindowResource = UnityEngine.UI.Windows.ResourceMono;

using Rewired;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.NotificationsPopup.Components;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using BRINOLIO.Managers.SocialPlatforms;

using LocalizationKey = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
using BRINOLIO.UI.Functions.LoaderFunction;
using BRINOLIO.Managers.Input;
using Steamworks;

namespace BRINOLIO.UI.Menu.NotificationsPopup {
    public class NotificationsPopupScreen : NotificationsPopupScreenBase {
        /// <summary>
        /// Set by OnInit, so the first OnShowEndLate closes the panel straight away; later shows
        /// leave it open.
        /// </summary>
        [System.NonSerialized]
        private bool firstShow = false;

        public Tab[] tabs;

        ButtonComponent background;
        BRINOLIO.UI.Components.NotificationsHeaderComponent header;

        FriendsViewComponent friendsView;
        NotificationsViewComponent notificationsView;
        TasksViewComponent tasksView;

        /// <summary>
        /// selectedTab is the tab requested by parameters, and lastSelectedTab is the tab whose
        /// content is loaded. None in lastSelectedTab makes the next ShowTab reload.
        /// </summary>
        TabView selectedTab;
        TabView lastSelectedTab;

        WindowLayoutElement contentContainer;
        /// <summary>
        /// The component most recently loaded into the container. The async list callbacks compare
        /// against it so they can drop results for a tab that is no longer shown.
        /// </summary>
        WindowComponent lastComponent;

        /// <summary>
        /// When true, ShowPanel enables only the friends button, and the friends view may offer the
        /// platform invite button.
        /// </summary>
        bool friendInvitable = false;
        /// <summary>
        /// Receives the chosen profile, both from the friends list and from the platform invite
        /// dialog.
        /// </summary>
        System.Action<IProfile, string> onFriendSelect;
        /// <summary>
        /// Lets the inactive and active states be sent to the window system only when the panel
        /// actually opens or closes.
        /// </summary>
        bool isPanelOpened = false;
        protected Callback<Steamworks.GameRichPresenceJoinRequested_t> gameRichPresenceJoinRequested;
        
        public NotificationsPopupScreen() : base() {
        }

        public void OnParametersPass(TabView selectedTab, bool friendInvitable, System.Action<IProfile, string> onFriendSelect) {
            this.SetParameters(selectedTab, friendInvitable, onFriendSelect);
        }

        /// <summary>
        /// When no parameters are passed, the popup falls back to the defaults set by Reset.
        /// </summary>
        public override void OnEmptyPass() {
            this.Reset();
        }

        /// <summary>
        /// Uses the default friend click handler and turns invite mode off.
        /// </summary>
        public void ShowWithParameters(TabView selectedTab) {
            this.SetParameters(selectedTab, false, this.OnFriendClick);
            this.ShowTab(this.selectedTab);
            this.ShowPanel();
        }
        public void ShowWithParameters(TabView selectedTab, bool friendInvitable, System.Action<IProfile, string> onFriendSelect) {
            this.SetParameters(selectedTab, friendInvitable, onFriendSelect);
            this.ShowTab(this.selectedTab);
            this.ShowPanel();
        }

        /// <summary>
        /// Clearing lastSelectedTab makes the next ShowTab reload the content, even for the tab
        /// that was shown before.
        /// </summary>
        void SetParameters(TabView selectedTab, bool friendInvitable, System.Action<IProfile, string> onFriendSelect) {
            this.lastSelectedTab = TabView.None;
            this.selectedTab = selectedTab;
            this.friendInvitable = friendInvitable;
            this.onFriendSelect = onFriendSelect;
        }

        /// <summary>
        /// Defaults: the notifications tab, no invite mode, and friend clicks that open a profile
        /// or send an invite.
        /// </summary>
        public void Reset() {
            this.lastSelectedTab = TabView.None;
            this.friendInvitable = false;
            this.onFriendSelect = this.OnFriendClick;
            this.selectedTab = TabView.Notifications;
        }

        public override void OnInit() {
            base.OnInit();

            // Tag1 holds the background button, which closes the panel when pressed. Tag2 holds
            // the container that the tabs load into.
            this.GetLayoutComponent(out this.background, LayoutTag.Tag1);
            this.background.SetCallback(this.HidePanel);

            this.GetLayoutComponent(out this.header);

            this.contentContainer = this.GetLayoutContainer(LayoutTag.Tag2);

            // The three callbacks match header buttons 0 to 2 and the enum values Notifications,
            // Friends and Tasks.
            this.header.SetCallbacks(
                () => {
                    this.ShowTab(TabView.Notifications);
                }, () => {
                    this.ShowTab(TabView.Friends);
                }, () => {
                    this.ShowTab(TabView.Tasks);
                }
                );

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.SetManualState(false);
            }

            this.firstShow = true;
        }

        public override void OnShowBegin() {

            base.OnShowBegin();
            // The requested tab loads at the start of every show. Incoming notifications are
            // received until OnHideEnd unsubscribes.
            this.ShowTab(this.selectedTab);

            Managers.NotificationsManager.SubscribeForIncoming(this.OnNewNotification);
        }

        public override void OnShowEndLate() {
            base.OnShowEndLate();

            if (this.firstShow == true) {
                this.HidePanel();
                this.firstShow = false;
            }
        }

        public override void OnHideEnd() {
            base.OnHideEnd();

            Managers.NotificationsManager.UnsubscribeForIncoming(this.OnNewNotification);
        }

        void OnFriendClick(IProfile friendInfo, string customUserId = null) {

            // A positive server id closes this panel and opens that user's profile popup. Any
            // other profile gets an invite through the active social platform.
            if (friendInfo.serverUserId > 0) {

                this.HidePanel();

                UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Menu.ProfilePopup.ProfilePopupScreen>((w) => {

                    w.OnParametersPass(friendInfo.serverUserId);

                });

            } else {

                Managers.SocialUtils.GetActive().Invite(friendInfo, null);

            }

        }

        /// <summary>
        /// Only a view that has been loaded at least once receives the item.
        /// </summary>
        void OnNewNotification(INotification notification) {
            if (this.notificationsView != null) {
                this.notificationsView.AddItem(notification);
            }
        }

        public override void OnWindowActive() {
            base.OnWindowActive();
            var consoleKeys = this.GetModule<ConsoleKeys>();
            // If the window becomes active while the panel is closed, the console key hints are
            // hidden.
            if (consoleKeys != null && this.isPanelOpened == false) {
                consoleKeys.Hide();
            }
        }

        public void TogglePanel() {
            var show = !this.isPanelOpened;
            if (show) {
                this.ShowPanel();
            } else {
                this.HidePanel();
            }
        }

        public void ShowPanel() {
            // In invite mode only the friends button, index 1, is enabled, and the tab is not
            // reloaded here. Otherwise all three buttons are enabled and ShowTab is called for the
            // selected tab.
            if (this.friendInvitable == true) {
                this.header.SetState(0, false);
                this.header.SetState(1, true);
                this.header.SetState(2, false);
            } else {
                this.header.SetState(0, true);
                this.header.SetState(1, true);
                this.header.SetState(2, true);
                this.ShowTab(this.selectedTab);
            }

            this.header.tasksButton.Hide(true); // DISABLED

            // Sent only on the change from closed to open, so repeated ShowPanel calls do not send
            // it twice; HidePanel sends the matching active state.
            if (this.isPanelOpened == false) {
                WindowSystem.SendInactiveStateByWindow(this);
            }

            this.isPanelOpened = true;

            this.Show();

            // Listeners for IOnShowPanel receive this event; HidePanel raises the IOnHidePanel
            // counterpart.
            this.OnManualEvent<IOnShowPanel>(new OnShowPanelEvent());

            // Console key hints are rebuilt from scratch: defaults, a back button that closes the
            // panel, the Y key hidden, and a vertical selector. The tab views later add selectors
            // on their first cell.
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Show();
                consoleKeys.Clear(withSelector: true);
                consoleKeys.AddDefaults();
                consoleKeys.AddBackButton(this.HidePanel);
                consoleKeys.Hide(BRINOLIO.Managers.Input.Manager.InputKey.Y);
                consoleKeys.AddSelector(ConsoleKeys.Axis.Vertical);
            }
        }

        public void HidePanel() {
            if (this.isPanelOpened == true) {
                WindowSystem.SendActiveStateByWindow(this);
            }
            this.isPanelOpened = false;

            // The content is unloaded and lastSelectedTab cleared, so the next ShowTab loads the
            // tab again from scratch.
            this.Hide(null, false, true);
            this.contentContainer.Unload();
            this.lastSelectedTab = TabView.None;

            this.OnManualEvent<IOnHidePanel>(new OnHidePanelEvent());

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Hide();
            }
        }

        public void ShowTab(TabView selectedTab) {

            // A request for the tab already loaded does nothing.
            if (this.lastSelectedTab == selectedTab) return;
            var previousTab = this.lastSelectedTab;
            this.lastSelectedTab = selectedTab;

            var tabInfo = this.GetTab(selectedTab);

            this.header.SetText(tabInfo.keyLocalization);
            
            // The previous tab's button is enabled again and the new tab's button is disabled; the
            // header index is the enum value minus one.
            if (previousTab != TabView.None) this.header.SetState((byte)((byte)previousTab - 1), true);
            // Example: switching from Friends (2) to Tasks (3) re-enables button 1 and disables
            // button 2.
            this.header.SetState((byte)((byte)selectedTab - 1), false);

            // Loading is wrapped so it can run at once or after the previous content has finished
            // hiding and unloading.
            System.Action load = () => {

                ((WindowLayoutBase)this.contentContainer).Load(tabInfo.resource, (component) => {

                    this.lastComponent = component;
                    this.lastComponent.Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation());

                    if (component is FriendsViewComponent) {
                        this.friendsView = component as FriendsViewComponent;
                        // The invite button appears only in invite mode and when the active social
                        // platform uses its own invite UI. Pressing it opens a loader and starts a
                        // game session for the current custom room, whose id must parse as a
                        // 64-bit integer. It then opens the platform invite dialog.
                        this.friendsView.SetSocialInviteButtonState(this.friendInvitable == true && Managers.SocialUtils.GetActive().showCustomInviteUI == true, () => {
                            BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen loader = FlowFunctionLoaderFunction();
                            Managers.SocialUtils.GetActive().BeginGameSession(new GameSession.CustomData() {
                                roomId = System.Int64.Parse(Managers.CustomGameManager.GetRoom().id),
                                senderId = Managers.SocialUtils.GetActive().GetLocalProfile().serverUserId,
                                senderName = Managers.SocialUtils.GetActive().GetLocalProfile().userName,
                            }, (sessionResult, content) => {
                                if(sessionResult == true) {
                                    Managers.SocialUtils.GetActive().ShowInviteUI(Managers.SocialUtils.GetActive().GetCurrentGameSessionId(), (result, profile) => {
                                        // A chosen profile goes to onFriendSelect with its id as
                                        // the custom user id, and a cancelled dialog ends the
                                        // session. The loader closes in both cases, and also after
                                        // a failed session start, which shows the returned content
                                        // as an error.
                                        if(result == true) {
                                            this.onFriendSelect(profile, profile.id);
                                        }
                                        else {
                                            Managers.SocialUtils.GetActive().EndGameSession(Managers.SocialUtils.GetActive().GetCurrentGameSessionId());
                                        }
                                        loader.Close();
                                    });
                                }
                                else {
                                    FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType.Error, content);
                                    loader.Close();
                                }
                            });
                        });
                        // The friends list uses the same selection handler as the invite dialog.
                        this.friendsView.Refresh(this.onFriendSelect, null, null);
                    } else if (component is NotificationsViewComponent) {
                        this.notificationsView = component as NotificationsViewComponent;
                        this.notificationsView.BeginLoad();
                        // The filter keeps only INotificationText items, which is the type
                        // GetRowHeight reads.
                        Managers.NotificationsManager.GetList((notifications) => {
                            // Results that arrive after a tab switch, or while the view is hidden,
                            // are dropped.
                            if (this.lastComponent != this.notificationsView || this.notificationsView == null || this.notificationsView.IsVisibleSelf() == false) return;
                            this.notificationsView.SetData(notifications);
                            this.notificationsView.EndLoad();

                            var consoleKeys = this.GetModule<ConsoleKeys>();
                            if (consoleKeys != null && this.notificationsView.IsVisible() == true) {
                                // Once the data is in, the console selector starts on the first
                                // cell.
                                consoleKeys.AddSelector(this.notificationsView.GetFirst(), ConsoleKeys.Axis.Vertical);
                            }
                        }, (n) => { return (n is INotificationText); });
                    } else if (component is TasksViewComponent) {
                        this.tasksView = component as TasksViewComponent;
                        this.tasksView.BeginLoad();
                        Managers.TasksManager.GetList((tasks) => {
                            if (this.lastComponent != this.tasksView || this.tasksView == null || this.tasksView.IsVisibleSelf() == false) return;
                            this.tasksView.SetData(tasks);
                            this.tasksView.EndLoad();

                            var consoleKeys = this.GetModule<ConsoleKeys>();
                            if (consoleKeys != null && this.tasksView.IsVisible() == true) {
                                consoleKeys.AddSelector(this.tasksView.GetFirst(), ConsoleKeys.Axis.Vertical);
                            }
                        });
                    }

                    this.contentContainer.Show();
                });

            };

            // If content is already loaded, the container is hidden and unloaded before the new
            // resource loads.
            if (this.lastComponent != null) {
                this.contentContainer.Hide(AppearanceParameters.Default().ReplaceCallback(() => {
                    this.contentContainer.Unload(() => {
                        load();
                    });
                }));
            } else {
                load();
            }

        }

        /// <summary>
        /// Returns the first entry in tabs with a matching tabView, or null when none matches.
        /// </summary>
        Tab GetTab(TabView tabView) {
            for (int i = 0; i < this.tabs.Length; ++i) {
                if (this.tabs[i].tabView == tabView) {
                    return this.tabs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Set in the inspector; links a tab to its header title and to the content resource loaded
        /// into the container.
        /// </summary>
        [System.Serializable]
        public class Tab {

            public TabView tabView;
            public LocalizationKey keyLocalization;
            public WindowResource resource;

        }

        /// <summary>
        /// Values 1 to 3 map to header button indexes 0 to 2, and None never matches a real tab.
        /// </summary>
        public enum TabView : byte {
            None,
            Notifications,
            Friends,
            Tasks,
        }

    }
}
