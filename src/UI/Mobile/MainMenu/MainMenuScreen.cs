/*
 * Drives the mobile main menu, a swipeable carousel of tab pages kept in step with a tab bar. The
 * starting tab comes from a pass method and is applied once layout completes. Every move records
 * the tab in a static field, so the menu reopens on the last tab. Each show subscribes hero-change
 * callbacks that keep the heroes-tab badge current, and each hide removes them. On show it may
 * start a guided click sequence for test variant A. Once showing ends it opens the news and drop
 * screens.
 */
using System;
using System.Linq;
using BRINOLIO.Menu;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.ServerApi;
using BRINOLIO.Database;
using BRINOLIO.User;
using BRINOLIO.UI.Mobile.Campaign.Campaign;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using BRINOLIO.UI.Mobile.Craft.Craft;
using BRINOLIO.UI.Mobile.Craft.OpenChest;
using BRINOLIO.UI.Mobile.Craft.StartChest;
using BRINOLIO.UI.Mobile.FirstScreen;
using BRINOLIO.UI.Mobile.MainMenu.Components.Campaign;
using BRINOLIO.UI.Mobile.MainMenu.Components.Heroes;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using BRINOLIO.UI.Mobile.NewNews;
using BRINOLIO.UI.Mobile.RequestPopup;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.Events;
using Progile = BRINOLIO.Managers.SocialPlatforms.LocalProfile;

namespace BRINOLIO.UI.Mobile.MainMenu {

    public class MainMenuScreen : MainMenuScreenBase {

        /// <summary>
        /// Last tab the menu moved to, shared by every instance of the screen; -1 means no tab has
        /// been chosen yet, so OnEmptyPass falls back to defaultTabIndex.
        /// </summary>
        public static int currentTabIndex = -1;
        
        /// <summary>
        /// Static and never read or written by any method of this class.
        /// </summary>
        private static float lastReconnectTimestamp;

        public LocalizationKey keyQuitHeader;
        public LocalizationKey keyQuitText;
        public LocalizationKey keyQuitButtonYes;
        public LocalizationKey keyQuitButtonNo;

        /// <summary>
        /// Tab positions set in the inspector; each must match the item order of both the carousel
        /// and the tab bar, since the same number indexes both.
        /// </summary>
        public int shopIndex = 5;
        public int heroesIndex = 1;
        public int mpTabIndex = 2;
        public int campaignTabIndex = 3;

        public int defaultTabIndex = 2;
        
        public CarouselComponent carouselComponent;
        private Components.TabsComponent tabsComponent;
        /// <summary>
        /// Tab to apply in OnWindowLayoutComplete; set by a pass method and then kept current by
        /// SaveTab.
        /// </summary>
        private int tabIndex;


        public void OnParametersPass(int tabIndex) {
            this.tabIndex = tabIndex;
        }

        public override void OnEmptyPass() {
            // Example: on the first open currentTabIndex is -1, so the menu starts on
            // defaultTabIndex (2); after the user moves to tab 3, reopening without parameters
            // starts on 3.
            this.tabIndex = (currentTabIndex < 0 ? this.defaultTabIndex : currentTabIndex);
        }

        public override void OnInit() {

            // The carousel and tab components fetched here are used by UpdateHeroCount and
            // PrepareATest in OnShowBegin.
            base.OnInit();

            this.GetLayoutComponent(out this.carouselComponent, LayoutTag.DEFAULT);
            this.GetLayoutComponent(out this.tabsComponent, LayoutTag.DEFAULT);
            // Each control reports user changes to a handler that moves the other control, keeping
            // the two in step.
            this.carouselComponent.SetCallback(this.DoChangeTabBySlide);
            this.tabsComponent.Init(this.DoChangeTabByTab);
            
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            // Paired with UnregisterEvents in OnHideBegin, so repeated show and hide cycles leave
            // at most one set of hero callbacks on the profile.
            RegisterEvents();
            // Sets the badge once on show, since the callbacks only fire on later changes.
            this.UpdateHeroCount(SocialUtils.GetActive().GetLocalProfile());
            this.PrepareATest();
        }

        public override void OnHideBegin() {
            base.OnHideBegin();
            UnregisterEvents();
        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();

            // Drops are shown before news; both open further windows above this one.
            this.ShowDrops();
            this.ShowNewNews();
        }
        
