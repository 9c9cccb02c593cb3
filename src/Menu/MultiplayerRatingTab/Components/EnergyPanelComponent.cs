/*
 * Shows the player's energy as a row of progress items plus a countdown, and offers a charge
 * button that opens the shop. The panel listens for the profile's EnergyChanged event only between
 * OnShowBegin and OnHideBegin. OnEnergyChanged redraws the panel from the active local profile.
 * When a purchase started by Charge succeeds, one energy is added to the editable profile and the
 * action given to SetInfo is called.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Menu.TopMenu;
using BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules.Controls;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;

namespace BRINOLIO.Menu.MultiplayerRatingTab.Components {
    using BRINOLIO.Menu.Components;

    public class EnergyPanelComponent : WindowComponent {

        /// <summary>
        /// Looked up anew on each access, so it reads the profile of whichever social platform is
        /// currently active.
        /// </summary>
        private ILocalProfile profile => SocialUtils.GetActive().GetLocalProfile();

        public ListComponent items;

        public TextComponent topHeader;
        public TextComponent timeHeader;

        public ButtonComponent chargeButton;

        private Action onCharged;
        
        public void SetInfo(Action onCharged) {

            this.onCharged = onCharged;
            
            if (this.chargeButton != null) this.chargeButton.SetCallback(this.Charge);
            // Raising the event makes every subscribed listener redraw with the current values.
            this.profile.RaiseCallback(CallbackEventType.EnergyChanged);

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();
            
            // Subscribing here and unsubscribing in OnHideBegin ties the handler to visibility.
            // The immediate raise draws the panel without waiting for the next energy change.
            this.profile.AddCallback(CallbackEventType.EnergyChanged, this.OnEnergyChanged);
            this.profile.RaiseCallback(CallbackEventType.EnergyChanged);
            
        }

        public override void OnHideBegin() {

            base.OnHideBegin();
            
            this.profile.RemoveCallback(CallbackEventType.EnergyChanged, this.OnEnergyChanged);
            
        }

        private void OnEnergyChanged(IProfile profile) {

            // A positive energySec means a recharge countdown is running. It decides which header
            // is shown and whether the charge button appears.
            var hasTime = this.profile.energySec > 0f;
            if (this.topHeader != null) this.topHeader.ShowHide(!hasTime);

            this.timeHeader.ShowHide(hasTime);
            if (this.chargeButton != null) this.chargeButton.ShowHide(hasTime);
            
            if (hasTime == true) {
                
                // Seconds are rounded up, so 12.2 remaining seconds show as 13.
                this.timeHeader.SetValue(Mathf.CeilToInt(this.profile.energySec));
                
            }
            
            // This is the progress of the item being charged. With energyChargeTime 60 and
            // energySec 15 it is (60 - 15) / 60 = 0.75. With no countdown it is 1.
            var progress = (hasTime == false ? 1f : (this.profile.energyChargeTime - this.profile.energySec) / this.profile.energyChargeTime);
            this.items.SetItems<EnergyPanelItemComponent>(this.profile.maxEnergy, (item, index) => {

                var energy = index;
                var p = progress;
                // An index below energy is full, an index above it is empty, and an index equal to
                // it gets the partial value. With maxEnergy 5, energy 2 and progress 0.75, the
                // items get 1, 1, 0.75, 0, 0.
                if (energy > this.profile.energy) {
                    
                    p = 0f;
                    
                } else if (energy < this.profile.energy) {
                    
                    p = 1f;
                    
                }

                item.SetInfo(p);

            });

        }

        public void Charge() {

            var topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
            if (topMenuScreen != null) {

                // The shop opens on the top menu when it is open, and otherwise on the hero
                // chooser. Both use the same layout: energy and dynamic offers, no direct buy, and
                // the subscription product left out.
                topMenuScreen.FlowFunctionShopFunction(new ShopLayout() {

                    showEnergy = true,
                    showStatic = false,
                    showDynamic = true,
                    directBuy = false,
                    ignoreDynamic = new List<string>() { "com.example.brinolio.subscription" },

                }, (result) => {

                    if (result == true) {

                        SocialUtils.GetActive().GetLocalProfileForEdit().AddEnergy(1);
                        if (this.onCharged != null) this.onCharged();
                        
                    }
                    
                });
                
            } else {

                var screen = WindowSystem.FindOpened<HeroChooserScreen>();
                screen.FlowFunctionShopFunction(new ShopLayout() {

                    showEnergy = true,
                    showStatic = false,
                    showDynamic = true,
                    directBuy = false,
                    ignoreDynamic = new List<string>() { "com.example.brinolio.subscription" },

                }, (result) => {

                    if (result == true) {

                        SocialUtils.GetActive().GetLocalProfileForEdit().AddEnergy(1);
                        if (this.onCharged != null) this.onCharged();
                        
                    }
                    
                });   
                
            }

        }

    }
}
