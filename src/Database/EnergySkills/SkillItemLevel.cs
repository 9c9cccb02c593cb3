/*
 * Applies level to the item level of every modificator that implements IModifiableItemLevel, using
 * the integer overload of Operate. Other modificators are skipped.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillItemLevel : SkillDataModificatorBase {

        public Operation operation = Operation.Set;

        /// <summary>
        /// With the default Set, every matching modificator ends up at level 5 whatever its
        /// previous level was.
        /// </summary>
        public int level = 5;

        public override void Apply(SkillData skill) {
            
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    if (modificator is IModifiableItemLevel == false) continue;
                    var modifiableValue = ((IModifiableItemLevel)modificator);
                    modifiableValue.itemLevel = Operate(modifiableValue.itemLevel, this.level, this.operation);
                }
            }

        }

    }
}
