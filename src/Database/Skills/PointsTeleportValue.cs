/*
 * Teleport value skill: activation attaches a Modificator to each point around the skill position.
 * There is no deactivation override, so the Modificator leaves through its own AdvanceTick. It
 * leaves once it is marked used or when its countdown runs out, and never if it is untimed and
 * unused. Its Revert clears the skill's visual effects.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsTeleportValue : PointsFilter<PointsTeleportValue> {
        public bool removeIfWrongUsed;
        [Header("Time")]
        public float autoDestroyOnTime = -1;


        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                point.AddSkill(skillItem.skill, new Modificator(this));
            }
        }

        [System.Serializable]
        public class Modificator : PointVisualModificatorBase {
            public bool isUsed;
            public bool removeIfWrongUsed;
            public PointsTeleportValue skill;

            public float time;
            public bool timer;

            public Modificator() {
            }

            public Modificator(PointsTeleportValue skill) {
                // Settings are copied from the skill at creation, so later changes to its fields
                // do not reach existing modificators.
                this.removeIfWrongUsed = skill.removeIfWrongUsed;
                this.time = skill.autoDestroyOnTime;
                this.timer = this.time >= 0f;
                this.skill = skill;
            }

            public override ModificatorBase Clone() {
                return new Modificator {
                    isUsed = isUsed,
                    removeIfWrongUsed = removeIfWrongUsed,
                    skill = skill,
                    time = time,
                    timer = timer,
                };
            }

            public override void Apply(PointInfo point) {
                
            }

            public override void Revert(PointInfo point) {
                skill.ClearVisualEffects(true);
            }

            /// <summary>
            /// isUsed is checked before the timer, so a used modificator is removed on the next
            /// tick even if it is untimed or has time left.
            /// </summary>
            public override bool AdvanceTick(float deltaTime) {
                if (isUsed) {
                    return false;
                }
                    
                if (!timer) {
                    return true;
                }

                time -= deltaTime;
                return time >= 0f;
            }

            public void WrongUse() {
                // Marks it used only when removeIfWrongUsed was set; otherwise a wrong use leaves
                // it in place.
                if (removeIfWrongUsed) {
                    isUsed = true;
                }
            }
        }
    }
}
