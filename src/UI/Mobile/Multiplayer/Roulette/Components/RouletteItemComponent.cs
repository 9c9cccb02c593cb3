/*
 * Represents one wheel sector. It shows the hero's soul icon with an x1 label, or, when that
 * hero's souls are at maximum in the local profile, the gold icon with a hyphen until SetGold
 * supplies the amount. Its angleFrom and angleTo bound the sector for landing and selection.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components
{
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using UI_WP_L = UI_WP.Localization;

    public class RouletteItemComponent : UI_WC.ImageComponent
    {
        /// <summary>
        /// Sector bounds in degrees: RouletteLayoutComponent.GetItemByDirection compares them with
        /// a signed angle between -180 and 180, and RouletteComponent picks a landing angle between
        /// them.
        /// </summary>
        public float angleFrom;
        public float angleTo;

        /// <summary>
        /// Images that RouletteLayoutComponent tints with the hero's race colour.
        /// </summary>
        public UnityEngine.UI.Image[] colorIndeces;
        public UI_WC.TextComponent value;
        public HeroInfo heroInfo;

        /// <summary>
        /// Set by SetInfo; SetGold changes the label only when this is true.
        /// </summary>
        private bool isGold;

        public void SetInfo(HeroInfo heroInfo, Sprite goldIcon)
        {
            this.heroInfo = heroInfo;

            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            // The local profile must hold an item for this hero, since its souls state is read
            // without a null check.
            var item = localProfile.GetHeroItem(heroInfo);
            if (item.IsSoulsMax() == false)
            {
                this.SetImage(heroInfo.soulIcon);
                this.value.SetText("x1");
                this.isGold = false;
            }
            else
            {
                this.SetImage(goldIcon);
                this.value.SetHyphenSymbol();
                this.isGold = true;
            }
        }

        public void SetGold(int value)
        {
            if (this.isGold == true)
            {
                this.value.SetValue(value);
            }
        }

    }
}
