/*
 * Shows a hero's souls as "have/value", where value is what GetSoulsByLevel returns for the hero's
 * current level. It also sets the soul icon and its background from the hero info.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class SoulsComponent : WindowComponent {
        #region components
        public ImageComponent icon;
        public ImageComponent iconBack;
        public TextComponent value;
        #endregion

        #region public methods
        public void SetInfo(ProfileHero profileHero) {
            var heroItem = HeroesManager.GetItem(profileHero.info.clientId);
            this.value.SetText(string.Format("{0}/{1}", profileHero.souls, heroItem.GetSoulsByLevel(profileHero.level)));
            this.icon.SetImage(profileHero.info.soulIcon);
            this.iconBack.SetImage(profileHero.info.soulIconBack);
        }
        #endregion
    }
}
