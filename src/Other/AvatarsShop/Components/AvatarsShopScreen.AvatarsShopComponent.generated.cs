/*
 * Fills a list with one shop item per avatar-border product and wires each item's buy action to
 * onBuy with that item's product.
 */
using UnityEngine;
using BRINOLIO.Managers;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.ServerApi;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.Other.AvatarsShop.Components {
public class AvatarsShopComponent : UnityEngine.UI.Windows.WindowComponent {
	public ListComponent list;

	public void SetInfo (ProductAvatarBorderTO[] avatarBorders, System.Action<ProductAvatarBorderTO> onBuy) {
		this.list.BeginLoad();
		if(avatarBorders != null) {
			this.list.SetItemsAsync<AvatarsShopItemComponent>(avatarBorders.Length, () => {
				this.list.EndLoad();
			}, (item, index) => {
                var product = avatarBorders[index];
				item.SetInfo(product, product.borderId, AvatarsManager.Type.Border);
				item.SetCallback(() => {
					onBuy(product);
				});
			});
		} else {
			// A null array creates no items but still ends the load begun above.
			this.list.EndLoad();
		}
	}
}
}
