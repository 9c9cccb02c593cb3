/*
 * Changes the production speed coefficient of houses on points around the skill position.
 * Activation attaches a Modificator, keyed by the skill, that applies value.Eval to each point's
 * coefficient, and deactivation removes it, which runs EvalReverse. Unlike most point skills here,
 * an untimed Modificator stays until it is removed instead of leaving on its first tick.
 */
using System;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsOnFieldProductionSpeedCoefficient : PointsFilter<PointsOnFieldProductionSpeedCoefficient> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;
        [Header("Value")]
        public FloatValue value = new FloatValue();

        protected override void OnActivate() {
            var points = GetPoints(skillItem.position);
            foreach (var point in points) {
                // Every modificator created here receives the same value and time from this
                // skill's fields.
                point.AddSkill(skillItem.skill, new Modificator(value, autoDestroyOnTime));
            }
        }

        protected override void OnDeactivate() {
            var points = GetPoints(skillItem.position);
            foreach (var point in points) {
                point.RemoveSkill(skillItem.skill);
            }
        }

        [System.Serializable]
        public class Modificator : PointModificatorBase {
            public FloatValue value;
            public float time;
            public bool timer;

            public Modificator() {
            }

            public Modificator(
                FloatValue value,
                float time) {
                this.value = value;
                this.time = time;
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    value = value,
                    time = time,
                    timer = timer,
                };
            }

            /// <summary>
            /// True keeps the entry in SkillModificators, so an untimed modificator lasts until
            /// RemoveSkill. A timed one with time 3 and ticks of 1 leaves on the fourth tick, when
            /// time reaches -1.
            /// </summary>
            public override bool AdvanceTick(float deltaTime) {
                if (!timer) {
                    return true;
                }

                time -= deltaTime;
                return time >= 0f;
            }

            public override void Apply(PointInfo point) {
                // Eval is applied to the current coefficient, so it works on whatever other
                // modificators have already set.
                point.houseModule.values.productionSpeedCoefficient = value.Eval(point.houseModule.values.productionSpeedCoefficient);
            }

            /// <summary>
            /// Timed or not, the modificator applies EvalReverse when it is removed (its timer runs
            /// out or the skill ends), so the coefficient does not stay modified.
            /// </summary>
            public override void Revert(PointInfo point) {
                point.houseModule.values.productionSpeedCoefficient = value.EvalReverse(point.houseModule.values.productionSpeedCoefficient);
            }
        }
    }
}
