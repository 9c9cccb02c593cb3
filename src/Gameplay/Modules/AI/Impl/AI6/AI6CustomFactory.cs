/*
 * Base for database-stored AI6 factories. Both methods return null here, so AI6 falls back to its
 * win-mode default ranker and worker.
 */
using BRINOLIO.Database;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6
{
    public abstract class AI6CustomFactory : DatabaseItem<AI6CustomFactory>
    {
        protected AI6CustomFactory() { }

        public virtual AI6Ranker CreateRanker(AI6ComplexityInfo difficulty, AI6MapState mapState)
        {
            return null;
        }
        public virtual AI6Worker CreateWorker(AI6 ai, Player player, AI6MapState mapState)
        {
            return null;
        }
    }
}