        #region Back
        public override void OnBackButtonAction() {
            base.OnBackButtonAction();
            // Asks for confirmation with a two-button popup; only Button1 (the yes key) quits, and
            // any other result does nothing here.
            WindowSystem.Show<RequestPopupScreen>(x => x.OnParametersPass(RequestPopupScreen.Buttons.Button1 | RequestPopupScreen.Buttons.Button2, this.keyQuitHeader, this.keyQuitText, this.keyQuitButtonYes, this.keyQuitButtonNo, (result) => {

                if (result == RequestPopupScreen.Buttons.Button1) {

                    Debug.Log("Application.Quit()");
                    Application.Quit();

                }

            }));
        }

        #endregion

        public override void OnManualEvent<T>(T data) {
            base.OnManualEvent(data);

            // Only offline-mode notifications are handled; other manual events stop at the base
            // class.
            if (data is IOfflineModeChanged) {

                this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);

            }

        }

        public void OnOfflineModeChanged(bool offlineMode) {

        }

        public void RegisterEvents() {

            // Callbacks go onto the active platform's local profile; UnregisterEvents removes the
            // same handler from the same three event types.
            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();
            localProfile.AddCallback(CallbackEventType.HeroBought, this.UpdateHeroCount);
            localProfile.AddCallback(CallbackEventType.HeroLevelChanged, this.UpdateHeroCount);
            localProfile.AddCallback(CallbackEventType.HeroCardsChanged, this.UpdateHeroCount);

        }

        public void UnregisterEvents() {

            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();
            localProfile.RemoveCallback(CallbackEventType.HeroBought, this.UpdateHeroCount);
            localProfile.RemoveCallback(CallbackEventType.HeroLevelChanged, this.UpdateHeroCount);
            localProfile.RemoveCallback(CallbackEventType.HeroCardsChanged, this.UpdateHeroCount);

        }

