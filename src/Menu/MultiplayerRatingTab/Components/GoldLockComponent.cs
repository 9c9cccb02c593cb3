/*
 * Lock panel for a hero the player cannot play yet. It offers to buy the hero for its cost, and
 * shows a hire button for test variant A. SetInfo stores the hero and callbacks and sets which
 * buttons are visible. OnBuy runs the purchase through the local profile behind a loader window
 * and reports each stage to analytics. The campaign button stays hidden until a purchase fails.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;

namespace BRINOLIO.Menu.MultiplayerRatingTab.Components {
    using BRINOLIO.Managers;
    using BRINOLIO.Menu.Components;
    using BRINOLIO.UI.Functions.LoaderFunction.Loader;
    using BRINOLIO.UI.Menu.TopMenu;
    using BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser;

    public class GoldLockComponent : WindowComponent {

        public LocalizationKey keyCampaignHeader;
        public LocalizationKey keyCampaignText;

        public ButtonComponent campaignButton;
        public ButtonComponent buyButton;
        public ButtonComponent hireButton;
        
        public TextComponent costValue;

        private HeroInfo hero;
        
        private Action onCampaign;
        private Action onBuy;

        public void SetInfo(HeroInfo hero, Action onCampaign = null, Action onBuy = null, Action onHire = null) {

            this.hero = hero;
            this.onCampaign = onCampaign;
            this.onBuy = onBuy;
            
            this.campaignButton.SetCallback(this.OnCampaign);
            this.buyButton.SetCallback(this.OnBuy);
            this.hireButton.SetCallback(this.OnHire);

            var profile = SocialUtils.GetActive().GetLocalProfile();

            this.buyButton.ShowHide(true);
            // Hire appears only for profiles in test variant A.
            this.hireButton.ShowHide(profile.testVariant == BRINOLIO.User.TestVariant.A);

            this.costValue.SetValue(hero.cost.Get());
            
            // Hidden on every SetInfo, so a failure shown for a previous hero does not carry over.
            this.campaignButton.ShowHide(false);
            
        }

        public void OnCampaign() {

            var topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
            if (topMenuScreen != null) {

                topMenuScreen.OpenCampaign();

            }

            // The callback runs whether or not the top menu was found.
            if (this.onCampaign != null) this.onCampaign();

        }

        public void OnBuy() {

            // The Processing, Confirmed and Failed events share the category, action and hero
            // client id, so the stages of one purchase can be matched.
            Analytics.SendEvent("Shop", "Buy Hero", "Processing", hero.clientId.ToString());

            // The loader is closed in both the success callback and the failure callback.
            var loaderWindow = WindowSystem.Show<LoaderScreen>();
            SocialUtils.GetActive().GetLocalProfile().BuyHero(this.hero, () => {
                
                Analytics.SendEvent("Shop", "Buy Hero", "Confirmed", hero.clientId.ToString());

                if (this.onBuy != null) this.onBuy();
                
                if (loaderWindow != null) loaderWindow.Close();

                this.campaignButton.ShowHide(false);
                
            }, (err) => {
                
                Analytics.SendEvent("Shop", "Buy Hero", "Failed", hero.clientId.ToString());
                
                if (loaderWindow != null) loaderWindow.Close();

                var topMenuScreen = WindowSystem.FindOpened<TopMenuScreen>();
                // With the top menu open, the campaign button is offered in place. Otherwise a
                // confirmation dialog on the hero chooser, using the campaign caption keys, leads
                // to OnCampaign.
                if (topMenuScreen != null) {

                    this.campaignButton.ShowHide(true);
                    
                } else {

                    var heroScreen = WindowSystem.FindOpened<HeroChooserScreen>();
                    heroScreen.FlowFunctionAreYouSureFunction((routes) => {

                        this.OnCampaign();

                    }, keyCampaignHeader, keyCampaignText);
                    
                }
                
            });

        }

        public void OnHire() {

            
            
        }

    }
}
