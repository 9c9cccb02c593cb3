/*
 * Shows the tvOS campaign group grid and sends a chosen group either to its campaign map or to a
 * campaign shop. On show, a group id stored in PlayerPrefs under "CampaignTabScreen.Group" is
 * reopened directly; without one, the grid is filled from gridInfo. Every selection, whether from
 * the grid or from the stored id, goes through OnSelectGroup. After showing, the console keys are
 * rebuilt with back, action and a vertical selector that starts at the grid's first item.
 */
using System;
using BRINOLIO.UI.TvOS;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.UI.TvOS.Main;
using BRINOLIO.TvOS.Common;
using BRINOLIO.UI.Mobile.ShopCampaign;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.CloudCore.Cloud;
using UnityEngine.UI.Windows.Plugins.CloudCore.Utilities;
using UnityEngine.UI.Windows.Plugins.FirebaseCore;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.TvOS.Single.CampaignGrid {
    using ConsoleKeys = UnityEngine.UI.Windows.Modules.ConsoleKeys;
    using IWindowNavigation = UnityEngine.UI.Windows.IWindowNavigation;
    using PlayerPrefs = UnityEngine.PlayerPrefs;
    using WindowBase = UnityEngine.UI.Windows.WindowBase;
    using WindowSystem = UnityEngine.UI.Windows.WindowSystem;
    using WindowSystemFlow = UnityEngine.UI.Windows.WindowSystemFlow;

    public class CampaignGridScreen : BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreenBase, UnityEngine.UI.Windows.Modules.IConsoleSelector {

        /// <summary>
        /// Fetched in OnInit and used without null checks by GetNavigationDefault and ShowGrid.
        /// </summary>
        private GridComponent grid;

        /// <summary>
        /// Grid content, handed to the grid again on every ShowGrid call.
        /// </summary>
        public BRINOLIO.TvOS.Common.GridListInfo gridInfo;
        
        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent(out this.grid, LayoutTag.None);

            // The back button leaves through FlowHideMain, which opens MainScreen and hides this
            // screen without waiting.
            this.events.backButtonBehaviour.SetCallback(this.OnBackButton);

        }

        /// <summary>
        /// Console selector entry point: the grid item at index 0, so focus starts on the first
        /// item.
        /// </summary>
        public IWindowNavigation GetNavigationDefault() {

            return this.grid.GetItem<IWindowNavigation>(0);

        }

        private void OnBackButton() {

            this.FlowHideMain();

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();
            
            WindowSystem.SetDefaultsForRuntime(this);
            
            // The default of -1 means no group was stored and the grid is shown; a stored id of 3
            // reopens group 3 without showing the grid first.
            var position = PlayerPrefs.GetInt("CampaignTabScreen.Group", -1);
            if (position >= 0) {
                
                this.OnSelectGroup(CampaignManager.GetCampaignMapInfoById(position));
                
            } else {
                
                this.ShowGrid();
                
            }

        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();
            
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {

                consoleKeys.Clear(true);
                consoleKeys.AddBackButton(null);
                consoleKeys.AddAction(null);
                
                // The selector is built when this callback runs, so GetNavigationDefault reads
                // whatever item the grid holds at that moment.
                consoleKeys.RegisterInput(delegate() {
                    
                    consoleKeys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
                    
                });

                consoleKeys.RegisterNoInput(delegate () {
                });
                
                consoleKeys.ChangeInput();

            }

        }
        
        private void ShowGrid() {

            // Each grid click looks its groupId up again and takes the same OnSelectGroup path as
            // a stored id.
            this.grid.SetInfo(this.gridInfo, delegate(GridItemInfo info) {
                    
                this.OnSelectGroup(CampaignManager.GetCampaignMapInfoById(info.groupId));
                
            });

        }

        private void OnSelectGroup(CampaignMapInfo campaignMapInfo) {
            
            // An id the lookup no longer finds, for example a stale stored group, falls back to
            // showing the grid.
            if (campaignMapInfo == null) {

                this.ShowGrid();
                return;

            }

            // The id is stored before the opened check, so a later show reselects this group
            // whether it led to the map or to the shop.
            PlayerPrefs.SetInt("CampaignTabScreen.Group", campaignMapInfo.groupId);

            // For opened campaigns this screen hides, waits for the hide to finish, then opens
            // CampaignMapScreen with this info passed in.
            if (CampaignManager.IsOpened(campaignMapInfo) ==  true) {

                this.FlowWaitHideCampaignMap(campaignMapInfo);

            } else {

                if (campaignMapInfo != null) {

                    WindowSystem.Show<ShopCampaignScreen>((ShopCampaignScreen x) => x.OnParametersPass((bool result) => {
                        
                        // Only a true shop result refreshes the grid; a false result leaves the
                        // grid as it was.
                        if (result == true) {
                            
                            this.ShowGrid();

                        }
                        
                    }));

                }
                
            }
            
        }

    }

}
