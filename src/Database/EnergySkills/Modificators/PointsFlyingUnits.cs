/*
 * Speeds up one group of units sent from a target point. The first group reported by OnUnitsMoved
 * is captured: it gets the configured speed coefficient and a needCount taken from the source
 * point's value or from maxValue, and the skill element ignores its conditions from then on. The
 * group is tracked by id with a cached reference, and the skill element deactivates this
 * modificator when that group closes.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;
    using BRINOLIO.Gameplay.Scene;
    using UnityEngine;
    
    /// <summary>
    /// Flying units have the best speed.
    /// </summary>
    public class PointsFlyingUnits : SkillPointModificatorInfoBase, IModifiableUnitsCount, IModifiableUnitsSpeed {

        /// <summary>
        /// Speed coefficient assigned to the captured group, replacing its existing value.
        /// </summary>
        [Header("Flying speed")]
        public float speedCoefficient = 1.2f;
        /// <summary>
        /// When positive, this overrides the group's needCount; -1 or 0 leaves the source point's
        /// value in use. The unit-count properties read and write it, truncating to int.
        /// </summary>
        public int maxValue = -1;
        
        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }
        
        public float effectUnitsCount { get { return this.maxValue; } set { this.maxValue = (int)value; } }
        public float effectUnitsCountFromValue { get { return this.maxValue; } set { this.maxValue = (int)value; } }
        public float effectUnitsCountToValue { get { return this.maxValue; } set { this.maxValue = (int)value; } }
        
        public float unitsEffectSpeed { get { return this.speedCoefficient; } set { this.speedCoefficient = value; } }
        
        public class Modificator : PointsModificatorBase {

            public readonly PointsFlyingUnits info;

            /// <summary>
            /// Cached reference to the group, rebuilt from groupId whenever it is missing.
            /// </summary>
            private UnitGroup _flyGroup;

            private int groupId = -1;

            /// <summary>
            /// Returns null when no id is stored. Otherwise it returns the cached group or looks
            /// the group up by id; if the lookup fails, the id is reset to -1 so a later group can
            /// be captured.
            /// </summary>
            public UnitGroup flyGroup {
                get {
                    if (this.groupId < 0) return null;
                    if (this._flyGroup != null) return this._flyGroup;
                
                    this._flyGroup = Battle.current.units.FindGroupById(this.groupId);
                    if (this._flyGroup != null) return this._flyGroup;
                
                    this.groupId = -1;
                
                    return null;
                }
                // The setter keeps the cached reference and the id in step, with -1 meaning no
                // group.
                private set {
                    this._flyGroup = value;
                    this.groupId = value != null ? value.uniqueId : -1;
                }
            }

            public Modificator(PointsFlyingUnits info) : base(info) {

                this.info = info;

            }

            public override ModificatorBase Clone() {

                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                // Only the id is copied, so the clone resolves its own reference on first access.
                clone.groupId = this.groupId;

                return clone;

            }

            public override void OnUnitsMoved(UnitGroup group) {

                base.OnUnitsMoved(group);

                if (group == null) return;

                // Once a group is held, later moves are ignored.
                if (this.flyGroup != null) return;

                this.flyGroup = group;

                group.groupSpeedCoefficient = this.info.speedCoefficient;
                // A point value of 37.8 gives 37; with maxValue set to 50, the line below replaces
                // that with 50.
                var needCount = (int)this.flyGroup.fromPoint.baseModule.value;
                if (this.info.maxValue > 0) needCount = this.info.maxValue;
                this.flyGroup.needCount = needCount;
                // From here on, the skill element no longer checks its conditions.
                this.skillElement.ignoreConditions = true;

            }

            public override void OnGroupClosed(UnitGroup group) {

                base.OnGroupClosed(group);

                // Closing any group other than the captured one is ignored.
                if (group != this.flyGroup) return;
                
                this.skillElement.Deactivate(this);

            }

        }

    }

}
