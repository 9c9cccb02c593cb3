/*
 * Base shop tile button that shows a product's price, bought badge and sale state, and starts a
 * purchase when clicked. SetInfo stores the product and the result action, sets visibility and the
 * enabled state, and calls UpdateSale. While the tile is shown it is registered with
 * PurchasesManager, so UpdateSaleTime refreshes the countdown and hides the sale price once time
 * runs out. DoClick runs the purchase behind the async loader and passes the boolean result to the
 * stored action.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.Database;

namespace BRINOLIO.UI.Mobile.ShopCampaign.Components {

    public class ShopItemComponent : ButtonComponent {

        public WindowComponent bought;
        public TextComponent price;
        public TextComponent priceSale;
        public TextComponent saleTimer;

        private ProductTO product;

        private Action<bool> onResult;

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            PurchasesManager.RegisterSecondsForSale(this.UpdateSaleTime);

        }

        public override void OnHideEnd() {
            
            base.OnHideEnd();

            PurchasesManager.UnregisterSecondsForSale(this.UpdateSaleTime);

        }

        /// <summary>
        /// A sale price is shown only for products not yet bought. The countdown is refreshed in
        /// either case.
        /// </summary>
        public void UpdateSale() {

            var isPurchased = PurchasesManager.IsPurchased(this.product);
            if (isPurchased == false) {

                var costText = PurchasesManager.GetCostSale(this.product);
                if (this.saleTimer != null) {

                    this.priceSale.SetText(costText);
                    this.priceSale.Show();

                }

            }

            this.UpdateSaleTime();

        }

        public void UpdateSaleTime() {
            
            var seconds = PurchasesManager.GetSecondsForSale();
            if (this.saleTimer != null) this.saleTimer.SetValue(seconds);

            // Zero or negative seconds means the sale has ended, so the sale price is hidden.
            if (seconds <= 0 && this.priceSale != null) this.priceSale.Hide();

        }

        public virtual void SetInfo(CampaignMapInfo campaignMapInfo, ProductTO product, bool comingSoon, bool bought, Action<bool> onResult) {

            this.onResult = onResult;
            this.product = product;

            var showed = true;
            this.bought.ShowHide(bought == showed);

            // Coming-soon tiles hide their price and, like bought tiles, cannot be pressed.
            this.price.ShowHide(comingSoon == false);
            this.price.SetText(PurchasesManager.GetCost(product));

            this.SetEnabledState(bought == false && comingSoon == false);

            this.SetCallback(this.DoClick);

            this.UpdateSale();

        }

        void DoClick() {

            WindowSystem.ShowAsyncLoader(() => {

                PurchasesManager.Purchase(this.product, (result) => {

                    WindowSystem.HideAsyncLoader();

                    Debug.Log("Done!");

                    // onResult must have been set by SetInfo before the tile is clicked.
                    this.onResult(result);

                });

            });

        }

    }

}
