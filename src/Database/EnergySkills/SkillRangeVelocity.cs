/*
 * Changes rangeVelocity only on items filtered by SkillUnitsFilter. For example, Multiply with
 * velocity 2 turns a velocity of 1.5 into 3.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Database.EnergySkills.Filters;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillRangeVelocity : SkillDataModificatorBase {

        public float velocity;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                // Any other filter type, and a null filter, fails the type test and is skipped.
                if (!(item.filter is SkillUnitsFilter)) continue;
                ((SkillUnitsFilter)item.filter).rangeVelocity =
                    Operate(((SkillUnitsFilter)item.filter).rangeVelocity, this.velocity, this.operation);
            }
        }

    }
}
