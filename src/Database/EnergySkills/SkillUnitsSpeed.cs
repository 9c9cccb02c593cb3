/*
 * Applies speed, through the chosen Operation, to the units effect speed of every modificator that
 * implements IModifiableUnitsSpeed. For example, Multiply with 1.5 turns a speed of 2 into 3.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillUnitsSpeed : SkillDataModificatorBase {

        public float speed;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    // Modificators lacking the interface are skipped, so a skill without any such
                    // modificator comes out unchanged.
                    if (modificator is IModifiableUnitsSpeed == false) continue;
                    var modifiableUnitsSpeed = ((IModifiableUnitsSpeed)modificator);
                    modifiableUnitsSpeed.unitsEffectSpeed = Operate(modifiableUnitsSpeed.unitsEffectSpeed, this.speed, this.operation);
                }
            }
        }
    }
}
