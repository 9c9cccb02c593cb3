/*
 * Changes inRange on items whose filter is a points or units filter, combining range with the
 * current value through the chosen operation.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Database.EnergySkills.Filters;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillRange : SkillDataModificatorBase {

        public float range;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                // Players filters, other filter types and null filters fail both type tests and
                // are skipped.
                if (item.filter is SkillPointsFilter) {
                    ((SkillPointsFilter)item.filter).inRange = Operate(((SkillPointsFilter)item.filter).inRange, range, this.operation);
                } else if (item.filter is SkillUnitsFilter) {
                    ((SkillUnitsFilter)item.filter).inRange = Operate(((SkillUnitsFilter)item.filter).inRange, range, this.operation);
                }
            }
        }

    }
}
