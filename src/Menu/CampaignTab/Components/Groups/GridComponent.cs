/*
 * Builds a carousel of campaign group cards, one per entry from
 * CampaignManager.GetCampaignMapInfoGroups. Init wraps the asynchronous item creation in
 * BeginLoad/EndLoad and gives each ItemComponent its group plus a click handler that passes that
 * group to the caller. OnShowBegin calls Refresh each time the grid is shown. GetFirst returns the
 * item at index 0 as a navigation target.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.Menu.CampaignTab.Components.Groups {
    public class GridComponent : CarouselComponent {
        public LocalizationKey keyProgress;
        
        public override void OnShowBegin() {
            base.OnShowBegin();
            this.Refresh();
        }

        public void Refresh() {
        }

        public IWindowNavigation GetFirst() {
            return this.GetItem<IWindowNavigation>(0);
        }

        public Boolean IsEnabled(CampaignMapInfo info) {
            return CampaignManager.IsOpened(info);
        }

        public void Init(Action<CampaignMapInfo> onClick) {
            var campaignGroups = CampaignManager.GetCampaignMapInfoGroups();
            
            this.BeginLoad();
            // One ItemComponent is requested per group; the first callback runs once loading
            // finishes and closes the BeginLoad above, and the second fills item number index from
            // the same array, so item order matches group order.
            this.SetItemsAsync<ItemComponent>(campaignGroups.Length, () => {
                this.EndLoad();
            }, (item, index) => {
                // The click lambda captures index, so each card's play button reports its own
                // group rather than the last one.
                item.SetInfo(campaignGroups[index], () => {
                    onClick.Invoke(campaignGroups[index]);
                });
            });
        }
    }
}
