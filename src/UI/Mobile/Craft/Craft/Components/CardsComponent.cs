/*
 * Fills the card slots in order, so array element i shows skill slot i of the given hero; the
 * length of the array sets how many skills are shown.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class CardsComponent : WindowComponent {
        #region components
        public CardItemComponent[] cards;
        #endregion

        #region public methods
        public void SetInfo(ILocalProfile profile, ProfileHero profileHero) {
            for (var i = 0; i < this.cards.Length; ++i) {
                var skillSlotIndex = i;
                this.cards[i].SetInfo(profile, profileHero, skillSlotIndex);
            }
        }
        #endregion
    }
}
