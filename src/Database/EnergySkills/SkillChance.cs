/*
 * Applies the configured chance, through the chosen Operation, to the effect chance of every
 * modificator in the skill that exposes one.
 */
using BRINOLIO.Database.EnergySkills.Modificators;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillChance : SkillDataModificatorBase {

        public float chance;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    // Modificators without IModifiableEffectChance are skipped, so a skill with
                    // none of them is left unchanged.
                    if (modificator is IModifiableEffectChance == false) continue;
                    var modifiableEffectChance = ((IModifiableEffectChance)modificator);
                    modifiableEffectChance.effectChance = Operate(modifiableEffectChance.effectChance, this.chance, this.operation);
                }
            }
        }
    }
}
