/*
 * Screen hosting the campaign shop component. It forwards purchase outcomes to an optional caller
 * callback and closes itself after a successful purchase. On the first showing with no purchase
 * made, it notifies the server and starts a sale countdown. Each showing reloads the campaign
 * products and sends an analytics event. After the show completes, console key handling is reset
 * so that horizontal navigation starts from the pack tile.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.ShopCampaign.Components;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.StateMachine.Custom;

namespace BRINOLIO.UI.Mobile.ShopCampaign {

    public class ShopCampaignScreen : ShopCampaignScreenBase {

        private ShopCampaignComponent shopCampaignComponent;
        private ButtonComponent backButton;

        private System.Action<bool> callback;

        public void OnParametersPass(System.Action<bool> callback) {

            this.callback = callback;

        }

        /// <summary>
        /// Opening without parameters leaves no caller to notify.
        /// </summary>
        public override void OnEmptyPass() {

            base.OnEmptyPass();

            this.callback = null;
            
        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out backButton, LayoutTag.Tag0);
            backButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out this.shopCampaignComponent, LayoutTag.Tag0);

        }

        public override void OnDeinit(System.Action callback) {
            
            base.OnDeinit(callback);

            this.callback = null;

        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            // Runs once, with the flag kept in PlayerPrefs, and only while nothing has been
            // bought. 86400 seconds gives a 24-hour sale.
            if (PurchasesManager.IsAnyPurchase() == false && PlayerPrefs.GetInt("Temp.OpenShop", 0) == 0) {

                PlayerPrefs.SetInt("Temp.OpenShop", 1);
                NetworkManager.OpenShop();
                PurchasesManager.SetSecondsForSale(86400);

            }

            this.shopCampaignComponent.SetInfo(PurchasesManager.GetProductsCampaign(), this.DoResult);

            Analytics.SendEvent("Shop", "Shop Opened");

        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {

                consoleKeys.Clear(withSelector: true);
                consoleKeys.AddBackButton(null);
                consoleKeys.AddAction(null);
                // The selector is added in the input callback, and the no-input callback does
                // nothing.
                consoleKeys.RegisterInput(() => {

                    consoleKeys.AddSelector(this.shopCampaignComponent.GetNavigationDefault(), ConsoleKeys.Axis.Horizontal);

                });
                consoleKeys.RegisterNoInput(() => {
                    
                });
                consoleKeys.ChangeInput();

            }

        }

        public void DoResult(bool result) {

            if (this.callback != null) this.callback(result);
            // A failed purchase keeps the shop open for another attempt.
            if (result == true) this.Hide();

        }

    }

    public class ShopCampaignScreenBase : MobileContainer { }

}
