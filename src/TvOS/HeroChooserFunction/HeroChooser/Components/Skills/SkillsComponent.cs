/*
 * Lists a hero's skills. SkillsComponent creates one SkillItemComponent per skill of the given
 * hero, fills it with that skill's normal-size icon, title and description, then shows it.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.TopMenu;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.TvOS.HeroChooserFunction.HeroChooser.Components.Skills {
    public class SkillItemComponent : WindowComponent {

        public ImageComponent icon;
        public TextComponent header;
        public TextComponent description;

        public void SetInfo(BRINOLIO.Database.EnergySkills.SkillData info) {

            this.icon.SetImage(info.GetIcon(IconSize.Normal));
            this.header.SetText(info.title);
            this.description.SetText(info.description);

        }

    }

    public class SkillsComponent : ListComponent {

        public void SetInfo(HeroInfo info, ProfileHero profileHero) {

            // The item count equals info.skills.Length, and each item index maps to the skill at
            // the same position.
            this.SetItems<SkillItemComponent>(info.skills.Length, (item, index) => {

                item.SetInfo(info.skills[index].GetSkill());
                item.Show();

            });
            
        }

    }

}
