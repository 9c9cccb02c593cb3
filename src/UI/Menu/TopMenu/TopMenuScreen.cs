/*
 * Hosts the top menu. A TabsComponent picks a (main, sub) pair, and this screen closes the current
 * content window and opens the matching one through the flow functions. The starting pair comes
 * from passed parameters or from the pair stored in PlayerPrefs; it is applied on show and saved
 * after each switch. A loader stays visible until the new window finishes showing, and an
 * iteration counter drops stale opens when switches overlap. Offline-mode events toggle chat, the
 * connection containers, the profile panel and the notifications button.
 */
using UnityEngine.UI.Windows;
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Menu.TopMenu.Components;
using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Menu.Chat;
using BRINOLIO.Database;
using UnityEngine.Events;
using Rewired;
using BRINOLIO.UI.Menu.PopupMenu;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.TopMenu.Components;

namespace BRINOLIO.UI.Menu.TopMenu
{
    using BRINOLIO.UI.Menu.MultiplayerCustomTab;

    public class TopMenuScreen : TopMenuScreenBase
    {
        /// <summary>
        /// Names only the first three main indices. Higher indices handled by OnTabSelect have no
        /// member and are passed around as ints.
        /// </summary>
        public enum Tab
        {
            Main = 0,
            Campaign,
            Multiplayer
        }

        /// <summary>
        /// These pairs must match the TabsComponent indices and the switch in OnTabSelect, where
        /// (2,1) opens the custom multiplayer tab, (2,0) the rating tab and (1,1) the campaign.
        /// </summary>
        public int multiplayerCustomTabIndex = 2;
        public int multiplayerCustomTabSubIndex = 1;
        [Space]
        public int multiplayerRatingTabIndex = 2;
        public int multiplayerRatingTabSubIndex = 0;
        [Space]
        public int campaignTabIndex = 1;
        public int campaignTabSubIndex = 1;

        public LocalizationKey keyVKButton;
        public LocalizationKey keyTelegramButton;

        public Sprite restartIcon;
        public Sprite notificationIcon;

        #region Internal
        /// <summary>
        /// Pair handed to tabs.Select in OnShowBegin. It is set by the parameter passes or by
        /// LoadLastTab.
        /// </summary>
        private int selectedSubTab = -1;
        private BackButtonComponent backButton;
        private TabsComponent tabs;

        /// <summary>
        /// Window currently open as tab content. It is null while a switch sits between closing the
        /// old window and opening the new one.
        /// </summary>
        private WindowBase lastTab;

        private ButtonComponent notificationsButton;
        private ButtonComponent shopButton;

        private WindowLayoutElement connectionContainer;
        private WindowLayoutElement noConnectionContainer;
        private WindowLayoutElement loaderContainer;

        private ProfilePanelComponent profileComponent;

        /// <summary>
        /// Last pair opened by OnTabSelect, starting at 0/0. It decides which tab states are reset
        /// on the next switch and is what SaveTabs stores.
        /// </summary>
        private int lastTabIndex = 0, lastTabSubIndex = 0;
        private Tab selectedTab;
        private ClientType customTabClientType;
        private Action customBackButtonAction;

        /// <summary>
        /// Only the MapBaseInfo overload sets this field. The other overloads clear it, so a later
        /// campaign open does not reuse an old map.
        /// </summary>
        private MapBaseInfo campaignTabCenterToMap;
        #endregion
        public bool chatSupport = true;
        private ChatScreen chatScreen;

        /// <summary>
        /// Incremented on each OnTabSelect. A pending onCloseLast acts only if no newer switch has
        /// started since.
        /// </summary>
        private int iteration;

        /// <summary>
        /// tabs is assigned in OnInit, so registration has to come after initialisation.
        /// </summary>
        public void RegisterOnAnyTabCheck(System.Action<System.Action> callback)
        {
            this.tabs.RegisterOnAnyTabCheck(callback);
        }

        public void UnregisterOnAnyTabCheck(System.Action<System.Action> callback)
        {
            this.tabs.UnregisterOnAnyTabCheck(callback);
        }

        /// <summary>
        /// Defaults to tab 0, sub 0 when nothing is stored. The stored int is cast straight to Tab,
        /// so values past Multiplayer come back as unnamed members that still act as main indices.
        /// </summary>
        public void LoadLastTab()
        {
            this.selectedTab = (Tab)PlayerPrefs.GetInt("TopMenuScreen.Tab", 0);
            this.selectedSubTab = PlayerPrefs.GetInt("TopMenuScreen.SubTab", 0);
        }

