/*
 * Changes effect durations on every modificator of the skill that implements
 * IModifiableEffectDuration. Depending on valueType, it writes either one value or a from/to
 * range.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillEffectDuration : SkillDataModificatorBase {

        /// <summary>
        /// Single uses only time, and Range uses only minTime and maxTime, so the fields of the
        /// other mode have no effect.
        /// </summary>
        public ValueType valueType = ValueType.Single;
        public float time;
        public float minTime;
        public float maxTime;

        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    if (modificator is IModifiableEffectDuration == false) continue;
                    var modifiableEffectDuration = ((IModifiableEffectDuration)modificator);
                    switch (this.valueType) {

                        case ValueType.Single:
                            modifiableEffectDuration.effectDuration = Operate(modifiableEffectDuration.effectDuration, this.time, this.operation);
                            break;

                        case ValueType.Range:
                            // minTime goes to the lower bound and maxTime to the upper bound, both
                            // with the same operation. For example, Multiply with 2 and 3 turns a
                            // 1 to 4 range into 2 to 12, while effectDuration itself stays
                            // untouched.
                            modifiableEffectDuration.effectDurationFromValue = Operate(modifiableEffectDuration.effectDurationFromValue, this.minTime, this.operation);
                            modifiableEffectDuration.effectDurationToValue = Operate(modifiableEffectDuration.effectDurationToValue, this.maxTime, this.operation);
                            break;

                    }
                }
            }
        }
    }
}
