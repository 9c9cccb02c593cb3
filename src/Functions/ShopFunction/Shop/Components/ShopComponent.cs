/*
 * Builds the shop view from a ShopLayout and runs purchases. Init hides the error and content,
 * shows or hides the energy, dynamic and static sections, then takes one of three paths: an error
 * if the purchase manager is not ready, an immediate purchase for a direct buy, or a catalogue
 * request that fills the sections through SetInfo. SetInfo counts one completion per shown section
 * before it reports that loading is done. Buy shows a loader, passes the purchase result to the
 * callback stored by Init, and then refreshes every item. The progress component gets one unit for
 * the catalogue request and one per static item.
 */
#region Namespace
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Functions.LoaderFunction.Loader;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using ME;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System;
using System.Linq;
using UnityEngine;
using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem;
#endregion
namespace BRINOLIO.Functions.ShopFunction.Shop.Components {
	public class ShopComponent : ListComponent {
		#region Variables
		public ProgressComponent progress;
		public Transform dynamicTransform;
		
		public WindowComponent container;
		
		public LinkerComponent energyContainer;
		
		public WindowComponent dynamicContainer;
		
		public WindowComponent staticContainer;
		public LinkerComponent[] staticItemsLinker;
		
		public TextComponent shopError;
		
		#endregion
		private LoaderScreen loaderWindow;
		/// <summary>
		/// Set by Init and cleared in OnDeinit, so a purchase that finishes after teardown reports
		/// to no one.
		/// </summary>
		private Action<Boolean> onResult;

		public void Init(ShopLayout shopLayout, Action onLoaded, Action<Boolean> onResult) {
			this.onResult = onResult;
			
			this.BeginLoad();

			this.shopError.Hide();
			this.container.Hide();
			this.energyContainer.ShowHide(shopLayout.showEnergy);
			this.dynamicContainer.ShowHide(shopLayout.showDynamic);
			this.staticContainer.ShowHide(shopLayout.showStatic);

			// Each early exit still calls onLoaded, so the screen waiting on loading is not left
			// hanging.
			if (PurchasesManager.IsReady() == false) {
				Debug.LogWarning("PurchasesManager is not ready.");
				this.shopError.Show();
				this.container.Hide();
				this.EndLoad();
				onLoaded();
				return;
			}

			// A direct buy never requests the catalogue: the container stays hidden, loading ends
			// at once, and the purchase outcome arrives later through onResult.
			if (shopLayout.directBuy == true) {
				this.Buy(shopLayout.directBuyProduct);
				this.container.Hide();
				this.EndLoad();
				onLoaded();
				return;
			}
			
			this.ResetProgress();
			// One unit stands for the catalogue request and is completed as soon as the response
			// arrives.
			this.AddMaxProgress(1);

			PurchasesManager.RequestShop(products => {
				
				this.AddProgress();
				
				if (products.WithError() == false) {
					this.SetInfo(shopLayout, products.data, () => {
						this.EndLoad();
						this.container.Show();
						onLoaded();
					});
				} else {
					this.EndLoad();
					this.shopError.Show();
					onLoaded();
				}
				
			});
			this.scrollRect.horizontalNormalizedPosition = 0f;
		}

		public override void OnDeinit(Action callback) {
			base.OnDeinit(callback);

			this.onResult = null;
		}

		public override void OnNavigateLeft()
		{
			base.OnNavigateLeft();
		}

		/// <summary>
		/// Reached from Init for direct buys and from ShopItemComponent.OnPurchase when a tile is
		/// clicked.
		/// </summary>
		public void Buy(ProductTO product) {

			this.ShowLoader();

			PurchasesManager.Purchase(product, result => {

				this.HideLoader();

				Debug.Log("Purchase completed with result: " + result);

				if (this.onResult != null) this.onResult(result);
				
				// Refreshes all tiles after any purchase, successful or not, so purchased and
				// enabled states follow the new result.
				this.UpdateInfo();

			});
		}

		/// <summary>
		/// Refreshes the static linked items first, then the dynamic list items; the null checks
		/// skip entries that are not ShopItemComponent.
		/// </summary>
		public void UpdateInfo() {
			for (int i = 0; i < this.staticItemsLinker.Length; ++i) {
				var c = this.staticItemsLinker[i].Get<ShopItemComponent>();
				if (c != null) c.UpdateInfo();
			}

			var list = this.GetItems();
			for (int i = 0; i < list.Count; ++i) {
				var c = list[i] as ShopItemComponent;
				if (c != null) c.UpdateInfo();
			}
			
		}

		public void AddMaxProgress(Int32 count) {
			
			this.progress.AddMaxProgress(count);
			
			this.progress.Show();
		}

		public void ResetProgress() {
			
			this.progress.ResetProgressValues();
			
			this.progress.Show();
		}

		public void AddProgress() {

			this.progress.AddProgress();
			
			this.progress.Show();
		}

		public void ShowLoader() {
			// Keeps the opened loader so HideLoader can close the same window.
			this.loaderWindow = this.GetWindow<ShopScreen>().FlowFunctionLoaderFunction();
		}

		public void HideLoader() {
			if (this.loaderWindow != null) this.loaderWindow.Close();
		}

		/// <summary>
		/// Calls onComplete once every shown section has reported. Example: with showStatic and
		/// showDynamic set and showEnergy clear, the counter is 2; the dynamic branch's call makes
		/// current 1, and the static sequence's completion makes it 2 and fires onComplete.
		/// </summary>
		public void SetInfo(ShopLayout shopLayout, ShopTO products, Action onComplete) {
			var callbackCurrent = 0;
			var callbackCounter = 0;
			if (shopLayout.showStatic == true) callbackCounter += 1;
			if (shopLayout.showDynamic == true) callbackCounter += 1;
			if (shopLayout.showEnergy == true) callbackCounter += 1;
			var callback = new Action(() => {
				if (++callbackCurrent == callbackCounter) {
					onComplete();
				}
			});
			// With no section shown, no callback would ever reach the counter, so completion is
			// reported directly.
			if (callbackCounter == 0) onComplete();
			// The energy section loads nothing, so its share is counted off immediately.
			if (shopLayout.showEnergy == true) callback();
			
			if (shopLayout.showStatic == true) {
			
				// One progress unit per static item, each added back as the sequence visits that
				// item.
				this.AddMaxProgress(this.staticItemsLinker.Length);
			
				Utilities.CallInSequence(callback, this.staticItemsLinker, (item, cb) => {

					// A destroyed Unity object compares equal to null, so the sequence stops
					// touching progress once this component is gone.
					if (this == null) return;

					this.AddProgress();

				}, retActive: true);

			}

			if (shopLayout.showDynamic == true) {

				// Merges gems, campaign, avatar border and starter pack products in that order and
				// drops ids listed in ignoreDynamic; a null list keeps every product.
				var items = products.gemsItems.Concat<ProductTO>(products.campaignItems).Concat(products.avatarBorders).Concat(products.starterPacks).Where(x => shopLayout.ignoreDynamic == null || shopLayout.ignoreDynamic.Contains(x.id) == false).ToArray();
				// Creates one tile per product and gives it this component as the root for its
				// purchases.
				this.SetItems<ShopItemComponent>(items.Length, (item, index) => item.SetInfo(this, items[index]));
				callback();

			}
		}
		#region Base methods

		#endregion
	}
}
