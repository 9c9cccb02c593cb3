/*
 * Hypnosis skill: on activation it attaches a Modificator, keyed by the skill, to each point found
 * near the skill position, and on deactivation it removes it from the points found there at that
 * time. The Modificator toggles the point's value visibility and refreshes the joystick points
 * zone on apply. Only when timed does it toggle back and clear the skill's visual effects on
 * revert.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsHypnosis : PointsFilter<PointsHypnosis> {
        [Header("Time")]
        public float autoDestroyOnTime = -1;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                point.AddSkill(skillItem.skill, new Modificator(this, owner, autoDestroyOnTime));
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
            /// <summary>
            /// Stays null after the parameterless constructor, hence the null check in Revert.
            /// </summary>
            ISkillVisualPoints skill;
            public Player newOwner;
            public float time;
            public bool timer;
            public bool reverted;

            public Modificator() {
            }

            public Modificator(ISkillVisualPoints skill, Player newOwner, float time) {
                this.skill = skill;
                this.newOwner = newOwner;
                this.time = time;
                // timer is true for 0 or more, so the default -1 gives an untimed modificator.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    newOwner = newOwner,
                    time = time,
                    timer = timer,
                    reverted = reverted,
                    skill = skill
                };
            }

            /// <summary>
            /// Returning false makes SkillModificators.AdvanceTick revert and drop the entry, so an
            /// untimed one goes on its first tick and its Revert does nothing. Timed example: with
            /// time 2 and ticks of 0.5, the fourth tick leaves 0 and keeps it, and the fifth leaves
            /// -0.5 and removes it.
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
                Battle.current.input.RefreshJoystickPointsZone();
            }

            public override void Revert(PointInfo point) {
                if (timer) {
                    reverted = true;
                    point.ShowHideValue();
                    Battle.current.input.RefreshJoystickPointsZone();

                    if (skill != null) {
                        skill.ClearVisualEffects(true);
                    }
                }
            }
        }
        
    }
}