        public override void OnWindowLayoutComplete() {
            base.OnWindowLayoutComplete();
            // Applies the starting tab with no animation, moving both carousel and tab bar, then
            // reports the current offline state once.
            this.MoveTo(this.tabIndex, true);
            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());

        }

        /// <summary>
        /// Runs the guided click sequence for test variant A only. It checks completion of the
        /// first three start maps and of the first campaign map, then picks at most one chain of
        /// WaitForClickOnElement steps. Several chains call this method again when a chest screen
        /// hides or the user returns to the battle tab, so the next step is chosen from the new
        /// progress. If no player progress is found (for example the first start map is not
        /// complete), nothing waits and the carousel is unlocked.
        /// </summary>
        private void PrepareATest() {
            
            // In the mask expression the shift is by testVariant minus one, because subtraction
            // binds tighter than the shift operator.
            Debug.Log("PrepareATest: " + SocialUtils.GetActive().GetLocalProfile().testVariant + " :: " + (1 << (int)SocialUtils.GetActive().GetLocalProfile().testVariant - 1) + " :: " + (TestVariantMask) (1 << (int)SocialUtils.GetActive().GetLocalProfile().testVariant - 1));
            if (SocialUtils.GetActive().GetLocalProfile().testVariant == TestVariant.A) {
                
                int[] firstMaps = FirstStartManager.GetFirstMaps();
                var campaignMapInfo = CampaignManager.GetCampaignMapInfoById(FirstStartManager.GetGroupId());
                int q = firstMaps[0];
                var mapBase1 = MapsManager.instance.GetMap(q);
                bool mission1Completed = CampaignManager.IsCompleted(campaignMapInfo, mapBase1);
                q = firstMaps[1];
                var mapBase2 = MapsManager.instance.GetMap(q);
                bool mission2Completed = CampaignManager.IsCompleted(campaignMapInfo, mapBase2);
                q = firstMaps[2];
                var mapBase3 = MapsManager.instance.GetMap(q);
                bool mission3Completed = CampaignManager.IsCompleted(campaignMapInfo, mapBase3);
                q = FirstStartManager.GetFirstCampaignMapId();
                var mapBase4 = MapsManager.instance.GetMap(q);
                bool mission4Completed = CampaignManager.IsCompleted(campaignMapInfo, mapBase4);
                var mp = this.carouselComponent.FindItem<MpRatingComponent>();
                var heroes = this.carouselComponent.FindItem<HeroesComponent>();
                var campaign = this.carouselComponent.FindItem<CampaignComponent>();
                
                // Names the screens that take part in the guided sequence;
                // ResetWindowsWaitingForClicks clears this once a chain finishes or nothing waits.
                WindowSystemInput.RegisterWindowsWaitingForClicks(
                    typeof(StartChestScreen),
                    typeof(OpenChestScreen),
                    typeof(MainMenuScreen),
                    typeof(CraftScreen),
                    typeof(CampaignScreen),
                    typeof(CampaignMapInfoScreen)
                );

                // Tuning value read from game data: how many defeats the player must reach before
                // the campaign tutorial is offered.
                float val = GameDataSystem.Get("Tutorial|GoToCampaign|DefeatsCount");
                Debug.Log($"PrepareATest: {mission1Completed} :: {mission2Completed} :: {mission3Completed} :: {mission4Completed} [{SocialUtils.GetActive().GetLocalProfile().stat.defeatCount} >= {val}]");
                
                if (mission1Completed && mission2Completed) {
                    
                    // Campaign tutorial: first three start maps done, first campaign map not done,
                    // enough defeats, and not yet played in this process. The static flag is set
                    // before the chain starts, so a later show never restarts it, even if the
                    // chain is left unfinished.
                    if (mission3Completed && !mission4Completed && SocialUtils.GetActive().GetLocalProfile().stat.defeatCount >= val && !firstCampaignMissionTutorialPlayed) {

                        firstCampaignMissionTutorialPlayed = true;
                        var tab = this.tabsComponent.items[this.campaignTabIndex].GetButton();
                        WindowSystemInput.WaitForClickOnElement(tab, () => {

                            // The first campaign item on the carousel opens the campaign screen,
                            // which is not open yet, so the next step hooks the window-opened
                            // event.
                            var button = campaign.items[0].item;
                            WindowSystemInput.WaitForClickOnElement(button, () => {
                                
                                // Declared before assignment so the lambda can unsubscribe itself;
                                // it removes itself only after a CampaignScreen opens, and other
                                // windows opening leave it subscribed.
                                System.Action<WindowBase> onOpened = null;
                                onOpened = (WindowBase w) => {

                                    if (w is CampaignScreen) {

                                        var campaignScreen = w as CampaignScreen;
                                        // Map scrolling is turned off so the highlighted map point
                                        // stays where the player must tap.
                                        campaignScreen.map.scrollRect.enabled = false;
                                        var item = campaignScreen.map.points.FirstOrDefault(x => x.map.mapId == FirstStartManager.GetFirstCampaignMapId());
                                        WindowSystemInput.WaitForClickOnElement(item.button, () => {

                                            var wInfo = WindowSystem.FindOpened<CampaignMapInfoScreen>();
                                            var buttons = wInfo.complexityComponent.items.Select(x => (IInteractableComponent)x.GetButton()).ToList();
                                            // The complexity buttons are passed as a second list
                                            // so they stay usable while the go button is the
                                            // awaited click.
                                            WindowSystemInput.WaitForClickOnElement(wInfo.goButton, buttons, () => {

                                                WindowSystemInput.ResetWindowsWaitingForClicks();
                                                Debug.Log("ATest completed");

                                            });

                                        });
                                        
                                        WindowSystem.onWindowOpened -= onOpened;

                                    }

                                };

                                WindowSystem.onWindowOpened += onOpened;
                                
                            });
                            
                        });
                        
                    }
                    
                }

                // Second start map not yet done: either guide the player to start the chest in
                // profile slot 1, or straight to battle.
                if (mission1Completed && !mission2Completed) {

                    // Profile chest slot numbers start at 1 while the rating page's slot
                    // components start at 0, so slot 1 pairs with slots[0].
                    var chest0 = SocialUtils.GetActive().GetLocalProfile().chests.GetSlotChest(1);
                    if (chest0 != null && chest0.started == false && chest0.ready == false) {

                        var slotChestComponent = mp.chests.slots[0];
                        WindowSystemInput.WaitForClickOnElement(slotChestComponent, () => {

                            var wStartChest = WindowSystem.FindOpened<StartChestScreen>();
                            // When the start-chest screen finishes hiding, the sequence is chosen
                            // again from the updated chest state.
                            wStartChest.events.RegisterOnce(WindowEventType.OnHideEnd, (UnityAction) PrepareATest);
                            WindowSystemInput.WaitForClickOnElement(wStartChest.openButton, () => { });

                        });

                    } else {

                        WindowSystemInput.WaitForClickOnElement(mp.goBattleButton, () => {
                        
                            WindowSystemInput.ResetWindowsWaitingForClicks();
                            Debug.Log("ATest completed");
                        
                        });
                        
                    }

                }

                // Third start map not yet done: open a ready chest first, else start the chest in
                // profile slot 2 with gems, else steer the player to upgrade a hero before battle.
                if (mission1Completed && mission2Completed && !mission3Completed) {
                    
                    var chest0 = SocialUtils.GetActive().GetLocalProfile().chests.GetSlotChest(1);
                    var chest1 = SocialUtils.GetActive().GetLocalProfile().chests.GetSlotChest(2);

                    if (chest0 != null && chest0.ready) {
                        var slotChestComponent = mp.chests.slots[0];
                        WindowSystemInput.WaitForClickOnElement(slotChestComponent, () => {

                            var wOpenChest = WindowSystem.FindOpened<OpenChestScreen>();
                            wOpenChest.events.RegisterOnce(WindowEventType.OnHideEnd, (UnityAction) PrepareATest);

                        });
                    } else if (chest1 != null) {

                        var slotChestComponent = mp.chests.slots[1];
                        WindowSystemInput.WaitForClickOnElement(slotChestComponent, () => {

                            var wStartChest = WindowSystem.FindOpened<StartChestScreen>();
                            // Two hooks in a row: after the start-chest screen hides, the
                            // open-chest screen is found and its hide re-runs the sequence.
                            wStartChest.events.RegisterOnce(WindowEventType.OnHideEnd, (UnityAction)(() => {

                                var wOpenChest = WindowSystem.FindOpened<OpenChestScreen>();
                                wOpenChest.events.RegisterOnce(WindowEventType.OnHideEnd, (UnityAction) PrepareATest);

                            }));

                            WindowSystemInput.WaitForClickOnElement(wStartChest.openButtonByGems, () => { });

                        });

                    } else {

                        // A player still on hero 1 at level 1 goes straight to battle; any other
                        // hero or level is sent through the craft flow first.
                        if (SocialUtils.GetActive().GetLocalProfile().heroClientId == 1 && SocialUtils.GetActive().GetLocalProfile().GetHeroItem().level == 1) {
                            
                            WindowSystemInput.WaitForClickOnElement(mp.goBattleButton, () => {
                                
                                WindowSystemInput.ResetWindowsWaitingForClicks();
                                Debug.Log("ATest completed");
                                
                            });
                            
                        } else {
                            
                            var tab = this.tabsComponent.items[this.heroesIndex].GetButton();
                            WindowSystemInput.WaitForClickOnElement(tab, delegate() {

                                var item = heroes.list.GetItem<HeroItemComponent>(0);
                                WindowSystemInput.WaitForClickOnElement(item, delegate() {

                                    var screen = WindowSystem.FindOpened<CraftScreen>();
                                    // The craft tab buttons are passed as extra elements, so
                                    // switching craft tabs stays possible while the craft button
                                    // is awaited.
                                    WindowSystemInput.WaitForClickOnElement(screen.craftButton, screen.craftComponent.tabs.items.Select(x => (IInteractableComponent)x.button).ToList(), delegate() {

                                        WindowSystemInput.WaitForClickOnElement(screen.backButton, () => {

                                            // Reassigns the captured tab variable to the battle
                                            // tab; the sequence is chosen again once the player
                                            // taps it.
                                            tab = this.tabsComponent.items[this.mpTabIndex].GetButton();
                                            WindowSystemInput.WaitForClickOnElement(tab, () => {

                                                this.PrepareATest();

                                            });

                                        });

                                    });

                                });

                            });
                            
                        }
                        
                    }
                    
                }

                // While any click is awaited, the carousel can neither be dragged nor scrolled, so
                // the page cannot change away from the guided element.
                if (WindowSystemInput.HasWaitForClickOnElement()) {
                    
                    this.carouselComponent.draggable = false;
                    this.carouselComponent.scrollable = false;
                    
                } else {
                    
                    this.carouselComponent.draggable = true;
                    this.carouselComponent.scrollable = true;
                    WindowSystemInput.ResetWindowsWaitingForClicks();
                    
                }

            }
            
        }

        /// <summary>
        /// Matches the profile callback signature so it can be registered directly; the heroes tab
        /// badge shows how many heroes can be upgraded.
        /// </summary>
        public void UpdateHeroCount(IProfile profile) {

            int heroesUpgradeAvailableCount = profile.GetHeroesUpgradeAvailableCount();
            
            this.tabsComponent.SetCount(this.heroesIndex, heroesUpgradeAvailableCount);

        }

        /// <summary>
        /// A tab click moves the carousel and a slide moves the tab bar, so whichever control the
        /// user used, the other follows; both record the tab.
        /// </summary>
        private void DoChangeTabByTab(int tabIndex) {

            this.SaveTab(tabIndex);
            this.carouselComponent.MoveTo(tabIndex);

        }

        private void DoChangeTabBySlide(int tabIndex) {

            this.SaveTab(tabIndex);
            this.tabsComponent.MoveTo(tabIndex);

        }

        /// <summary>
        /// Moves both controls to a tab and, if onSelected is given, calls it once with the
        /// carousel component when the carousel reports that index selected.
        /// </summary>
        public void MoveTo(int tabIndex, bool immediately, System.Action<WindowComponent> onSelected = null) {

            // Clearing the event drops any callback left by an earlier MoveTo whose target was
            // never reached, so only this move's callback can fire.
            this.carouselComponent.onItemSelected = null;
            System.Action<int, WindowComponent> onSelectedInternal = null;
            // Declared before assignment so the lambda can remove itself; selections of other
            // indexes pass through without firing the callback.
            onSelectedInternal = (int index, WindowComponent comp) => {

                if (index == tabIndex) {

                    this.carouselComponent.onItemSelected -= onSelectedInternal;

                    if (onSelected != null) onSelected(comp);

                }

            };

            // Subscribed before the carousel moves, so a selection reported during MoveTo (as with
            // immediately set) is still caught.
            this.carouselComponent.onItemSelected += onSelectedInternal;
            this.SaveTab(tabIndex);
            this.carouselComponent.MoveTo(tabIndex, immediately);
            this.tabsComponent.MoveTo(tabIndex, immediately);

        }

        public void MoveToDefault() {

            // Uses the inspector default (2) rather than the saved static tab, and moves without
            // animation.
            this.MoveTo(this.defaultTabIndex, true);

        }

        public void MoveToShop(System.Action<WindowComponent> onSelected = null) {

            // Animated move to the shop tab (5 by default); onSelected lets callers act on the
            // shop page once it is selected.
            this.MoveTo(this.shopIndex, false, onSelected);

        }

        private void SaveTab(int tabIndex) {

            this.tabIndex = tabIndex;
            // Storing into the static field lets the next open without parameters return to this
            // tab.
            MainMenuScreen.currentTabIndex = tabIndex;

        }

        public void ShowNewNews() {

            // seenIndex of the first news item, compared with the last value shown by this
            // instance, so showing the menu again does not reopen the same news.
            var firstScreenNewsNotSeenShowedIndex = NewsManager.GetFirst().seenIndex;
            if (NewsManager.HasNew() && firstScreenNewsNotSeenShowedIndex != this.newShownIndex) {

                this.newShownIndex = firstScreenNewsNotSeenShowedIndex;
                var screen = WindowSystem.Show<NewNewsScreen>();
                Debug.Log("SHOW NEW: " + screen);
                
            }
            
        }

        /// <summary>
        /// Per instance, so a new screen instance can show the same news again; its starting value
        /// is 0.
        /// </summary>
        private int newShownIndex;
        
        public void ShowDrops() {
            
            var profile = SocialUtils.GetActive().GetLocalProfile();
            var drops = profile.chests.GetDrops();
            // Null and empty drop arrays are handled alike: nothing is shown.
            if (drops != null && drops.Length > 0) {
                
                Debug.Log($"Drops: {drops.Length}");
                (profile as Progile).chests.ClearDrops();
                WindowSystem.Show<FirstScreenScreen>(x => x.OnParametersPass(drops));
                
            } else {
                
                Debug.Log("No Drops");
                
            }
            
        }

        /// <summary>
        /// Static, so the campaign tutorial runs at most once while the app process lives, across
        /// all instances of this screen.
        /// </summary>
        private static bool firstCampaignMissionTutorialPlayed;
    }

}
