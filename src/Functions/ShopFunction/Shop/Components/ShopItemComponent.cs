/*
 * A single product tile. SetInfo binds the tile to a product and its owning ShopComponent, wires
 * the terms, policy, learn-more and flip buttons, routes the tile's own click to root.Buy, and
 * then refreshes the tile. UpdateInfo shows the cost and purchased state and enables the tile only
 * for an enabled, unbought product. UpdateSale and UpdateSaleTime show a sale price with a
 * countdown and hide the sale once the countdown reaches zero. From OnShowBegin to OnHideEnd, the
 * tile is registered with PurchasesManager for sale-time updates.
 */
#region Namespace
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Functions.RateUs.Result;
using ME;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI;
#endregion
namespace BRINOLIO.Functions.ShopFunction.Shop.Components {
	public class ShopItemComponent : ButtonComponent {
		#region Variables
		public LayoutElement contentSize;
		
		public RectTransform highlightRect;
		
		public Image highlightColor;
		
		public WindowComponent notPurchasedContainer;
		
		public WindowComponent purchasedContainer;
		
		public TextComponent cost;
		
		public WindowComponent sale;
		
		public TextComponent saleCost;
		
		public TextComponent timer;
		
		public ButtonComponent learnMore;
		public LocalizationKey learnMoreUrl;
		
		public ButtonComponent moreInfoOpen;
		
		public ButtonComponent moreInfoClose;
		
		public WindowComponent container;
		
		public WindowComponent dataContent;
		
		public WindowComponent moreInfoContent;
		
		public LocalizationKey keyTOSLink;
		public LocalizationKey keyPolicyLink;
		
		public ButtonComponent tos;
		
		public ButtonComponent policy;
		
		#endregion
		private ProductTO product;
		/// <summary>
		/// Used by OnPurchase, so SetInfo must run before the tile can be clicked.
		/// </summary>
		private ShopComponent root;

		public void SetInfo(ShopComponent root, ProductTO product) {
			
			this.root = root;
			this.product = product;

			if (this.tos != null) this.tos.SetCallback(this.OpenTOS);
			if (this.policy != null) this.policy.SetCallback(this.OpenPolicy);

			// Opens a localized URL formatted with the server user id and an MD5 hash of that id,
			// with a marker appended when the fetched product is purchased.
			if (this.learnMore != null) this.learnMore.SetCallback(() => {

				PurchasesManager.GetProduct("com.zw.brinolio.a.royal", prod => {

					var purchased = PurchasesManager.IsPurchased(prod);
					var userId = SocialUtils.GetActive().GetLocalProfile().serverUserId;
					Application.OpenURL(LocalizationSystem.Get(this.learnMoreUrl, userId, MathEncrypt.Md5(userId + (purchased == true ? "_is_backer_" : string.Empty))));

				});

			});

			if (this.moreInfoOpen != null) {
				this.moreInfoOpen.SetCallback(() => {

					// Cancels any flip still running on this tile, so opening and closing never
					// animate at the same time.
					TweenerGlobal.instance.removeTweens(this);

					// Rotates the card from 0 to 180 degrees on Y over 0.5 seconds. At value 0.5
					// the card is edge-on at 90 degrees, so the faces are swapped there. The -1 X
					// scale mirrors the back so its content reads correctly. The visibility check
					// stops elastic overshoot from swapping the faces more than once.
					TweenerGlobal.instance.addTween(this.container.transform, 0.5f, 0f, 1f).tag(this).ease(ME.Ease.InOutElastic).onUpdate((x, value) => {

						// Skips the frame if the animated transform no longer exists.
						if (x == null) return;

						x.localRotation = Quaternion.Euler(0f, value * 180f, 0f);

						if (value >= 0.5f) {

							if (this.dataContent.IsVisibleSelf() == true) {

								x.localScale = new Vector3(-1f, 1f, 1f);
								this.dataContent.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
								this.moreInfoContent.Show(AppearanceParameters.Default().ReplaceImmediately(true));

							}

						}

					});

				});
				this.moreInfoClose.SetCallback(() => {

					TweenerGlobal.instance.removeTweens(this);

					// The reverse of the opening flip: the faces swap back when the value falls to
					// 0.5 or below.
					TweenerGlobal.instance.addTween(this.container.transform, 0.5f, 1f, 0f).tag(this).ease(ME.Ease.InOutElastic).onUpdate((x, value) => {

						if (x == null) return;

						x.localRotation = Quaternion.Euler(0f, value * 180f, 0f);

						if (value <= 0.5f) {

							if (this.dataContent.IsVisibleSelf() == false) {

								x.localScale = new Vector3(1f, 1f, 1f);
								this.dataContent.Show(AppearanceParameters.Default().ReplaceImmediately(true));
								this.moreInfoContent.Hide(AppearanceParameters.Default().ReplaceImmediately(true));

							}

						}


					});

				});
			}

			// Clicking the tile itself starts the purchase through the root component.
			this.SetCallback(this.OnPurchase);

			this.UpdateInfo();

		}

		void OpenTOS() {
			Application.OpenURL(LocalizationSystem.Get(keyTOSLink));
		}

		void OpenPolicy() {
			Application.OpenURL(LocalizationSystem.Get(keyPolicyLink));
		}

		public override void OnShowBegin() {
			base.OnShowBegin();
			
			// Paired with the unregister in OnHideEnd, so only visible tiles receive sale-time
			// ticks.
			PurchasesManager.RegisterSecondsForSale(this.UpdateSaleTime);
		}

		public override void OnHideEnd() {
			base.OnHideEnd();

			PurchasesManager.UnregisterSecondsForSale(this.UpdateSaleTime);
		}

		public void UpdateInfo() {
			var t = true;
			var purchased = this.IsPurchased();

			var costStr = PurchasesManager.GetCost(this.product);
			// The cost text is set only when a cost is available; otherwise the previous text
			// stays.
			if (this.cost != null && costStr != null) this.cost.SetText(costStr);
			
			if (this.purchasedContainer != null) this.purchasedContainer.ShowHide(purchased == t);
			if (this.notPurchasedContainer != null) this.notPurchasedContainer.ShowHide(!purchased);
			
			// The tile stays clickable only when the product is enabled and not yet bought.
			this.SetEnabledState(this.product.enabled == true && !purchased);
			this.UpdateSale();
		}

		/// <summary>
		/// For an unbought product, this shows the sale price and sale container. The following
		/// time check then hides that container again if the sale has already expired.
		/// </summary>
		public void UpdateSale() {
			
			var hasPurchased = this.IsPurchased();
			if (hasPurchased == false) {
				var s = PurchasesManager.GetCostSale(this.product);
				if (this.sale != null) {
					this.UpdateSaleTime();
					this.saleCost.SetText(s);
					this.sale.Show();
				}
			}
			// Also runs for purchased products, so the timer text is refreshed and an expired sale
			// is hidden in every case.
			this.UpdateSaleTime();
			
		}

		public void UpdateSaleTime() {
			var timeLeft = PurchasesManager.GetSecondsForSale();
			if (this.timer != null) {
				this.timer.SetValue(timeLeft);
			}
			// Zero or negative time hides the sale; it is shown again only by UpdateSale.
			if (timeLeft <= 0 && this.sale != null) this.sale.Hide();
		}

		public Boolean IsPurchased() {
			return PurchasesManager.IsPurchased(this.product);
		}

		void OnPurchase() {
			this.root.Buy(this.product);
		}

		#region Base methods

		#endregion
	}
}
