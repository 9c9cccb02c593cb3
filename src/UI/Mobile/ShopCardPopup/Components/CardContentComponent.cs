/*
 * Card purchase panel that shows one card and two buy buttons, one for ten cards and one for a
 * single card. OnInit resolves both buttons through their linkers, and SetInfo prices both from
 * the card data. SetDisabled and SetEnabled bracket a purchase by showing a loader and blocking
 * both buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using static BRINOLIO.Managers.SocialPlatforms.ProfileShop;
using BRINOLIO.UI.Mobile.MainMenu.Components.Shop;

namespace BRINOLIO.UI.Mobile.ShopCardPopup.Components {

    public class CardContentComponent : WindowComponent {

        public LinkerComponent buy10CardsLinker;
        private BuyCardButtonComponent buy10Cards;
        public LinkerComponent buyCardLinker;
        private BuyCardButtonComponent buyCard;
        public WindowComponent loader;
        public ShopCardItemComponent card;

        public override void OnInit() {
	        
            base.OnInit();

            // The buttons come from linkers, so they can be used only after OnInit has run.
            this.buy10CardsLinker.Get(ref this.buy10Cards);
            this.buyCardLinker.Get(ref this.buyCard);

        }

        public void SetDisabled() {

            this.loader.Show();
            this.buy10Cards.SetDisabled();
            this.buyCard.SetDisabled();

        }

        public void SetEnabled() {

            this.loader.Hide();
            this.buy10Cards.SetEnabled();
            this.buyCard.SetEnabled();

        }

        public void SetInfo(ILocalProfile profile, CardItem data, bool immediately) {

            this.card.SetInfo(profile, data, immediately);

            const int count = 10;

            // GetPrice(10) gives the bundle price and GetPrice() the single price. Both are
            // recomputed on every update.
            var cost10 = data.GetPrice(count);
            var cost1 = data.GetPrice();

            Debug.Log("Cards SetInfo: " + cost1 + ", (x10: " + cost10 + "), index: " + data.stepIndex);

            this.buy10Cards.SetInfo(count, cost10, immediately);
            this.buyCard.SetInfo(1, cost1, immediately);

        }

        public void SetCallbacks(Action onBuy10Cards, Action onBuyCard) {

            this.buy10Cards.SetCallback(onBuy10Cards);
            this.buyCard.SetCallback(onBuyCard);

        }

    }

}
