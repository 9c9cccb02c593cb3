/*
 * The shop window. Its layout and callbacks come from one of the OnParametersPass overloads, or
 * from OnEmptyPass, which shows only the static and dynamic sections. OnShowBegin holds the show
 * with a wait counter until ShopComponent finishes loading, then sets up console key input. Each
 * purchase result shows a success or failure message and, when a result callback was given,
 * returns from the flow before reporting the result. Both callbacks are cleared at deinit and at
 * hide end, so a reused window does not call stale ones.
 */
#region Namespace
using BRINOLIO.Functions.ShopFunction.Shop.Components;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using ME;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Services;
using AnalyticsPlugin = UnityEngine.UI.Windows.Plugins.Analytics.Analytics;
#endregion
namespace BRINOLIO.UI.Functions.ShopFunction.Shop {
	public class ShopScreen : ShopScreenBase, IConsoleSelector {
		#region Variables
		public LocalizationKey keyResultSuccess;
		public LocalizationKey keyResultFailed;
		private ShopComponent shopComponent;
		
		private ButtonComponent backButton;
		
		#endregion
		private Action<Boolean> onResult;
		private Action onClose;
		private ShopLayout shopLayout;
		
		public void OnParametersPass(ShopLayout shopLayout, Action<Boolean> onResult) {
			this.shopLayout = shopLayout;
			this.onResult = onResult;
			// Clears any close callback left by an earlier opening.
			this.onClose = null;
		}

		public void OnParametersPass(ShopLayout shopLayout, Action<Boolean> onResult, Action onClose) {
			this.shopLayout = shopLayout;
			this.onResult = onResult;
			this.onClose = onClose;
		}

		public override void OnEmptyPass() {
			base.OnEmptyPass();
			
			// Energy and direct buy stay false, and ignoreDynamic stays null, so every dynamic
			// product is listed.
			this.shopLayout = new ShopLayout() {
				showStatic = true,
				showDynamic = true
			};
			this.onClose = null;
			this.onResult = null;
		}
		public override void OnInit() {
			base.OnInit();
			this.GetLayoutComponent(out this.shopComponent, LayoutTag.None);
			
			this.GetLayoutComponent(out this.backButton, LayoutTag.None);
			
			if (this.backButton != null) this.backButton.SetCallback(this.OnBackButton);
		}

		public override void OnDeinit(Action callback) {
			base.OnDeinit(callback);

			this.onClose = null;
			this.onResult = null;
		}

		public override void OnShowBegin(AppearanceParameters parameters) {
			base.OnShowBegin(parameters);
			
			// Paired with parameters.Call() in the loaded callback below.
			this.AddShowWaitCounter();
			this.shopComponent.Init(this.shopLayout, () => {
				
				parameters.Call();
				
				var con = this.GetModule<ConsoleKeys>();
				if (con != null) {
					con.Clear(withSelector: true);
					con.AddBackButton(null);
					con.AddAction(null);
					con.RegisterInput(() => {
						con.AddSelector(this.GetNavigationDefault());
					});
					con.RegisterNoInput(() => {
					});
					con.ChangeInput();
				}
				
			}, result => {
				if (result == false) {
					this.FlowFunctionInfoFunction(MessageType.ERROR, this.keyResultFailed);
				} else {
					this.FlowFunctionInfoFunction(MessageType.INFO, this.keyResultSuccess);
				}
				
				// Without a result callback, the shop stays open after a purchase; with one, the
				// screen returns first and then reports.
				if (this.onResult != null) {
					
					this.FlowHideFunctionReturn();
					this.onResult(result);
					
				}
			});

			// On the first opening without any purchase, the PlayerPrefs flag limits this block to
			// once per device, and a sale of 86400 seconds (24 hours) is started.
			if (PurchasesManager.IsAnyPurchase() == false && PlayerPrefs.GetInt("Temp.OpenShop", 0) == 0) {
				PlayerPrefs.SetInt("Temp.OpenShop", 1);
				NetworkManager.OpenShop();
				PurchasesManager.SetSecondsForSale(60 * 60 * 24);
			}
			
			// The event label is the layout summary plus the direct-buy product id, or null when
			// there is none.
			AnalyticsPlugin.SendEvent("Shop", "Shop Opened", this.shopLayout.ToString(), this.shopLayout.directBuyProduct != null ? this.shopLayout.directBuyProduct.id : null);
		}

		public override void OnHideBegin() {
			base.OnHideBegin();
			
			this.FlowFunctionReturn();
		}
		
		public override void OnHideEnd() {
			base.OnHideEnd();
			this.onClose = null;
			this.onResult = null;
		}

		/// <summary>
		/// Returns null, so the selector added on console input gets no default target.
		/// </summary>
		public IWindowNavigation GetNavigationDefault() {
			return null;
		}

		/// <summary>
		/// Runs the caller's close callback before the window's standard back behaviour.
		/// </summary>
		public void OnBackButton() {
			if (this.onClose != null) this.onClose();
			this.events.backButtonBehaviour.Call();
		}
		#region Base methods
		#endregion
	}
}
