/*
 * Selects the points around the skill position as its objects and defines a player-level
 * Modificator that calls IgnoreSmithysBegin on apply and IgnoreSmithysEnd on revert. Its countdown
 * follows the same rule as the point skills: a negative duration means untimed.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsIgnoreSmithys : PointsFilter<PointsIgnoreSmithys> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        public class Modificator : PlayerModificatorBase {
            public float time;
            public bool timer;

            public Modificator() {
            }

            public Modificator(float duration) {
                time = duration;
                timer = this.time >= 0f;
            }


            /// <summary>
            /// An untimed modificator returns false, so under SkillModificators.AdvanceTick it is
            /// reverted on its first tick, and IgnoreSmithysEnd follows IgnoreSmithysBegin at once.
            /// </summary>
            public override bool AdvanceTick(float deltaTime) {
                if (!timer) {
                    return false;
                }

                time -= deltaTime;
                return time >= 0f;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    time = time,
                    timer = timer,
                };
            }

            public override void Apply(Player player) {
                player.IgnoreSmithysBegin();
            }

            public override void Revert(Player player) {
                player.IgnoreSmithysEnd();
            }
        }
    }
}
