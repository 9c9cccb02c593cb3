/*
 * Applies count to the items count of each modificator that implements IModifiableItemsCount,
 * using the integer Operate overload. Other modificators are left alone.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillItemsCount : SkillDataModificatorBase {

        public Operation operation = Operation.Set;

        /// <summary>
        /// Add with count 3 turns an items count of 2 into 5, while the default Set just writes 3.
        /// </summary>
        public int count = 3;

        public override void Apply(SkillData skill) {
            
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    if (modificator is IModifiableItemsCount == false) continue;
                    var modifiableValue = ((IModifiableItemsCount)modificator);
                    modifiableValue.itemsCount = Operate(modifiableValue.itemsCount, this.count, this.operation);
                }
            }

        }

    }
}
