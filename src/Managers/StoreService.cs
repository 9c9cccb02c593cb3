/*
 * Connects Unity IAP's store listener to a base class that builds the product catalog, tracks
 * initialization and routes purchase results to per-product callbacks. Init configures the
 * products and starts UnityPurchasing. OnInitialized or OnInitializeFailed then sets readiness and
 * calls the stored completion once. Purchase registers a listener under the product id before
 * starting the purchase. ProcessPurchase hands the product to DoProcessPurchase and returns
 * Pending, while OnPurchaseFailed calls the listeners with false and removes them. Subclasses
 * supply restore and purchase handling through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows.Plugins.Analytics;

namespace BRINOLIO.Managers
{
	public abstract class StoreService : IStoreListener
	{
		private ProductTO[] products = new ProductTO[0];

		/// <summary>
		/// For each product id, a multicast delegate of every listener registered since the last
		/// unregister.
		/// </summary>
		private Dictionary<string, Action<bool>> waitingForProducts = new Dictionary<string, Action<bool>>();

		protected IStoreController controller;

		protected IExtensionProvider extensions;

		private bool initializing;

		private Action<bool> onInitialize;

		private bool isReady;

		protected bool restoring;
		
		/// <summary>
		/// Retries Init with the last product list once the game is back online and the store is
		/// not ready. initializing is cleared first so Init gets past its guard, because the
		/// offline branch of Init leaves it set.
		/// </summary>
		public void OnOfflineModeChanged(bool offlineMode)
		{
			if (!offlineMode && !isReady)
			{
				Debug.Log("Reinitializing store service...");

				initializing = false;

				Init(products, result =>
				{
					Debug.Log(String.Format("Reinitialization store service complete: {0}", result));
				});
			}
		}

		public virtual void Configure(ConfigurationBuilder builder)
		{
		}

		public void Init(ProductTO[] products, Action<bool> onComplete)
		{
			// A second Init while one is pending fails at once instead of replacing the stored
			// completion.
			if (this.initializing)
			{
				onComplete(false);
				return;
			}
			
			this.initializing = true;
			this.onInitialize = onComplete;
			this.products = products;

			try
			{
				var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				for (int i = 0; i < this.products.Length; i++)
				{
					var product = this.products[i];
					// product.type is cast directly to ProductType, so its values must follow that
					// enum's numbering.
					builder.AddProduct(product.id, (ProductType) product.type);

					// A sale variant, when present, is registered under its own id with the same
					// type.
					if (!string.IsNullOrEmpty(product.idSale))
					{
						builder.AddProduct(product.idSale, (ProductType) product.type);
					}
				}
				
				Debug.Log("Initialize market...");

				if (SocialUtils.IsOfflineMode())
				{
					onComplete(false);
				}
				else
				{
					UnityPurchasing.Initialize(this, builder);
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(string.Format("{0}, {1}", ex.Message, ex.StackTrace));
				this.initializing = false;
				this.isReady = false;
				onComplete(false);
			}
		}

		public string GetCost(string productId)
		{
			if (string.IsNullOrEmpty(productId))
			{
				return string.Empty;
			}
			
			// An empty string is returned for a blank id, when the controller has not been set,
			// and for an id the store does not know.
			if (this.controller == null || this.controller.products == null)
			{
				return string.Empty;
			}

			var product = this.controller.products.WithID(productId);
			if (product == null)
			{
				return string.Empty;
			}

			return product.metadata.localizedPriceString;
		}

		public ProductTO[] GetProducts()
		{
			return this.products;
		}

		public bool IsReady()
		{
			return this.isReady && !SocialUtils.IsOfflineMode();
		}

		public virtual bool DoRestore(Action<bool> onComplete)
		{
			return false;
		}

		public bool Restore(Action<bool> onComplete)
		{
			Analytics.SendEvent("Shop", "Restore", "Processing");

			// When DoRestore returns true, the base sends no Failed event and does not call
			// onComplete.
			if (this.DoRestore(onComplete))
			{
				return true;
			}
			
			Analytics.SendEvent("Shop", "Restore", "Failed");

			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);

			if (onComplete != null)
			{
				onComplete(false);
			}
			
			return false;
		}

		public void RegisterProductListener(string productId, Action<bool> onComplete)
		{
			Action<bool> existingCallback;
			if (this.waitingForProducts.TryGetValue(productId, out existingCallback))
			{
				// Delegates are immutable, so the combined delegate has to be stored back into the
				// dictionary.
				existingCallback += onComplete;
				this.waitingForProducts[productId] = existingCallback;
			}
			else
			{
				this.waitingForProducts.Add(productId, onComplete);
			}
		}

		public void UnregisterAllProductListener(string productId)
		{
			this.waitingForProducts.Remove(productId);
		}

		public void CallProductListener(string productId, bool result)
		{
			Action<bool> callback;
			if (this.waitingForProducts.TryGetValue(productId, out callback))
			{
				callback(result);
			}
		}

		public void Purchase(string productId, Action<bool> onComplete)
		{
			// controller is assigned only in OnInitialized, so this expects a successful Init
			// first.
			var product = this.controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log("InitiatePurchase...");

				// The listener is keyed by definition.id, the same key OnPurchaseFailed uses to
				// notify and remove listeners.
				this.RegisterProductListener(product.definition.id, onComplete);
				this.controller.InitiatePurchase(product);
			}
			else if (onComplete != null)
			{
				onComplete(false);
			}
		}

		#region - StoreService -

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("StoreService Initialized successfully");

			this.controller = controller;
			this.extensions = extensions;

			this.initializing = false;
			this.isReady = true;

			this.onInitialize(true);
			this.onInitialize = null;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogError(String.Format("StoreService Initialization error: {0}", error));
			
			this.initializing = false;
			this.isReady = false;

			// NoProductsAvailable still counts as ready; any other failure leaves the store not
			// ready.
			this.isReady = (error == InitializationFailureReason.NoProductsAvailable);
			
			this.onInitialize(false);
			this.onInitialize = null;
		}

		public virtual void DoProcessPurchase(Product product)
		{
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			Debug.Log("Processing purchase: " + args.purchasedProduct.definition.id);

			var product = args.purchasedProduct;

			// Purchase analytics skip restores and subscriptions.
			if (!this.restoring && product.definition.type != ProductType.Subscription)
			{
				Analytics.SendEvent("Shop", "Purchase", "Processing", product.definition.id);
			}

			this.DoProcessPurchase(product);
			
			// Pending tells Unity IAP that the transaction is not finished; it stays open until a
			// ConfirmPendingPurchase call is made for it.
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.LogError(String.Format("StoreService Purchase error: {0}", failureReason));

			if (!this.restoring && product.definition.type != ProductType.Subscription)
			{
				Analytics.SendEvent("Shop", "Purchase", "Failed", product.definition.id);
			}
			
			// Every listener for the product receives false, and then all of them are removed, so
			// a retry starts with a fresh set.
			this.CallProductListener(product.definition.id, false);
			this.UnregisterAllProductListener(product.definition.id);
		}

		#endregion
	}
}
