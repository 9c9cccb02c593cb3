/*
 * War chains skill: activation attaches a Modificator, keyed by the skill, to each point around
 * the skill position, and deactivation removes it from the points found there. The Modificator's
 * Apply does nothing; when timed, its Revert clears the skill's visual effects.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsWarChains : PointsFilter<PointsWarChains> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                point.AddSkill(skillItem.skill, new Modificator(this, autoDestroyOnTime));
            }
        }

        protected override void OnDeactivate() {
            base.OnDeactivate();
            var points = GetObjects();
            foreach (var point in points) {
                point.RemoveSkill(skillItem.skill);
            }
        }

        [System.Serializable]
        public class Modificator : PointVisualModificatorBase {
            public float time;
            public bool timer;

            /// <summary>
            /// Null after the parameterless constructor; Revert checks for that before clearing
            /// effects.
            /// </summary>
            ISkillVisualPoints skill;

            public Modificator() {
            }

            public Modificator(ISkillVisualPoints skill, float time) {
                this.skill = skill;
                this.time = time;
                // Zero or more counts down; the default -1 from autoDestroyOnTime makes it
                // untimed.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    time = time,
                    timer = timer,
                    skill = skill,
                };
            }

            /// <summary>
            /// An untimed modificator returns false, so SkillModificators.AdvanceTick drops it on
            /// the first tick and Revert leaves visual effects alone. A timed one with time 0.5 and
            /// ticks of 0.25 goes on the third tick.
            /// </summary>
            public override bool AdvanceTick(float deltaTime) {
                if (!timer) {
                    return false;
                }

                time -= deltaTime;
                return time >= 0f;
            }

            public override void Apply(PointInfo point) {

            }

            public override void Revert(PointInfo point) {
                if (timer && skill != null) {
                    skill.ClearVisualEffects(true);
                }
            }
        }
    }
}
