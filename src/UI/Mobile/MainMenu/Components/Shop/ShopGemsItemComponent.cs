/*
 * Fills one gem pack button. Icon and title come from PurchasesManager by the pack's client id,
 * the price text from PurchasesManager.GetCost, and the best-price and most-popular badges show
 * only when the pack's flags are set.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Shop
{
    public class ShopGemsItemComponent : ButtonComponent
    {
        // PARAMETERS
        public ImageComponent icon;
        public TextComponent value;
        public TextComponent description;
        public TextComponent price;
        public WindowComponent mostPopular;
        public WindowComponent bestPrice;

        public IconSize iconSize = IconSize.Normal;

        public void SetInfo(ProductGemsTO data)
        {
            var shopInfo = PurchasesManager.GetInfo(data.clientId);
            bestPrice.ShowHide(data.bestPrice);
            mostPopular.ShowHide(data.mostPopular);
            icon.SetImage(shopInfo.GetIcon(iconSize));
            price.SetText(PurchasesManager.GetCost(data));
            description.SetText(shopInfo.title);
            // The gem amount is passed as a number, while the price is set as already formatted
            // text.
            value.SetValue(data.gemsValue);
        }
    }
}
