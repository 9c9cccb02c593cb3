/*
 * Shows one campaign group card: title, image, progress percentage, progress bar, stars and a play
 * button. SetInfo must run first because it stores the group that Refresh reads. The carousel
 * drives canvas sort order and fade through the two explicit interface members.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Campaign.Campaign.Components;
using UnityEngine.Events;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Groups {
    public class ItemComponent : WindowComponent, ICarouselItemAlpha, ICarouselItemCanvas {
        public ImageComponent image;
        public TextComponent caption;
        public TextComponent progressValue;
        public ProgressComponent progressSlider;
        public LinkerComponent stars;
        public ButtonComponent playButton;
        public CanvasLinker canvasLinker;
        public CanvasGroup canvasGroup;
        
        private CampaignMapInfo mapInfoGroup;
        
        void ICarouselItemCanvas.SetSiblingIndex(Int32 index) {
            // The carousel position becomes the canvas order offset, and UpdateOrderDelta applies
            // it, so nearer cards draw above farther ones.
            this.canvasLinker.orderDelta = index;
            this.canvasLinker.UpdateOrderDelta();
        }
        
        void ICarouselItemAlpha.SetCarouselAlpha(Single value) {
            this.canvasGroup.alpha = value;
        }

        public void Refresh() {
            this.caption.SetText(this.mapInfoGroup.title);
            this.image.SetImage(this.mapInfoGroup.image);

            // Progress is compared against 0 and scaled by 100 for display, so it is used as a
            // fraction: 0.456 shows as 46 and also sets the slider to 0.456.
            var campaignMapProgress = CampaignManager.GetCampaignMapProgress(this.mapInfoGroup);
            // With zero progress the bar and stars are hidden and no star asset is requested at
            // all.
            this.progressSlider.ShowHide(campaignMapProgress > 0f);
            this.stars.ShowHide(campaignMapProgress > 0f);
            
            if (campaignMapProgress > 0f) {
                this.progressValue.SetValue(Mathf.RoundToInt(campaignMapProgress * 100));
                this.progressSlider.SetValue(campaignMapProgress);
                
                this.stars.GetAsync<StarsComponent>((asset) => {
                    // The stars asset arrives later; if this card's Unity object has been
                    // destroyed by then, the callback does nothing.
                    if (this == null) return;
                    
                    asset.SetInfo(this.mapInfoGroup);
                });
            }

            // Locked groups still show their card, but the play button is disabled.
            this.playButton.SetEnabledState(CampaignManager.IsOpened(this.mapInfoGroup));
        }

        public void SetInfo(CampaignMapInfo mapInfoGroup, Action onClick) {
            this.mapInfoGroup = mapInfoGroup;

            // The callback is installed before Refresh, so the button is wired even when Refresh
            // disables it.
            this.playButton.SetCallback(onClick);
            
            this.Refresh();
        }
    }
}