        public void SaveTabs(int selectedTab, int subIndex)
        {
            PlayerPrefs.SetInt("TopMenuScreen.Tab", selectedTab);
            PlayerPrefs.SetInt("TopMenuScreen.SubTab", subIndex);
        }

        public void OnParametersPass(Tab selectedTab, int subIndex)
        {
            this.selectedTab = selectedTab;
            this.selectedSubTab = subIndex;
        }

        /// <summary>
        /// -1 asks for the main tab with no sub tab.
        /// </summary>
        public void OnParametersPass(Tab selectedTab)
        {
            this.selectedTab = selectedTab;
            this.selectedSubTab = -1;
        }

        /// <summary>
        /// The client type is stored here and read only when the custom multiplayer window is
        /// created.
        /// </summary>
        public void OnParametersPass(ClientType clientType)
        {
            this.customTabClientType = clientType;
            this.selectedTab = (Tab)this.multiplayerCustomTabIndex;
            this.selectedSubTab = this.multiplayerCustomTabSubIndex;
        }

        /// <summary>
        /// With no parameters, the screen restores the last saved pair.
        /// </summary>
        public override void OnEmptyPass()
        {
            this.LoadLastTab();
        }

        /// <summary>
        /// Tab clicks are routed to OnTabSelect. The back and notifications buttons are
        /// null-checked, while the shop button, connection containers and loader are used directly.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.profileComponent);
            this.GetLayoutComponent(out this.tabs);
            this.tabs.SetCallback(this.OnTabSelect);

            this.GetLayoutComponent(out this.backButton);
            if (this.backButton != null) this.backButton.SetCallback(this.OnBackButton);

            this.GetLayoutComponent(out this.shopButton, UnityEngine.UI.Windows.LayoutTag.Tag2);
            this.shopButton.SetCallback(this.OnShopButton);

            this.GetLayoutComponent(out this.notificationsButton, UnityEngine.UI.Windows.LayoutTag.Tag5);
            if (this.notificationsButton != null) this.notificationsButton.SetCallback(this.OnNotificationsButton);

            this.connectionContainer = this.GetLayoutContainer(UnityEngine.UI.Windows.LayoutTag.Tag6);
            this.noConnectionContainer = this.GetLayoutContainer(UnityEngine.UI.Windows.LayoutTag.Tag9);
            
            this.loaderContainer = this.GetLayoutContainer(UnityEngine.UI.Windows.LayoutTag.Tag3);

            if (this.chatSupport == true) this.chatScreen = this.FlowChat();
        }

        /// <summary>
        /// Localization is refreshed and the local profile is marked online before the pending pair
        /// goes through tabs.Select. That call passes the any-tab gate and then calls back into
        /// OnTabSelect.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.OnLocalizationChanged();

            SocialUtils.GetActive().GetLocalProfileForEdit(0).SetState(UnityEngine.SocialPlatforms.UserState.Online);

