/*
 * Shows one chest slot from the local profile: the chest icon at the configured size, the slot's
 * seconds value, and the gold and card ranges the chest can give. CraftManager supplies both
 * ranges by the chest's clientId.
 */
namespace BRINOLIO.UI.Mobile.Craft.StartChest.Components {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;

    public class ChestComponent : WindowComponent {

        public ImageComponent icon;
        public TextComponent time;
        public TextComponent goldInChest;
        public TextComponent cardsInChest;
        public IconSize iconSize = IconSize.Normal;

        public void SetInfo(ILocalProfile profile, ProfileChests.SlotChest profileChest) {

            var chestInfo = ChestsManager.GetItem(profileChest.clientId);

            var time = profileChest.GetSeconds();

            this.icon.SetImage(chestInfo.GetIcon(this.iconSize));
            this.time.SetValue(time);
            var gold = CraftManager.GetChestGoldRange(profileChest.clientId);
            // The format order {0}{2}{1} puts the hyphen symbol between min and max, so 20 and 40
            // show as 20, the symbol, then 40.
            this.goldInChest.SetText(string.Format("{0}{2}{1}", gold.min, gold.max, TextComponent.GetHyphenSymbol()));
            
            var card = CraftManager.GetChestCardsRange(profileChest.clientId);
            this.cardsInChest.SetText(string.Format("{0}{2}{1}", card.min, card.max, TextComponent.GetHyphenSymbol()));

        }

    }

}
