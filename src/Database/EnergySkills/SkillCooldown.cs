/*
 * Changes the skill-wide cooldown, not any per-item value. With the default Set, the old cooldown
 * is simply replaced by time.
 */
namespace BRINOLIO.Database.EnergySkills {
    public class SkillCooldown : SkillDataModificatorBase {

        public float time;
        public Operation operation = Operation.Set;

        public override void Apply(SkillData skill) {
            skill.cooldown.ForceSet(Operate(skill.cooldown.Get(), this.time, this.operation));
        }
    }
}
