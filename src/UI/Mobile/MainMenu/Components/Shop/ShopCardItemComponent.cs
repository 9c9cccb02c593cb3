/*
 * Draws one card offer in the shop: the hero's card front, the skill icon, an optional price, and
 * how many cards of that skill the hero holds against the cost at its level. prevCount remembers
 * the count shown last. A later SetProgress then animates from the old count to the new one, while
 * the first call, or a call with immediately set, jumps straight to the current count.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Shop
{
    public class ShopCardItemComponent : ButtonComponent
    {
        // PARAMETERS
        public ImageComponent heroIcon;
        public ImageComponent icon;
        public TextComponent price;
        public TextComponent progressValue;
        public ProgressComponent progress;
        public IconSize iconSize = IconSize.Normal;
        // PRIVATE MEMBERS
        ProfileHero profileHero;
        int skillIndex;
        int prevCount = -1;

        public void SetInfo(IProfile profile, ProfileShop.CardItem data, bool immediately = false)
        {
            profileHero = profile.GetHeroItem(data.heroId);
            // skillId starts at 1; the skills array and the card counts are indexed from 0.
            skillIndex = data.skillId - 1;
            var skill = profileHero.info.skills[skillIndex].GetSkill();
            // ICON
            heroIcon.SetImage(profileHero.info.GetCardFront(skillIndex));
            icon.SetImage(skill.GetIcon(iconSize));
            if(price != null) price.SetValue(data.GetPrice());
            // Resetting prevCount makes SetProgress treat this as a first draw with no gained
            // cards.
            if (immediately) prevCount = -1;
            SetProgress(immediately);
        }

        public void SetProgress(bool immediately)
        {
            int count = profileHero.GetCardsCount(skillIndex);
            // Example: prevCount 3 and count 5 give newCardsCount 2; with prevCount at -1 it is 0.
            int newCardsCount = prevCount < 0 ? 0 : count - prevCount;
            prevCount = count;
            var cardsCost = CraftManager.GetCardsCost(profileHero.level);
            // A cost of 0 or less shows a hyphen instead of a maximum, and a full bar.
            var cardsMax = cardsCost <= 0 ? TextComponent.GetHyphenSymbol() : cardsCost.ToString();
            progressValue.SetText(string.Format("{0}/{1}", count - newCardsCount, cardsMax));
            if (!immediately)
            {
                // Stops an earlier count tween on this item so it can't overwrite the new text.
                TweenerGlobal.instance.removeTweens(this);
                TweenerGlobal.instance.addTween(this, progress.duration, 1, 0)
                    .tag(this)
                    .onUpdate((obj, value) =>
                    {
                        if (obj == null) return;
                        // At value 1 the text shows the old count and at value 0 the full count,
                        // so with cost 10 it moves from 3/10 to 5/10.
                        progressValue.SetText(string.Format("{0}/{1}", count - Mathf.RoundToInt(newCardsCount * value), cardsMax));
                    });
            }
            if (immediately)
            {
                progress.SetValue(cardsCost <= 0 ? 1f : (float)count / cardsCost, true);
            }
            else
            {
                // The bar is set with true to the old fraction, 0.3 for 3 of 10, then with false
                // to the new one, 0.5 for 5 of 10.
                progress.SetValue(cardsCost <= 0 ? 1f : (float)(count - newCardsCount) / cardsCost, true);
                progress.SetValue(cardsCost <= 0 ? 1f : (float)count / cardsCost, false);
            }
        }
    }
}
