/*
 * Impregnability skill: activation attaches a Modificator, keyed by the skill, to each point
 * around the skill position, and deactivation removes it from the points found there. The
 * Modificator's Apply and Revert do nothing. It only carries data on the point while it stays: the
 * owner, the morale amount taken from additionalMoralePerUnit, and the skill. Its countdown
 * follows the usual rule that a negative time means untimed.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsImpregnability : PointsFilter<PointsImpregnability> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;
        [Header("Morale")]
        public int additionalMoralePerUnit = 15;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                point.AddSkill(skillItem.skill, new Modificator(this, owner, autoDestroyOnTime, additionalMoralePerUnit));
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
            public Player newOwner;
            public float time;
            public bool timer;
            public PointsImpregnability skill;

            /// <summary>
            /// This default matches additionalMoralePerUnit's default and is what the parameterless
            /// constructor leaves in place.
            /// </summary>
            public int moralePoints = 15;

            public Modificator() {
            }

            public Modificator(
                PointsImpregnability skill,
                Player newOwner,
                float time,
                int moralePoints) {
                this.newOwner = newOwner;
                this.time = time;
                this.timer = this.time >= 0f;
                this.moralePoints = moralePoints;
                this.skill = skill;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    newOwner = newOwner,
                    time = time,
                    timer = timer,
                    moralePoints = moralePoints,
                    skill = skill
                };
            }

            /// <summary>
            /// An untimed modificator returns false and so is dropped on the first
            /// SkillModificators tick; a timed one survives ticks until its remaining time falls
            /// below 0.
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

            }
        }
    }
}
