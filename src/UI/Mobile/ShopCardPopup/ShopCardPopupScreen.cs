/*
 * Popup for buying one or ten of a given card with gold, which redirects to the gold purchase
 * screen when gold is short. OnParametersPass stores the profile and the card. OnShowBegin fills
 * the content without animation and subscribes to resource and shop changes on local profile 0,
 * and OnHideBegin unsubscribes. A purchase disables the content until BuyCard calls back. A
 * shortfall opens ShopBuyGoldScreen for exactly the missing gold and retries the same purchase
 * when that screen reports a change.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using static BRINOLIO.Managers.SocialPlatforms.ProfileShop;
using BRINOLIO.UI.Mobile.MainMenu.Components.Shop;
using BRINOLIO.UI.Mobile.ShopBuyGold;
using BRINOLIO.UI.Mobile.ShopCardPopup.Components;
using UnityEngine.UI.Windows.Plugins.StateMachine.Custom;

namespace BRINOLIO.UI.Mobile.ShopCardPopup {
    public class ShopCardPopupScreen : ShopCardPopupScreenBase {

        public const int CARDS_COUNT = 10;

        private ButtonComponent backButton;
        private CardContentComponent content;

        /// <summary>
        /// Profile used for prices and purchases. The event subscriptions go to local profile 0
        /// instead.
        /// </summary>
        private ILocalProfile profile;
        private CardItem data;

        public void OnParametersPass(ILocalProfile profile, CardItem data) {

            this.profile = profile;
            this.data = data;

        }

        public override void OnInit() {
	        
            base.OnInit();
	        
            this.GetLayoutComponent(out this.backButton, LayoutTag.Tag7);
            this.backButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out this.content, LayoutTag.Tag0);

        }

        public override void OnShowBegin() {
	        
            base.OnShowBegin();

            this.UpdateAll();
            this.RegisterEvents();

        }

        public override void OnHideBegin() {
	        
            base.OnHideBegin();

            this.UnregisterEvents();

        }

        public void RegisterEvents() {
	        
            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            profile.AddCallback(CallbackEventType.ResourcesChanged, this.SetInfo);
            profile.AddCallback(CallbackEventType.ShopChanged, this.SetInfo);

            // Purchase handlers are attached on each show, after the content has been initialised.
            this.content.SetCallbacks(this.DoBuy10Cards, this.DoBuyCard);

        }

        public void UnregisterEvents() {
	        
            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            profile.RemoveCallback(CallbackEventType.ResourcesChanged, this.SetInfo);
            profile.RemoveCallback(CallbackEventType.ShopChanged, this.SetInfo);

        }

        public void UpdateAll() {
	        
            // The first fill on show skips the value animation.
            this.SetInfo((IProfile)this.profile, true);

        }

        /// <summary>
        /// Event handler form: resource or shop changes refresh the prices with animation, using
        /// the stored profile and card.
        /// </summary>
        public void SetInfo(IProfile profile) {

            this.SetInfo(profile, immediately: false);

        }

        public void SetInfo(IProfile profile, bool immediately) {
	        
            this.content.SetInfo(this.profile, this.data, immediately);

        }

        public void DoBuy10Cards() {
	        
            Debug.Log("DoBuy10Cards");

            var cost = this.data.GetPrice(ShopCardPopupScreen.CARDS_COUNT);
            // Example: a bundle price of 500 with 320 gold opens the gold screen asking for 180.
            if (this.profile.resources.gold >= cost) {
	        
                this.content.SetDisabled();

                var localProfile = (this.profile as LocalProfile);
                // The purchase goes through LocalProfile, and the content stays disabled until its
                // callback runs.
                localProfile.BuyCard(this.data, ShopCardPopupScreen.CARDS_COUNT, (result) => {
	        
                    this.content.SetEnabled();

                    Debug.Log("Done: " + result);

                });

            } else {

                WindowSystem.Show<ShopBuyGoldScreen>((x) => {

                    x.OnParametersPass(cost - this.profile.resources.gold, gotoShopIfNoGems: true, onChanged: () => {

                        // After gold is bought, the whole check runs again: it buys if gold now
                        // suffices, or prompts again if not.
                        this.DoBuy10Cards();

                    });

                });

            }

        }

        /// <summary>
        /// Same flow as DoBuy10Cards, for a single card.
        /// </summary>
        public void DoBuyCard() {
	        
            Debug.Log("DoBuyCard");

            var cost = this.data.GetPrice();
            if (this.profile.resources.gold >= cost) {
	        
                this.content.SetDisabled();

                var localProfile = (this.profile as LocalProfile);
                localProfile.BuyCard(this.data, 1, (result) => {
	        
                    this.content.SetEnabled();

                    Debug.Log("Done: " + result);

                });

            } else {

                WindowSystem.Show<ShopBuyGoldScreen>((x) => {

                    x.OnParametersPass(cost - this.profile.resources.gold, gotoShopIfNoGems: true, onChanged: () => {

                        this.DoBuyCard();

                    });

                });

            }

        }

    }

    public class ShopCardPopupScreenBase : MobileContainer { }

}
