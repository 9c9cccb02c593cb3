/*
 * Keeps the skill modificators attached to one IModifiable as two parallel lists, skill ids and
 * modificators, where the same index in both lists is one entry. AddSkill appends and applies,
 * while RemoveSkill and AdvanceTick revert and remove. Clear and OnUnitLost walk the entries from
 * newest to oldest. The instance is not stored, so each call that applies or reverts takes it as
 * an argument.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class SkillModificators<T> where T : ModificatorBase {
        public List<long> skills = new List<long>();
        public List<T> skillsModificators = new List<T>();

        public void CopyFrom(SkillModificators<T> skillModificators) {
            // Ids are copied into a new list and each modificator is cloned, so later adds or
            // removals on either side do not affect the other. A Clone of another type becomes
            // null through the as cast.
            skills = skillModificators.skills.ToList();
            this.skillsModificators.Clear();
            foreach (var modificator in skillModificators.skillsModificators) {
                this.skillsModificators.Add(modificator.Clone() as T);
            }
        }

        public void AddSkill<TInstance>(TInstance instance, SkillInfo skillInfo, T modificator) where TInstance : IModifiable {
            // There is no duplicate check: adding the same skill twice keeps two entries. Apply
            // runs after both lists are updated.
            skills.Add(skillInfo.id);
            skillsModificators.Add(modificator);

            modificator.Apply(instance);
        }

        public void RemoveSkill<TInstance>(TInstance instance, SkillInfo skillInfo) where TInstance : IModifiable {
            // Removes only the first entry with this id; an absent id returns without reverting
            // anything.
            var index = skills.IndexOf(skillInfo.id);
            if (index < 0) {
                return;
            }

            var m = skillsModificators[index];
            m.Revert(instance);

            skills.RemoveAt(index);
            skillsModificators.RemoveAt(index);
        }

        public bool ContainsSkill(SkillInfo skillInfo) {
            return skills.Contains(skillInfo.id);
        }

        public bool ContainsType<TSkill>() where TSkill : ModificatorBase {
            for (int i = 0, count = skillsModificators.Count; i < count; i++) {
                if (skillsModificators[i] is TSkill) {
                    return true;
                }
            }
            return false;
        }

        public TSkill FirstOrDefaultSkill<TSkill>() where TSkill : T {
            for (int i = 0, count = skillsModificators.Count; i < count; i++) {
                TSkill skillModificator = skillsModificators[i] as TSkill;
                if (skillModificator != null) {
                    return skillModificator;
                }
            }
            return default(TSkill);
        }

        public IEnumerable<TSkill> SkillsOfType<TSkill>() where TSkill : T {
            return skillsModificators.OfType<TSkill>();
        }

        public void Clear<TInstance>(TInstance instance) where TInstance : IModifiable {
            // Reverts every entry, newest first, but leaves both lists unchanged.
            for (int i = skillsModificators.Count - 1; i >= 0; i--) {
                var m = skillsModificators[i];
                m.Revert(instance);
            }
        }

        public void AdvanceTick<TInstance>(TInstance instance, float deltaTime) where TInstance : IModifiable {
            // Walks backwards so RemoveAt only shifts entries already visited. A false from a
            // modificator's AdvanceTick reverts it and removes it from both lists.
            for (int i = skillsModificators.Count - 1; i >= 0; i--) {
                var m = skillsModificators[i];
                if (m.AdvanceTick(deltaTime)) {
                    continue;
                }

                m.Revert(instance);
                skills.RemoveAt(i);
                skillsModificators.RemoveAt(i);
            }
        }

        public void OnUnitLost(Gameplay.Player player) {
            for (int i = skillsModificators.Count - 1; i >= 0; i--) {
                var m = skillsModificators[i];
                m.OnUnitLost(player);
            }
        }
    }
}
