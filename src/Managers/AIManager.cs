/*
 * Groups all AI settings items by difficulty once after authentication and serves lookups by
 * algorithm and difficulty. Each slot of a jagged array holds the items of one AIComplexity value,
 * and the Any slot holds them all. GetFirst falls back to Any when the requested difficulty has
 * nothing suitable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRINOLIO.Managers {

    using BRINOLIO.Database;
    using BRINOLIO.Database.Managers;
    using BRINOLIO.ServerApi;

    public class AIManager : BaseManager<AIManager> {

        /// <summary>
        /// This is indexed by the byte value of AIComplexity, so every value of that enum must be
        /// below its count.
        /// </summary>
        private readonly AIComplexityInfo[][] complexities = new AIComplexityInfo[Enum.GetValues(typeof(AIComplexity)).Length][];

        public override IEnumerator InitializeAfterAuth(Action callback) {

            var c = DatabaseManager.GetFiltered<AIComplexityInfo>();
            for (byte i = 0; i < this.complexities.Length; ++i) {

                var complexity = i;
                this.complexities[i] = c.Where(x => (byte)x.complexity == complexity).ToArray();

            }
            // This overwrites the filtered Any slot with the full list, so Any matches items of
            // every difficulty.
            this.complexities[(byte)AIComplexity.Any] = c;

            return base.InitializeAfterAuth(callback);

        }

        public static AIComplexity GetAIComplexityById(long id)
        {

            var db = DatabaseManager.GetFilteredFirst<BotFriendInfo>(x => x.data.userId == id);
            return db.aiComplexity;

        }

        /// <summary>
        /// An empty slot, or a slot with no item of this algorithm, retries once with Any; a
        /// failure on Any itself ends in null. E.g. a difficulty with no Bishop item returns the
        /// first Bishop item in the full list.
        /// </summary>
        public static AIComplexityInfo GetFirst(Gameplay.Modules.AI.Algorithm algorithm, AIComplexity aiComplexity = AIComplexity.Any) {

            var list = instance.complexities[(byte)aiComplexity];
            if (list.Length == 0) {

                if (aiComplexity != AIComplexity.Any) return GetFirst(algorithm, AIComplexity.Any);
                return null;

            }

            var availableComplexities = list.FirstOrDefault(x => x.GetAlgorithm() == algorithm);
            if (availableComplexities != null) return availableComplexities;
            
            if (aiComplexity == AIComplexity.Any) return null;
            return GetFirst(algorithm, AIComplexity.Any);

        }

        /// <summary>
        /// Unlike GetFirst, this has no fallback to Any; it returns null when nothing matches.
        /// </summary>
        public static AIComplexityInfo GetRandomInfo(Gameplay.Modules.AI.Algorithm algorithm, AIComplexity complexity = AIComplexity.Any) {

            var list = instance.complexities[(byte)complexity];
            if (list.Length == 0) return null;

            return list.Where(x => x.GetAlgorithm() == algorithm).Shuffle().FirstOrDefault();

        }

        /// <summary>
        /// This changes useSkills on the loaded items themselves, so every later lookup sees the
        /// new value.
        /// </summary>
        public void EnableSkillsUsing(bool enableUsing)
        {

            foreach (var item in this.complexities[(byte)AIComplexity.Any])
            {
                item.useSkills = enableUsing;
            }

        }

    }

}
namespace BRINOLIO.Gameplay.Modules.AI {

    using BRINOLIO.Database;
    using BRINOLIO.Gameplay.Modules.Gameplay;

    public enum Algorithm : byte {

        None = 0,

        ChaseyLain = 1,
        Bishop = 2,
        JS = 3

    }
    
}
