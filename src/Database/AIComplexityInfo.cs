/*
 * Base for every per-difficulty AI settings item: it carries the difficulty tag AIManager groups
 * by, the algorithm each subclass reports, and skill-use timings.
 */
using BRINOLIO.Managers;

namespace BRINOLIO.Database {
	public abstract class AIComplexityInfo : DatabaseItem<AIComplexityInfo> {
		
		public AIComplexity complexity;

        public abstract BRINOLIO.Gameplay.Modules.AI.Algorithm GetAlgorithm();

        public bool useSkills = true;

        public float skillSlotAwaitDuration1 = 90f;
        public float skillSlotAwaitDuration2 = 60f;
        public float skillSlotAwaitDuration3 = 30f;
        public float skillSlotAwaitDuration4 = 15f;


    }
}
