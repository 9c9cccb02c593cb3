/*
 * Skill tab page: shows the title and description of the skill in the given slot and lists its
 * upgrade parameters. Each parameter is paired with the same parameter at the hero's next level,
 * so its row can show the change.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class TabContentSkillComponent : TabContentComponent {
        #region components
        public TextComponent caption;
        public TextComponent description;
        public ListComponent parameters;
        #endregion

        #region base calls
        public override void SetInfo(IProfile profile, ProfileHero profileHero, int skillSlotIndex) {
            base.SetInfo(profile, profileHero, skillSlotIndex);

            var heroInfo = profileHero.info;
            // When no info comes back for the next level, every row gets null and shows no change.
            var nextInfo = HeroesManager.GetInfo(heroInfo.clientId, profileHero.level + 1);
            var nextSkillItem = nextInfo == null ? null : nextInfo.skills[skillSlotIndex];
            var skillItem = heroInfo.skills[skillSlotIndex];

            var skill = skillItem.GetSkill();

            this.caption.SetText(skill.title);
            this.description.SetText(skill.description);
            this.parameters.SetItems<SkillParameterItemComponent>(skillItem.upgradeDescriptions.Length, (item, index) => {
                // Rows are matched by index across both levels, and even indices get the alternate
                // background.
                item.SetInfo(skillItem.upgradeDescriptions[index],
                             nextSkillItem == null ? null : nextSkillItem.upgradeDescriptions[index],
                             index % 2 == 0);
            });
        }
        #endregion
    }
}
