/*
 * Changes the skill's own energy cost. For example, Multiply with energy 0.5 halves a cost of 40
 * to 20.
 */
namespace BRINOLIO.Database.EnergySkills {
    public class SkillEnergyCost : SkillDataModificatorBase {

        public float energy;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            skill.energy = Operate(skill.energy, this.energy, this.operation);
        }
    }
}
