/*
 * Shows the starter pack offer. SetInfo stores the pack and writes its gold, gems, cards and store
 * price, and the caption and description are looked up from the pack's localization keys. Those
 * two texts are written again whenever the language changes, and Update rewrites the remaining
 * sale time on each call.
 */
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Shop
{
    public class ShopStarterPackButtonComponent : ButtonComponent
    {
        // PARAMETERS
        public TextComponent goldValue;
        public TextComponent gemsValue;
        public TextComponent cardsValue;
        public TextComponent time;
        public TextComponent price;
        public TextComponent caption;
        public TextComponent description;
        // PRIVATE MEMBERS
        ProductStarterPackTO data;

        // METHODS
        public void SetInfo(ProductStarterPackTO data)
        {
            this.data = data;
            goldValue.SetValue(data.gold);
            gemsValue.SetValue(data.gems);
            cardsValue.SetValue(data.cards);
            price.SetText(PurchasesManager.GetCost(data));
            DoLocalization();
        }

        public override void OnLocalizationChanged()
        {
            base.OnLocalizationChanged();
            DoLocalization();
        }

        public void DoLocalization()
        {
            // The language can change before SetInfo has supplied a pack, and then there are no
            // keys to look up.
            if (data == null) return;
            caption.SetText(LocalizationSystem.Get(data.captionKey));
            description.SetText(LocalizationSystem.Get(data.descriptionKey));
        }

        public void Update()
        {
            // Reads the seconds left from PurchasesManager on each call instead of counting down
            // locally.
            time.SetValue(PurchasesManager.GetStarterPackSecondsForSale());
        }
    }
}
