/*
 * Changes effect force on each modificator that implements IModifiableEffectForce, writing either
 * a single force or a from/to pair according to valueType.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillEffectForce : SkillDataModificatorBase {
        
        /// <summary>
        /// Selects which fields are read: force for Single, and minForce and maxForce for Range.
        /// </summary>
        public ValueType valueType = ValueType.Single;
        public float force;
        public float minForce;
        public float maxForce;

        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    if (modificator is IModifiableEffectForce == false) continue;
                    var modifiableEffectForce = ((IModifiableEffectForce)modificator);
                    switch (this.valueType) {

                        case ValueType.Single:
                            modifiableEffectForce.effectForce = Operate(modifiableEffectForce.effectForce, this.force, this.operation);
                            break;

                        case ValueType.Range:
                            // Both ends use the same operation. Add with minForce 1 and maxForce 2
                            // moves a 5 to 8 range to 6 to 10, and in this mode the single
                            // effectForce is left untouched.
                            modifiableEffectForce.effectForceFromValue = Operate(modifiableEffectForce.effectForceFromValue, this.minForce, this.operation);
                            modifiableEffectForce.effectForceToValue = Operate(modifiableEffectForce.effectForceToValue, this.maxForce, this.operation);
                            break;

                    }
                }
            }
        }
    }
}
