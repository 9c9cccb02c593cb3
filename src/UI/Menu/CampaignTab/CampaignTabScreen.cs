/*
 * Drives the campaign tab, which switches between a grid of campaign groups and a loaded map for
 * one group. On late show it reopens the group saved under "CampaignTabScreen.Group", or shows the
 * grid when the saved value is -1. Picking an enabled group hides the grid and loads that group's
 * map view, with a progress bar counting the work, then moves console keys and the top menu back
 * button into map mode. The back button unloads the map and returns to the grid. Clicking a map
 * point opens the map info screen and starts the map, or, when the point is locked, leads to
 * multiplayer, an info popup or the shop.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using BRINOLIO.Menu.CampaignTab.Components.Groups;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Menu.MultiplayerRatingTab;
using BRINOLIO.UI.Menu.TopMenu;
using BRINOLIO.UI.Other.InfoPopup;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.CampaignTab
{
    using CampaignMapInfo = BRINOLIO.Database.CampaignMapInfo;

    public class CampaignTabScreen : CampaignTabScreenBase
    {
        /// <summary>
        /// Passed to ConsoleKeys.SetDepth when showing ends.
        /// </summary>
        public int consoleKeysOrderDelta;
        [SerializeField]
        private WindowLayoutElement gridContainer;
        [SerializeField]
        private WindowLayoutElement mapContainer;
        [SerializeField]
        private WindowLayoutElement loaderContainer;
        [SerializeField]
        private ProgressComponent progress;
        [SerializeField]
        private MapComponent map;
        [SerializeField]
        private GridComponent grid;
        /// <summary>
        /// Map to center the view on. OnEmptyPass sets it to null, and map.Init then receives true
        /// as its last argument.
        /// </summary>
        private MapBaseInfo centerMapTo;

        public CampaignTabScreen()
        {
        }

        public void OnParametersPass(MapBaseInfo centerMapTo)
        {
            this.centerMapTo = centerMapTo;
        }

        public override void OnEmptyPass()
        {
            base.OnEmptyPass();
            this.centerMapTo = null;
        }

        public override void OnInit()
        {
            base.OnInit();
            this.gridContainer = base.GetLayoutContainer(LayoutTag.Tag2);
            this.mapContainer = base.GetLayoutContainer(LayoutTag.Tag3);
            this.loaderContainer = base.GetLayoutContainer(LayoutTag.Tag5);
            base.GetLayoutComponent<ProgressComponent>(out this.progress, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<GridComponent>(out this.grid, LayoutTag.Tag0, true, -1);
            // Clicks on grid groups are routed to OnSelectGroup.
            this.grid.Init(new Action<CampaignMapInfo>(this.OnSelectGroup));
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            // The loader stays visible until either the grid or the map is ready, and only then is
            // hidden.
            this.loaderContainer.Show();
        }

        public override void OnShowEnd()
        {
            base.OnShowEnd();
            ConsoleKeys module = base.GetModule<ConsoleKeys>();
            if (module != null)
            {
                module.SetDepth(this.consoleKeysOrderDelta);
            }
        }

        public override void OnShowEndLate()
        {
            base.OnShowEndLate();
            this.OnShowGrid();
            // -1 means no group is saved. Back navigation and a locked group also write -1.
            int @int = PlayerPrefs.GetInt("CampaignTabScreen.Group", -1);
            if (@int < 0)
            {
                this.gridContainer.Show();
                this.loaderContainer.Hide();
                return;
            }
            // OnSelectGroup itself handles a saved group that is no longer enabled, by falling
            // back to the grid.
            this.OnSelectGroup(CampaignManager.GetCampaignMapInfoById(@int));
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();
            TopMenuScreen topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
            // Removes any map-mode back action so the top menu no longer calls into this screen
            // after it hides.
            topMenuScreen.SetBackButtonAction(null);
        }

        /// <summary>
        /// Grid mode uses default console keys with Y hidden and a horizontal selector on the first
        /// grid item, and the top menu gets no back action.
        /// </summary>
        public void OnShowGrid()
        {
            ConsoleKeys module = base.GetModule<ConsoleKeys>();
            if (module != null)
            {
                module.Clear(true);
                module.AddDefaults();
                module.Hide(Manager.InputKey.Y);
                module.AddSelector(this.grid.GetFirst(), ConsoleKeys.Axis.Horizontal);
            }
            TopMenuScreen topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
            topMenuScreen.SetBackButtonAction(null);
        }

        /// <summary>
        /// Map mode adds a console back button and a vertical selector on the first map point. The
        /// top menu back action clears itself before calling OnBackButton, so it runs only once.
        /// </summary>
        public void OnShowMap()
        {
            ConsoleKeys module = base.GetModule<ConsoleKeys>();
            if (module != null)
            {
                module.Clear(true);
                module.AddDefaults();
                module.AddBackButton(new Action(this.OnBackButton));
                module.Hide(Manager.InputKey.Y);
                module.AddSelector(this.map.GetFirstPoint().button, ConsoleKeys.Axis.Vertical);
            }
            TopMenuScreen topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.SetBackButtonAction(delegate
            {
                topMenu.SetBackButtonAction(null);
                this.OnBackButton();
            });
            this.map.CenterTo(this.centerMapTo, true);
        }

        /// <summary>
        /// Sets progress to cells + 1, plus sub-components + 1 when the map must load first. For
        /// example, 40 cells and 5 sub-components on the first open give 47 steps, one per cell in
        /// Init, one per loaded element, one on load and one when the map container shows.
        /// </summary>
        private void OnSelectGroup(CampaignMapInfo campaignMapInfo)
        {
            if (this.grid.IsEnabled(campaignMapInfo))
            {
                this.gridContainer.Hide();
                this.progress.ResetProgressValues();
                this.progress.Show();
                MapComponent view = campaignMapInfo.GetView();
                this.progress.AddMaxProgress(view.cells.Length);
                this.progress.AddMaxProgress(1);
                // The map view is loaded into the container only while this.map is null; otherwise
                // the existing component is reused.
                if (this.map == null)
                {
                    this.progress.AddMaxProgress(view.GetSubComponents().Count);
                    this.progress.AddMaxProgress(1);
                }
                this.loaderContainer.Show(delegate
                {
                    Action onLoaded = delegate()
                    {
                        // If loading gave no component, nothing further runs and the loader stays
                        // visible.
                        if (this.map == null)
                        {
                            return;
                        }
                        this.map.Init(campaignMapInfo, delegate (CellComponent item)
                        {
                            this.progress.AddProgress();
                        }, new Action<CampaignMapInfo, PointComponent>(this.OnMapClick), this.centerMapTo == null);
                        // The group is saved so the next show reopens this map.
                        PlayerPrefs.SetInt("CampaignTabScreen.Group", campaignMapInfo.groupId);
                        this.map.Show(delegate
                        {
                            // Console keys and the back action switch to map mode before the map
                            // container appears. The loader hides only after the container's show
                            // completes.
                            this.OnShowMap();
                            this.mapContainer.Show(delegate
                            {
                                this.progress.AddProgress();
                                this.loaderContainer.Hide(null);
                            }, true);
                        }, true);
                    };
                    if (this.map == null)
                    {
                        // The first callback stores the loaded MapComponent before continuing, and
                        // the second counts one step per loaded sub-element.
                        this.mapContainer.Load<MapComponent>(view, delegate(MapComponent component)
                        {
                            this.progress.AddProgress();
                            this.map = component;
                            onLoaded();
                        }, delegate (WindowObjectElement c)
                        {
                            this.progress.AddProgress();
                        }, true);
                        return;
                    }
                    onLoaded();
                }, true);
                return;
            }
            // A non-null group that is not enabled opens the shop with static items and refreshes
            // the grid after a successful result. It also clears the saved group so the next show
            // starts at the grid.
            if (campaignMapInfo != null)
            {
                this.FlowFunctionShopFunction(new ShopLayout
                {
                    showStatic = true
                }, delegate(bool result)
                {
                    if (result)
                    {
                        this.grid.Refresh();
                    }
                });
                PlayerPrefs.SetInt("CampaignTabScreen.Group", -1);
            }
            this.gridContainer.Show();
            this.loaderContainer.Hide();
        }

        /// <summary>
        /// Reverses OnSelectGroup: it unloads and hides the map, shows the grid, forgets the saved
        /// group and restores grid-mode console keys.
        /// </summary>
        private void OnBackButton()
        {
            this.mapContainer.Unload(null);
            this.mapContainer.Hide();
            this.gridContainer.Show();
            PlayerPrefs.SetInt("CampaignTabScreen.Group", -1);
            this.OnShowGrid();
        }

        /// <summary>
        /// Checks run in this order: opened, then opened by multiplayer rating, then locked by
        /// another map, then shop. Only the first check that matches acts.
        /// </summary>
        private void OnMapClick(CampaignMapInfo campaignMapInfo, PointComponent pointComponent)
        {
            if (CampaignManager.IsOpened(campaignMapInfo, pointComponent.map))
            {
                // The map info screen calls this back from GoFight with the chosen complexity,
                // hero id and level.
                this.FlowAsyncCampaignMapInfo(pointComponent.map, delegate(AIComplexity complexity, int heroId, int heroLevel)
                {
                    CampaignManager.StartMap(campaignMapInfo, pointComponent.map, complexity, pointComponent.maxComplexity, heroId, heroLevel, null, true);
                });
                return;
            }
            int rating;
            // When the point is not opened by multiplayer, rating holds the value shown in the
            // popup.
            if (!CampaignManager.IsOpenedByMultiplayer(campaignMapInfo, pointComponent.map, out rating))
            {
                TopMenuScreen topMenu = WindowSystem.FindOpened<TopMenuScreen>();
                topMenu.OpenMultiplayer(delegate
                {
                    InfoPopupScreen popup = topMenu.FlowInfoPopup(DatabaseManager.GetSource<InfoPopupSourceInfo>((DatabaseMap x) => x.popupInfoCampaignLockByRating), new object[]
                    {
                        rating
                    });
                    // Declared as null first so the delegate can refer to itself and unregister
                    // after the popup's first hide, starting a fight on the rating tab if that tab
                    // is open.
                    UnityAction action = null;
                    action = delegate
                    {
                        MultiplayerRatingTabScreen multiplayerRatingTabScreen = WindowSystem.FindOpened<MultiplayerRatingTabScreen>();
                        if (multiplayerRatingTabScreen != null)
                        {
                            multiplayerRatingTabScreen.GoFight();
                        }
                        popup.events.onEveryInstance.Unregister(WindowEventType.OnHideEnd, action);
                    };
                    popup.events.onEveryInstance.Register(WindowEventType.OnHideEnd, action);
                });
                return;
            }
            if (CampaignManager.IsLockedByOtherMap(campaignMapInfo, pointComponent.map))
            {
                TopMenuScreen topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
                topMenuScreen.FlowInfoPopup(DatabaseManager.GetSource<InfoPopupSourceInfo>((DatabaseMap x) => x.popupInfoMission17001Click), new object[0]);
                return;
            }
            if (campaignMapInfo != null)
            {
                CampaignTabScreen @object = this;
                ShopLayout shopLayout = default(ShopLayout);
                shopLayout.showStatic = true;
                // The shop shows static and dynamic items, with one subscription product id
                // excluded from the dynamic list.
                shopLayout.showDynamic = true;
                List<string> ignoreDynamic = new List<string>();
                ignoreDynamic.Add("com.zw.brinolio.subscription");
                shopLayout.ignoreDynamic = ignoreDynamic;
                @object.FlowFunctionShopFunction(shopLayout, delegate(bool result)
                {
                    if (result)
                    {
                        // A successful purchase re-runs OnMapClick, so the lock checks are
                        // evaluated again.
                        this.OnMapClick(campaignMapInfo, pointComponent);
                    }
                }, delegate
                {
                    // The second callback opens the campaign-to-multiplayer flow, but not in
                    // offline mode.
                    if (!SocialUtils.IsOfflineMode())
                    {
                        this.FlowCampaignToMultiplayer();
                    }
                });
            }
        }
    }
}
