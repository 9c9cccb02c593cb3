/*
 * Tab button for the craft screen. When a hero level view is linked, it shows the hero's level and
 * whether an upgrade is available. For a skill slot of zero or more, it uses that skill's icon at
 * skillIconSize as the button image.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class TabItemComponent : ButtonComponent {
        #region components
        public LinkerComponent heroLevelLinker;
        private HeroLevelComponent heroLevel;
        #endregion

        #region variables
        public IconSize skillIconSize = IconSize.Normal;
        #endregion

        #region public methods
        public void SetInfo(IProfile profile, ProfileHero profileHero, int skillSlotIndex = -1) {
            var heroInfo = profileHero.info;
            var heroLevel = profileHero.level;

            if (this.heroLevelLinker != null) {
                // Resolves the linked HeroLevelComponent into the private field; the field may
                // still be null afterwards, which the next line checks.
                this.heroLevelLinker.Get(ref this.heroLevel);
                if (this.heroLevel != null) {
                    var isUpgrade = profileHero.IsUpgradeAvailable();
                    this.heroLevel.SetInfo(heroInfo, heroLevel, isUpgrade);
                }
            }

            if (skillSlotIndex >= 0) {
                var skill = heroInfo.skills[skillSlotIndex].GetSkill();
                this.SetImage(skill.GetIcon(this.skillIconSize));
            }
        }
        #endregion
    }
}
