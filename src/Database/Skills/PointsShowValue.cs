/*
 * Reveals point values: activation attaches a Modificator, keyed by the skill, to each point
 * around the skill position, and deactivation removes it from the points found there. The
 * Modificator toggles ShowHideValue on apply and, when timed, toggles it back on revert.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsShowValue : PointsFilter<PointsShowValue> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                point.AddSkill(skillItem.skill, new Modificator(owner, autoDestroyOnTime));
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
            public bool reverted;

            public Modificator() {
            }

            public Modificator(Player newOwner, float time) {
                this.newOwner = newOwner;
                this.time = time;
                // A time of 0 or more makes it timed; the default autoDestroyOnTime of -1 makes it
                // untimed.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    newOwner = newOwner,
                    time = time,
                    timer = timer,
                    reverted = reverted
                };
            }

            /// <summary>
            /// False makes SkillModificators.AdvanceTick revert and drop the entry. An untimed one
            /// therefore leaves on its first tick, and the value stays toggled because Revert skips
            /// untimed ones.
            /// </summary>
            public override bool AdvanceTick(float deltaTime) {
                if (!timer) {
                    return false;
                }

                time -= deltaTime;
                return time >= 0f;
            }

            public override void Apply(PointInfo point) {
                point.ShowHideValue();
            }

            public override void Revert(PointInfo point) {
                // Only timed modificators undo the toggle, so an untimed reveal outlasts its
                // modificator.
                if (timer) {
                    reverted = true;
                    point.ShowHideValue();
                }
            }
        }
    }
}
