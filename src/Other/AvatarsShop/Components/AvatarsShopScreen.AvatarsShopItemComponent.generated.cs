/*
 * Extends the avatar-border customization item with a price label and a price button. SetInfo must
 * run before either SetCallback override, because SetInfo fetches the cost button that the
 * overrides forward callbacks to.
 */
using UnityEngine;
using BRINOLIO.Managers;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.ServerApi;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.Other.AvatarsShop.Components {
public class AvatarsShopItemComponent : BRINOLIO.Menu.ProfilePopup.Components.CustomizationItemAvatarBorderComponent {
	public LinkerComponent costLinker;

	private UnityEngine.UI.Windows.Components.ButtonComponent costButton;

	public void SetInfo(ProductTO product, int itemId, AvatarsManager.Type type) {
		this.costLinker.Get<ITextComponent>().SetText(PurchasesManager.GetCost(product));
		this.costLinker.Get<ButtonComponent>(ref this.costButton);

		this.SetInfo(itemId, type);
	}

	/// <summary>
	/// The callback goes to the price button and is also passed to the base SetCallback, whose
	/// result is returned.
	/// </summary>
	public override IButtonComponent SetCallback(System.Action callback) {
		this.costButton.SetCallback(callback);
		return base.SetCallback(callback);
	}

	public override IButtonComponent SetCallback(System.Action<UnityEngine.UI.Windows.Components.ButtonComponent> callback) {
		this.costButton.SetCallback(callback);
		return base.SetCallback(callback);
	}
}
}
