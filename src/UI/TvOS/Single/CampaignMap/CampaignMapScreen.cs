/*
 * Shows one campaign group's map on a console-style screen. It loads the map view into a layout
 * behind a loader, then sets up console key navigation. The group comes from OnParametersPass or,
 * on an empty pass, from an index stored in PlayerPrefs, and OnShowBegin writes the current group
 * back to that key. Clicking an opened point opens the map info screen to start a battle. Clicking
 * a closed point opens the campaign shop and, if the purchase does not succeed, offers a
 * multiplayer battle instead.
 */
using BRINOLIO.UI.Mobile.ShopCampaign;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using BRINOLIO.UI.Mobile.RequestPopup;

namespace BRINOLIO.UI.TvOS.Single.CampaignMap
{
    public class CampaignMapScreen : CampaignMapScreenBase, IConsoleSelector
    {
        private WindowLayoutElement loaderContainer;
        private WindowLayoutElement mapLayout;
        /// <summary>
        /// Stays null until the first OnShowBegin loads the view, and later shows reuse the loaded
        /// component.
        /// </summary>
        private MapComponent map;
        private CampaignMapInfo campaignMapInfo;

        public void OnParametersPass(CampaignMapInfo campaignMapInfo)
        {
            this.campaignMapInfo = campaignMapInfo;
        }
        
        public override void OnEmptyPass()
        {
            base.OnEmptyPass();
            // Falls back to group 1 when no index has been stored yet.
            var idx = PlayerPrefs.GetInt("CampaignTabScreen.Group.Index", 1);
            this.campaignMapInfo = CampaignManager.GetCampaignMapInfoById(idx);
        }

        public override void OnInit()
        {
            base.OnInit();
            // Both containers are used in OnShowBegin and OnDeinit, so OnInit has to run before
            // either of them.
            this.mapLayout = this.GetLayoutContainer(LayoutTag.Tag3);
            this.loaderContainer = this.GetLayoutContainer(LayoutTag.Tag5);
            this.events.backButtonBehaviour.SetCallback(this.OnBackButton);
        }
        
        public override void OnDeinit(Action callback)
        {
            // The references are cleared and base.OnDeinit runs only inside the unload callback,
            // so the caller's callback fires after the map layout is fully unloaded.
            this.mapLayout.Unload(() =>
            {
                this.mapLayout = null;
                this.loaderContainer = null;
                this.events.backButtonBehaviour.Clear();
                this.campaignMapInfo = null;
                this.map = null;
                base.OnDeinit(callback);
            });
        }

        public IWindowNavigation GetNavigationDefault()
        {
            // Any exception from looking up the first active point makes this fall back to the
            // button of the first point on the map.
            try
            {
                return this.map.GetFirstActivePoint().button;
            }
            catch (Exception)
            {
                return this.map.GetFirstPoint().button;
            }
        }
        
        private void OnBackButton()
        {
            // Writes -1 to the group key, which is a different key from the index that OnEmptyPass
            // reads.
            PlayerPrefs.SetInt("CampaignTabScreen.Group", -1);
            this.FlowHideCampaignGrid();
            
        }
        
        public override void OnShowBegin(AppearanceParameters parameters)
        {
            base.OnShowBegin(parameters);
            // Saving the group id here lets a later empty pass reopen the same group, and
            // campaignMapInfo must already be set at this point.
            PlayerPrefs.SetInt("CampaignTabScreen.Group.Index", this.campaignMapInfo.groupId);

            WindowSystem.SetDefaultsForRuntime(this);
            // parameters.Call() runs only after the map layout has finished showing and the loader
            // has been hidden.
            this.AddShowWaitCounter();
            this.loaderContainer.Show();
            Action onLoaded = () =>
            {
                // Passes a handler that does nothing as the first callback, OnMapClick as the
                // click handler, and true as the last argument.
                this.map.Init(this.campaignMapInfo, item =>
                                                  {
                                                      return;
                                                  }, 
                           this.OnMapClick,
                           true);
                this.mapLayout.Show(() =>
                {
                    this.loaderContainer.Hide();
                    parameters.Call();

                    var consoleKeys = this.GetModule<ConsoleKeys>();
                    if (consoleKeys != null)
                    {
                        consoleKeys.Clear();
                        consoleKeys.AddBackButton();
                        consoleKeys.AddAction();

                        // When input arrives, the default navigation target is registered as a
                        // vertical selector, so focus starts on the first active point.
                        consoleKeys.RegisterInput(() =>
                        {
                            consoleKeys.AddSelector(GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
                        });

                        consoleKeys.RegisterNoInput(() =>
                        {
                            return;
                        });

                        consoleKeys.ChangeInput();
                    }
                });
            };
            // The first show loads the view asynchronously and stores the component. Later shows
            // skip the load and invoke onLoaded directly.
            if (this.map == null)
            {
                this.mapLayout.Load<MapComponent>(this.campaignMapInfo.GetView(), (component) =>
                {
                    this.map = component;
                    onLoaded.Invoke();
                });
            }
            else
            {
                onLoaded.Invoke();
            }
        }
        
        private void OnMapClick(CampaignMapInfo campaignMapInfo, PointComponent pointComponent)
        {
            // The point's map must be opened in this campaign before its info screen can be shown.
            if (CampaignManager.IsOpened(campaignMapInfo, pointComponent.map) == true)
            {
                Debug.Log("OnMapClick: " + pointComponent.map);
                
                WindowSystem.Show<CampaignMapInfoScreen>(x =>
                {
                    x.OnParametersPass(pointComponent.map, (complexity, heroId, heroLevel) =>
                    {
                        Debug.Log($"DoBattle: {complexity}, {heroId}, {heroLevel} >> " + pointComponent.map);
                        
                        // Sends both the complexity chosen on the info screen and the point's
                        // maxComplexity to the campaign manager.
                        CampaignManager.StartMap(campaignMapInfo,
                            pointComponent.map,
                            complexity,
                            pointComponent.maxComplexity,
                            heroId,
                            heroLevel,
                            null,
                            true);
                    });
                });
            }
            else if (campaignMapInfo != null)
            {
                // Reached when the point is closed and a campaign is set, so the player is offered
                // the campaign shop.
                WindowSystem.Show<ShopCampaignScreen>(window =>
                {
                    window.OnParametersPass(result =>
                    {
                        // On success the click is retried, which checks IsOpened again, and the
                        // shop opens again if the map is still closed.
                        if (result == true)
                        {
                            this.OnMapClick(campaignMapInfo, pointComponent);
                            return;
                        }

                        WindowSystem.Show<RequestPopupScreen>(w =>
                        {
                            w.SetParameters(
                                new LocalizationKey() {key = "CampaignToMultiplayer|Header"},
                                new LocalizationKey() {key = "CampaignToMultiplayer|Text"},
                                new LocalizationKey() {key = "InfoScreen|OK"},
                                (res) =>
                                {
                                    // Button1 hides this screen, returns the main menu to its
                                    // default state and starts a battle through the MpRating
                                    // carousel item.
                                    if (res == RequestPopupScreen.Buttons.Button1)
                                    {
                                        this.Hide();
                                        var mainMenuScreen = WindowSystem.FindOpened<MainMenuScreen>();
                                        mainMenuScreen.MoveToDefault();
                                        mainMenuScreen.carouselComponent.FindItem<MpRatingComponent>().DoBattle();
                                    }
                                });
                        });

                    });
                });
            }
        }
        
    }
}
