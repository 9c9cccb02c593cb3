/*
 * Fills the upgrade result panel for one hero: the hero's title goes in the header, its main
 * texture in the image, and its level in the keyNewLevel localized text. HeroUpgradedScreen calls
 * it each time it shows.
 */
namespace BRINOLIO.UI.Mobile.Craft.HeroUpgraded.Components {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine;

    public class HeroComponent : WindowComponent {

        public TextComponent header;
        public ImageComponent image;
        public TextComponent level;

        public LocalizationKey keyNewLevel;

        public void SetInfo(ProfileHero profileHero) {

            this.header.SetText(profileHero.info.title);

            this.image.SetImage(profileHero.info.mainTextureResource);

            this.level.SetText(this.keyNewLevel, profileHero.level);

        }

    }

}
