/*
 * Carousel page showing one item per campaign map group plus the total star progress. It refreshes
 * from the local profile on init, on show and whenever binary data changes; it subscribes on show
 * and unsubscribes on hide. Tapping an item switches the window to perspective, shows a background
 * behind that item and plays its open animation. A locked group ends in the campaign shop screen;
 * an opened group creates the campaign flow and reveals it when the animation completes.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components.Campaign {
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Menu;
    using BRINOLIO.UI.Menu.Components;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.User;
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;

    public class CampaignComponent : CarouselItemComponentBase {

        [Serializable]
        public class Item {

            public int groupId;
            public CampaignItemComponent item;

        }

        public ImageComponent background;
        public Canvas backgroundCanvas;

        public Item[] items;
        public TextComponent fullProgress;

        public override void OnInit() {
            
            base.OnInit();
            
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
            
        }
        
        public override void OnShowBegin() {

            base.OnShowBegin();

            this.RegisterEvents();
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());

        }
        
        public override void OnHideBegin() {
            
            base.OnHideBegin();

            this.UnregisterEvents();
            
        }

        public void RegisterEvents() {

            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.AddCallback(CallbackEventType.BinDataChanged, this.SetInfo);

        }

        public void UnregisterEvents() {
            
            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.RemoveCallback(CallbackEventType.BinDataChanged, this.SetInfo);

        }

        public void SetInfo(IProfile profile) {

            // Set map props
            var localProfile = (profile as ILocalProfile);
            var groupInfos = CampaignManager.GetCampaignMapInfoGroups();
            for (int i = 0; i < groupInfos.Length; i++) {

                var groupId = groupInfos[i].groupId;
                // Each group returned by the manager needs a matching entry in items; without one
                // FirstOrDefault yields null and reading .item throws.
                var item = this.items.FirstOrDefault(x => x.groupId == groupId).item;
                item.SetInfo(localProfile, groupInfos[i]);
                // The callback is reassigned on every refresh and captures this iteration's item
                // and groupId.
                item.SetCallback(() => this.DoOpenCampaign(item, groupId));

            }
            
            this.fullProgress.SetText(string.Format("{0}/{1}", localProfile.binData.campaign.GetStarsCurrentCount(), localProfile.binData.campaign.GetStarsMaxCount()));

        }

        public void DoOpenCampaign(CampaignItemComponent item, int groupId) {

            // A visible background means an open is already in progress, so further taps are
            // ignored until it hides.
            if (this.background.IsVisible() == true) return;
            this.GetWindow().SetAsPerspective();
            this.background.Show();

            var groupInfo = CampaignManager.GetCampaignMapInfoById(groupId);
            if (CampaignManager.IsOpened(groupInfo) == false) {

                item.ShowOpenAnimation(() => {}, () => {

                    WindowSystem.Show<ShopCampaign.ShopCampaignScreen>(screen => {

                        // When the shop reports success, the map is refreshed so a newly opened
                        // group shows as open.
                        screen.OnParametersPass((result) => { if (result) this.SetInfo(SocialUtils.GetActive().GetLocalProfile()); });

                    });
                    this.background.Hide();
                    this.GetWindow().SetAsOrthoraphic();
                    return;

                });

            } else {

                BRINOLIO.UI.Mobile.Campaign.Campaign.CampaignScreen screen = null;
                item.ShowOpenAnimation(() => {

                    // The screen is created by the first action and used in the second, so the
                    // second relies on running after the first.
                    screen = this.GetWindow<MainMenuScreen>().FlowCampaign(groupInfo, null);

                }, () => {

                    screen.ShowAfterAnimation();
                    this.background.Hide();
                    this.GetWindow().SetAsOrthoraphic();

                });

            }

            // Places the background canvas one step below the tapped item so the item stays drawn
            // on top.
            this.backgroundCanvas.sortingOrder = item.canvas.sortingOrder - 1;

        }

    }
}
