/*
 * Fills one skill card. It sets the card's front image and skill icon, and shows the cards owned
 * against the card cost for the hero's current level. A sale marker appears when the shop offers
 * cards for this hero and skill.
 */
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class CardItemComponent : WindowComponent {
        #region components
        public ImageComponent image;
        public ImageComponent icon;
        public ProgressComponent progress;
        public TextComponent progressValue;
        public TextComponent sale;
        #endregion

        #region public methods
        public void SetInfo(ILocalProfile profile, ProfileHero profileHero, int skillSlotIndex) {
            var heroLevel = profileHero.level;
            var cardsCount = profileHero.GetCardsCount(skillSlotIndex);
            var cardsLevel = CraftManager.GetCardsCost(heroLevel);
            // A cost of zero or less is shown as a hyphen with a full progress bar, and the
            // division is skipped.
            var cardsValue = cardsLevel <= 0 ? TextComponent.GetHyphenSymbol() : cardsLevel.ToString();

            this.image.SetImage(profileHero.info.GetCardFront(skillSlotIndex));
            this.icon.SetImage(profileHero.info.skills[skillSlotIndex].GetSkill().GetIcon(IconSize.Normal));
            this.progress.SetValue(cardsLevel <= 0 ? 1f : cardsCount / (float)cardsLevel);
            this.progressValue.SetText(string.Format("{0}/{1}", cardsCount, cardsValue));

            var cards = profile.shop.GetCards();
            // Shop card skill ids are one-based, so slot 0 matches skillId 1.
            var isSale = cards.Any(x => x.heroId == profileHero.info.clientId && x.skillId == (skillSlotIndex + 1));
            this.sale.ShowHide(isSale);
        }
        #endregion
    }
}
