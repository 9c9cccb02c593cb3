/*
 * Changes the time of timeout deactivation conditions, but only on items that spend energy. Other
 * items and other condition types are untouched.
 */
using System.Linq;
using BRINOLIO.Database.EnergySkills.Conditions;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillTimeout : SkillDataModificatorBase {

        public Operation operation = Operation.Set;
        public float time;

        public override void Apply(SkillData skill) {
            var items = skill.items.Where(x => x.isSpendsEnergy).ToList();
            for (var i = 0; i < items.Count; ++i) {
                var item = items[i];
                // OfType keeps subclasses of the timeout condition and drops null entries. ToList
                // takes a snapshot before any times are written.
                var timeoutConditions = item.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>().ToList();
                for (var j = 0; j < timeoutConditions.Count; ++j) {
                    var condition = timeoutConditions[j];
                    condition.time = Operate(condition.time, this.time, this.operation);
                }
            }
        }
    }
}