            this.tabs.Select((int)this.selectedTab, this.selectedSubTab);

            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());
        }

        public override void OnManualEvent<T>(T data)
        {
            base.OnManualEvent<T>(data);

            if (data is IOfflineModeChanged)
                this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
        }

        /// <summary>
        /// true hides chat, the profile panel and the notifications button, and swaps the
        /// connection containers. The profile info and the hero race event are sent in both modes.
        /// </summary>
        public void OnOfflineModeChanged(bool offlineMode)
        {
            if (this.chatSupport == true)
            {
                if (offlineMode == false)
                {
                    this.chatScreen.Show();
                }
                else
                {
                    this.chatScreen.Hide();
                }
            }

            this.connectionContainer.ShowHide(!offlineMode);
            this.noConnectionContainer.ShowHide(offlineMode == true);

            if (offlineMode == true)
            {
                this.profileComponent.Hide(AppearanceParameters.Default().ReplaceForced(true));
                if (this.notificationsButton != null) this.notificationsButton.Hide(AppearanceParameters.Default().ReplaceForced(true));
            }
            else
            {
                this.profileComponent.Show(AppearanceParameters.Default().ReplaceForced(true));
                if (this.notificationsButton != null) this.notificationsButton.Show(AppearanceParameters.Default().ReplaceForced(true));
            }

            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            this.profileComponent.SetInfo(profile, true);

            var heroInfo = profile.GetHeroInfo();
            // Broadcasts the hero's race as a manual event through WindowSystem.
            WindowSystem.SendManualEvent(heroInfo.race);
        }

        public void SetBackButtonAction(Action callback)
        {
            this.customBackButtonAction = callback;
        }

        private void OnShopButton()
        {
            this.FlowFunctionShopFunction();
        }

        /// <summary>
        /// Offline, this button restarts the game. Online, it shows the notifications view on the
        /// notifications popup that FindOpened returns.
        /// </summary>
        private void OnNotificationsButton()
        {
            if (SocialUtils.IsOfflineMode() == true)
            {
                GameManager.Restart();
            } else
            {
                var popup = WindowSystem.FindOpened<NotificationsPopup.NotificationsPopupScreen>();
                popup.ShowWithParameters( NotificationsPopup.NotificationsPopupScreen.TabView.Notifications);
            }
        }

        /// <summary>
        /// The client type holds only for this switch. With waitForClose false, onCloseLast runs
        /// inside the call and reads it before it is reset to Host.
        /// </summary>
        public void OpenCustomGame(ClientType clientType)
        {
            this.customTabClientType = clientType;
            this.OnTabSelect(this.multiplayerCustomTabIndex, this.multiplayerCustomTabSubIndex, true, false, null);
            this.customTabClientType = ClientType.Host;
        }

        /// <summary>
        /// Does nothing when the campaign pair is already the last opened pair.
        /// </summary>
        public void OpenCampaign()
        {
            if (this.lastTabIndex == this.campaignTabIndex && this.lastTabSubIndex == this.campaignTabSubIndex) return;
            this.OnTabSelect(this.campaignTabIndex, this.campaignTabSubIndex);
        }

        public void OpenMultiplayer(System.Action callback = null)
        {
            this.OnTabSelect(this.multiplayerRatingTabIndex, this.multiplayerRatingTabSubIndex, callback);
        }

        public void OnProfileButton()
        {
            this.FlowAsyncProfilePopup();
        }

        public void OnVKButton()
        {
            Application.OpenURL("https://community.example/game");
        }

        public void OnTelegramButton()
        {
            Application.OpenURL("https://chat.example/group");
        }

        public void OnBackButton()
        {
            this.FlowPopupMenu(PopupMenuScreen.Variant.InMenu, false);
        }

        public void ReplaceLastTab(WindowBase to)
        {
            this.lastTab = to;
        }

        private void OnTabSelectWithCheck(int index, int subIndex)
        {
            this.tabs.CheckTab(index, subIndex, (i, si) =>
            {
                this.OnTabSelect(i, si);
            });
        }

        public void OnTabSelect(int index, int subIndex, System.Action callback)
        {
            this.campaignTabCenterToMap = null;

            this.OnTabSelect(index, subIndex, false, true, callback);
        }

        public void OnTabSelect(int index, int subIndex)
        {
            this.campaignTabCenterToMap = null;

            this.OnTabSelect(index, subIndex, false, true, null);
        }

        /// <summary>
        /// Keeps the map so the campaign window can be created centred on it; all three overloads
        /// then switch with waitForClose true and no redraw request.
        /// </summary>
        public void OnTabSelect(int index, int subIndex, MapBaseInfo campaignCenterToMap)
        {
            this.campaignTabCenterToMap = campaignCenterToMap;

            this.OnTabSelect(index, subIndex, false, true, null);
        }

        /// <summary>
        /// Index 0 with a custom back action runs that action instead of switching. Otherwise the
        /// old window is hidden, its tab states are reset, and onCloseLast opens the new one. With
        /// waitForClose true, onCloseLast waits for the hide to complete; with false, it runs at
        /// once alongside the close.
        /// </summary>
        public void OnTabSelect(int index, int subIndex, bool sendOnClickAfter, bool waitForClose, System.Action callback)
        {
            if (this.customBackButtonAction != null && index == 0)
            {
                this.customBackButtonAction();
                return;
            }

            ++this.iteration;
            // Example: two quick switches set iteration to 1 and then 2, so the first pending
            // onCloseLast sees 1 != 2 and returns.
            var iteration = this.iteration;
            System.Action onCloseLast = () =>
            {
                if (iteration != this.iteration) return;

                this.loaderContainer.Show();
                // The global async loader is turned off around the flow call and back on
                // afterwards, while this screen's loaderContainer stays visible.
                WindowSystem.SetAsyncLoaderState(false);
                switch (index)
                {
                    case 0: 
                        this.lastTab = this.FlowAsyncMainTab();
                        break;
                    case 1:
                        // Sub indices with no case, including -1, leave lastTab null, and the null
                        // check below then hides the loader.
                        if (subIndex == 0) this.lastTab = this.FlowAsyncTutorialTab();
                        else if (subIndex == 1) this.lastTab = this.FlowAsyncCampaignTab(this.campaignTabCenterToMap);
                        break;
                    case 2:
                        switch (subIndex)
                        {
                            case 0: this.lastTab = this.FlowAsyncMultiplayerRatingTab(); break;
                            case 1: this.lastTab = this.FlowAsyncMultiplayerCustomTab(this.customTabClientType); break;
                            case 2: this.lastTab = this.FlowAsyncMultiplayerVersusAITab(); break;
                            case 3: this.lastTab = this.FlowAsyncMultiplayerTournaments(); break;
                        }
                        break;
                    case 3:
                        this.lastTab = this.FlowAsyncClansTab();
                        break;
                    case 4:
                        this.lastTab = this.FlowAsyncLibraryTab();
                        break;
                    case 5:
                        this.lastTab = this.FlowAsyncReplaysTab();
                        break;
                    case 6:
                        this.lastTab = this.FlowAsyncArenaTab();
                        break;
                    case 7:
                        this.lastTab = this.FlowAsyncSettingsTab();
                        break;
                    case 8:
                        this.lastTab = this.FlowAsyncMultiplayerCustomTab(this.customTabClientType);
                        break;
                }
                WindowSystem.SetAsyncLoaderState(true);

                if (this.lastTab == null)
                {
                    this.loaderContainer.Hide();
                    return;
                }

                // The handler hides the loader, runs the caller's callback and unregisters itself,
                // so it fires only on the first OnShowEnd of the new window.
                UnityAction action = null;
                action = () =>
                {
                    this.loaderContainer.Hide();
                    if (callback != null) callback();
                    this.lastTab.events.onEveryInstance.Unregister(WindowEventType.OnShowEnd, action);
                };
                this.lastTab.events.onEveryInstance.Register(WindowEventType.OnShowEnd, action);

                // A changed main tab is first marked active on its main entry, which shows its sub
                // tabs, and then the sub entry is marked. With subIndex -1 both calls target the
                // main entry.
                if (this.lastTabIndex != index)
                {
                    this.tabs.SetIndexState(index, -1, false, sendOnClickAfter);
                }
                this.tabs.SetIndexState(index, subIndex, false, sendOnClickAfter);
                this.lastTabIndex = index;
                this.lastTabSubIndex = subIndex;
                // Saving the pair lets OnEmptyPass restore it the next time the screen opens.
                this.SaveTabs(this.lastTabIndex, this.lastTabSubIndex);
            };
            if (this.lastTab != null)
            {
                var last = this.lastTab;
                var prevTabIndex = this.lastTabIndex;
                var prevTabSubIndex = this.lastTabSubIndex;
                // lastTab is cleared before Hide, so it stays null until onCloseLast assigns the
                // new window.
                this.lastTab = null;
                // When Hide returns false, onCloseLast is called directly instead of being left to
                // the completion callback.
                if (last.Hide(() =>
                {
                    if (waitForClose == true) onCloseLast();
                }) == false)
                {
                    if (waitForClose == true) onCloseLast();
                }

                // The previous pair gets state true, which restores its look and, for a main
                // entry, hides its sub tabs.
                if (prevTabIndex != index)
                {
                    this.tabs.SetIndexState(prevTabIndex, -1, true, false);
                }
                this.tabs.SetIndexState(prevTabIndex, prevTabSubIndex, true, false);
            }
            else
            {
                if (waitForClose == true) onCloseLast();
            }

            // Without waiting, the new window opens immediately while the old one may still be
            // closing.
            if (waitForClose == false)
            {
                onCloseLast();
            }
        }
    }
}
