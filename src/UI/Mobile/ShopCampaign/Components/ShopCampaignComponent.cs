/*
 * Fills a fixed campaign shop layout from a product array. Index 0 goes to the pack tile and
 * indices 1 to 4 go to the episode tiles, with the last two marked as coming soon. Every tile
 * reports purchase outcomes to OnResult, which forwards them to the stored callback and, after a
 * success, runs SetInfo again so that purchased states refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Mobile.ShopCampaign.Components {

    public class ShopCampaignComponent : WindowComponent {

        public ShopItemPackComponent pack;
        public ShopItemEpisodeComponent episode1;
        public ShopItemEpisodeComponent episode2;
        public ShopItemEpisodeComponent episode3;
        public ShopItemEpisodeComponent episode4;

        private ProductCampaignTO[] products;
        private Action<bool> callback;

        /// <summary>
        /// Console navigation starts from the pack tile.
        /// </summary>
        public IWindowNavigation GetNavigationDefault() {

            return this.pack;

        }

        /// <summary>
        /// Needs at least five products. The pack gets no map info, while each episode looks up its
        /// map by the product's groupId.
        /// </summary>
        public void SetInfo(ProductCampaignTO[] products, Action<bool> callback) {

            this.products = products;
            this.callback = callback;

            var product = products[0];
            this.pack.SetInfo(null, product, false, PurchasesManager.IsPurchased(product), this.OnResult);

            product = products[1];
            this.episode1.SetInfo(CampaignManager.GetCampaignMapInfoById(product.groupId), product, false, PurchasesManager.IsPurchased(product), this.OnResult);

            product = products[2];
            this.episode2.SetInfo(CampaignManager.GetCampaignMapInfoById(product.groupId), product, false, PurchasesManager.IsPurchased(product), this.OnResult);

            product = products[3];
            this.episode3.SetInfo(CampaignManager.GetCampaignMapInfoById(product.groupId), product, true, PurchasesManager.IsPurchased(product), this.OnResult);

            product = products[4];
            this.episode4.SetInfo(CampaignManager.GetCampaignMapInfoById(product.groupId), product, true, PurchasesManager.IsPurchased(product), this.OnResult);

        }

        public override void OnDeinit(Action callback) {
	        
            base.OnDeinit(callback);
            
            // After teardown, purchase results are no longer forwarded to the owner.
            this.callback = null;

        }

        void OnResult(bool result) {

            if (this.callback != null) this.callback(result);

            if (result == true) this.SetInfo(this.products, this.callback);
            
        }

    }

}
