/*
 * Lets a visual-progress skill element switch progress off: with hasProgress false, both current
 * and last progress read as 1, as if already complete.
 */
namespace BRINOLIO.Database.Skills {

    public class SkillProgress<T> : SkillVisualProgress<T> where T : SkillInfoElementBase {

        [TimeUpdate]
        public bool hasProgress;
        
        public override float GetProgress() {
            if (this.hasProgress == false) return 1f;
            return base.GetProgress();
        }

        public override float GetLastProgress() {
            if (this.hasProgress == false) return 1f;
            return base.GetLastProgress();
        }
        
    }

}
