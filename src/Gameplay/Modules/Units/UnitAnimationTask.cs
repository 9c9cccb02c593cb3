/*
 * Runs an expanding elliptical wave from a fixed position that switches one player's units and
 * capture points to a given weapon. All mutable state lives in the nested Values object, and every
 * property reads and writes through it, so a task can be rebuilt around a stored Values instance.
 * Each AdvanceTick grows the radius with elapsed time. It then upgrades or downgrades the owner's
 * units inside the ellipse whose newWeapon differs, and assigns the weapon to the base module of
 * each owned point inside it. isNeedToDestroy turns true once time reaches maxDuration.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Units {

    public class UnitAnimationTask {
        
        public enum AnimationType {

            Upgrade,
            Downgrade,
            
        }

        public class Values {
            public float time;
            public Player owner;
            
            public float maxDuration;
            public float rangeVelocity;
            public AnimationType animationType;
            
            public Vector2 position;
            public int weapon;

            public Values() {
            }

            /// <summary>
            /// Compares with &gt;=, so a maxDuration of 0 reports true before the first tick.
            /// </summary>
            public bool isNeedToDestroy => this.time >= this.maxDuration;

            /// <summary>
            /// Copies field by field; owner is a reference, so both Values end up pointing at the
            /// same Player.
            /// </summary>
            public void CopyFrom(Values values) {

                this.time = values.time;
                this.owner = values.owner;
                this.maxDuration = values.maxDuration;
                this.rangeVelocity = values.rangeVelocity;
                this.animationType = values.animationType;
                this.position = values.position;
                this.weapon = values.weapon;

            }

        }

        /// <summary>
        /// Readonly only fixes which Values object is used; the private setters below still change
        /// its fields.
        /// </summary>
        public readonly Values values;

        public UnitAnimationTask(Player player, Vector2 position, float rangeVelocity, float maxDuration, AnimationType animationType, int weapon) {

            // Values must exist before the property setters that follow, since each of them writes
            // into it.
            this.values = new Values();
            this.time = 0f;
            this.owner = player;

            this.maxDuration = maxDuration;
            this.rangeVelocity = rangeVelocity;
            this.animationType = animationType;

            this.position = position;
            this.weapon = weapon;

        }

        /// <summary>
        /// Uses the given instance without copying, so this task and the caller share the same
        /// state.
        /// </summary>
        public UnitAnimationTask(Values values) {

            this.values = values;

        }

        public float time {
            get => this.values.time;
            private set => this.values.time = value;
        }

        public Player owner {
            get => this.values.owner;
            private set => this.values.owner = value;
        }

        public float maxDuration {
            get => this.values.maxDuration;
            private set => this.values.maxDuration = value;
        }

        public float rangeVelocity {
            get => this.values.rangeVelocity;
            private set => this.values.rangeVelocity = value;
        }

        public AnimationType animationType {
            get => this.values.animationType;
            private set => this.values.animationType = value;
        }
        
        public Vector2 position {
            get => this.values.position;
            private set => this.values.position = value;
        }
        public int weapon {
            get => this.values.weapon;
            private set => this.values.weapon = value;
        }
        public bool isNeedToDestroy => this.values.isNeedToDestroy;

        /// <summary>
        /// The radius is grown before the units and points are checked, so the wave only reaches
        /// targets as it expands outward.
        /// </summary>
        public void AdvanceTick(float deltaTime) {
            var aspect = Battle.current.parameters.world.aspectRatio;
            // The radius comes from time before this tick's deltaTime is added, so the first tick
            // uses a radius of 0. Example: rangeVelocity 2 and time 1.5 give rangeCurrent 3; with
            // aspect 0.5, rangeAspectCurrent is 1.5.
            var rangeCurrent = this.rangeVelocity * this.time;
            var rangeAspectCurrent = rangeCurrent * aspect;
            
            this.time += deltaTime;

            var pos = this.position;
            var groups = Battle.current.units.groups;
            var g = groups.first;
            while (g != null) {
                var group = g;
                // The next group is taken before the current one is handled; the unit loop below
                // does the same.
                g = g.next;
                // Only the task owner's groups are affected; every other player's units are left
                // alone.
                if (group.owner != this.owner) continue;
                
                var u = group.units.first;
                while (u != null) {
                    var unit = u;
                    u = u.next;
                    
                    if (!Math.IsInEllipse(unit.position, pos, rangeCurrent, rangeAspectCurrent)) continue;

                    // Units already carrying the target weapon are skipped, so a unit that stays
                    // inside the growing ellipse on later ticks is not upgraded or downgraded
                    // again.
                    if (unit.newWeapon == this.weapon) continue;
                    switch (this.animationType) {
                        case AnimationType.Upgrade:
                            unit.Upgrade(this.weapon);
                            break;
                        case AnimationType.Downgrade:
                            unit.Downgrade(this.weapon);
                            break;
                    }
                    
                }
            }

            var points = Battle.current.gameplay.points;
            for (int i = 0; i < points.Count; ++i) {
                var point = points[i];
                var owner = point.GetOwner();
                if (owner != this.owner) continue;
                
                if (!Math.IsInEllipse(point.position, pos, rangeCurrent, rangeAspectCurrent)) continue;

                var baseModule = point.baseModule;
                // Points are not checked for their current weapon, so every owned point inside the
                // ellipse gets the assignment again on each tick.
                baseModule.weapon = this.weapon;
            }
        }

    }

}
