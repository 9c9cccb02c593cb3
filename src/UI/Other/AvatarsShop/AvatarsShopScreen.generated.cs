/*
 * Lists the avatar-border products that the local profile does not yet own and lets the user buy
 * one through the shop flow. Each show refreshes the list. A successful purchase adds the border
 * to the local profile and refreshes again, so the bought item drops out of the list.
 */
using UnityEngine;
using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Mobile.ShopConfirmation;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.AvatarsShop {
public class AvatarsShopScreen : AvatarsShopScreenBase {
	BRINOLIO.Other.AvatarsShop.Components.AvatarsShopComponent shop;
	UnityEngine.UI.Windows.Components.ButtonComponent closeButton;
	UnityEngine.UI.Windows.Components.ProgressComponent loader;

	public override void OnInit() {
		base.OnInit();

		this.GetLayoutComponent(out this.loader, LayoutTag.Tag0);
		this.loader.showOnStart = false;
		this.GetLayoutComponent(out this.shop, LayoutTag.Tag0);
		this.GetLayoutComponent(out this.closeButton, LayoutTag.Tag0);
		this.closeButton.SetCallback(() => { this.events.backButtonBehaviour.Call(); });
	}
	public override void OnShowBegin() {
		base.OnShowBegin();
		this.Refresh();
	}

	public void Refresh() {
		this.loader.Show();
		PurchasesManager.GetProductAvatarBorders(products => {
			if(products != null) {
				var bordersBought = SocialUtils.GetActive().GetLocalProfile(0).availableAvatarBorders;
				// Filters out borders already owned. For example, products with borderIds 1, 2 and
				// 3 with 2 owned leave 1 and 3.
				var productsAvailable = products.Where(x => !bordersBought.Contains(x.borderId)).ToArray();
				this.shop.SetInfo(productsAvailable, this.OnBuy);
			} else this.shop.SetInfo(null, null);
			// Hidden once the fetch callback runs, whether or not products arrived.
			this.loader.Hide();
		});
	}

	private void OnBuy(ProductAvatarBorderTO product) {
		this.FlowFunctionShopFunction(new ShopLayout() { directBuy = true, directBuyProduct = product }, result => {
			if (result) {
				SocialUtils.GetActive().GetLocalProfileForEdit(0).AddAvailableAvatarBorder(product.borderId);
				this.Refresh();
			}
		});
	}
}
}
