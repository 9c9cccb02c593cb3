/*
 * Steal-skill modificator for players. Use fails when the base use fails or when the owner already
 * holds another modificator of this kind. When another modificator of the same owner is used with
 * skill data equal to stolenSkillData, the slot icon is reset to the element's own skill, and the
 * stored skill is cast by the owner and cleared before the skill element is deactivated. Icon
 * changes go to both the owner's hero view and the hero skills panel when it shows the owner.
 */
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.Character.Chooser;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Gameplay.HUD;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PlayersStealSkill : SkillPlayersModificatorInfoBase
    {
        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public class Modificator : PlayersModificatorBase
        {
            /// <summary>
            /// Skill data held until it is cast; cleared after casting.
            /// </summary>
            private SkillData stolenSkillData;

            public Modificator(SkillModificatorInfoBase infoBase)
                : base(infoBase)
            { }

            public override ModificatorBase Clone()
            {
                var result = base.Clone() as Modificator;
                if (result == null) return null;

                // The reference is shared with the clone, not copied.
                result.stolenSkillData = this.stolenSkillData;

                return result;
            }

            protected override bool Use()
            {
                if (base.Use() == false) return false;

                // Any other instance on the same owner blocks this use, so only one steal is
                // active per owner.
                var lastModificator = this.owner.GetFirstOrDefaultModificator<Modificator>(x => x != this);
                if (lastModificator != null) return false;

                return this.StealSkill();
            }

            private bool StealSkill()
            {
                return true;
            }

            private void ChangeSkillIcon(SkillItem item)
            {
                var ui = Battle.current.GetRoot().GetWindow<GameplayScreen>();
                var hud = ui.GetHUD();
                var heroInfoComponent = hud.activeHeroViews.FirstOrDefault(x => x.player == this.owner);
                // The slot position comes from the skill element's index and is used for both HUD
                // widgets.
                var i = this.skillElement.index;
                HeroSkillsComponent playerSkills;
                HeroSkillComponent skill;

                if (heroInfoComponent != null)
                {
                    playerSkills = heroInfoComponent.GetPlayerSkills();
                    skill = playerSkills.GetItem<HeroSkillComponent>(i);
                    if (skill != null)
                    {
                        skill.SetInfo(item);
                        skill.UpdateSkillImages();
                    }
                }
                
                var heroSkillsComponent = hud.GetHeroSkillsComponent();
                // The skills panel is touched only when it exists and shows this owner.
                if (heroSkillsComponent == null || heroSkillsComponent.owner != this.owner) return;
                    skill = heroSkillsComponent.GetItem<HeroSkillComponent>(i);
                    if (skill != null)
                    {
                        skill.SetInfo(item);
                        skill.UpdateSkillImages();
                    }
            }

            public override void OnAnotherModificatorUsed(ModificatorBase modificator)
            {
                base.OnAnotherModificatorUsed(modificator);

                if (modificator.owner != this.owner) return;
                // Only modificators of this owner whose skill data matches the stored one trigger
                // the stolen cast.
                if (modificator.skillElement.skillItem.skillData != this.stolenSkillData) return;

                this.UseStolenSkill();
            }

            private bool UseStolenSkill()
            {
                // The icon is reset even when nothing is stored.
                this.ChangeSkillIcon(this.skillElement.skillItem);

                if (this.stolenSkillData == null) return false;

                var skillData = this.stolenSkillData;
                this.owner.UseSkill(skillData);
                // Cleared right after casting, so the same stored skill cannot be cast twice.
                this.stolenSkillData = null;
                this.skillElement.Deactivate(this);
                
                return false;
            }
        }
    }
}
