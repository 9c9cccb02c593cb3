/*
 * Changes the units count of each modificator that implements IModifiableUnitsCount, writing
 * either one value or a from/to range according to valueType.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillUnitsCount : SkillDataModificatorBase {

        /// <summary>
        /// Single reads count, and Range reads minCount and maxCount; the fields for the other mode
        /// are ignored.
        /// </summary>
        public ValueType valueType = ValueType.Single;
        public float count;
        public float minCount;
        public float maxCount;

        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    if (modificator is IModifiableUnitsCount == false) continue;
                    var modifiableUnitsCount = ((IModifiableUnitsCount)modificator);
                    switch (this.valueType) {

                        case ValueType.Single:
                            modifiableUnitsCount.effectUnitsCount = Operate(modifiableUnitsCount.effectUnitsCount, this.count, this.operation);
                            break;

                        case ValueType.Range:
                            // Both bounds use the same operation. Set with minCount 2 and maxCount
                            // 5 makes the range 2 to 5 whatever it was before, while
                            // effectUnitsCount itself is left as is.
                            modifiableUnitsCount.effectUnitsCountFromValue = Operate(modifiableUnitsCount.effectUnitsCountFromValue, this.minCount, this.operation);
                            modifiableUnitsCount.effectUnitsCountToValue = Operate(modifiableUnitsCount.effectUnitsCountToValue, this.maxCount, this.operation);
                            break;

                    }
                }
            }
        }
    }
}
