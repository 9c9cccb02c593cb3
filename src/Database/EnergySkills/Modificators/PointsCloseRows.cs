/*
 * Gives one moving group closer rows, and restores the spacing once enough units of that group
 * have been created. The first group passed to OnUnitsMoved whose owner still owns its source
 * point is captured: its row spacing is narrowed, its speed is scaled and its needCount is set,
 * and its id and previous spacing are stored. OnUnitCreated then counts units created in that
 * group. When the count reaches the configured count, the stored spacing is restored and the skill
 * element is deactivated. Closing the captured group also deactivates the skill element, and Clone
 * copies the counter, id and stored spacing.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;
    using UnityEngine;

    /// <summary>
    /// Effect ranges.
    /// New units are created in close rows.
    /// </summary>
    public class PointsCloseRows : SkillPointModificatorInfoBase, IModifiableUnitsCount, IModifiableUnitsSpeed {

        /// <summary>
        /// Target size of the captured group, applied as needCount only when positive, and the
        /// number of created units at which the original spacing is restored. All three unit-count
        /// properties read and write this field, truncating floats toward zero.
        /// </summary>
        public int count = 100;
        /// <summary>
        /// Row spacing that replaces the captured group's rowsOffset while the effect lasts.
        /// </summary>
        public float rowDistance = 20f;

        /// <summary>
        /// Factor multiplied into the captured group's speed coefficient; the unitsEffectSpeed
        /// property maps onto it.
        /// </summary>
        public float groupSpeedCoefficient = 1f;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public float unitsEffectSpeed { get { return this.groupSpeedCoefficient; } set { this.groupSpeedCoefficient = value; } }
        public float effectUnitsCount { get { return this.count; } set { this.count = (int)value; } }
        public float effectUnitsCountFromValue { get { return this.count; } set { this.count = (int)value; } }
        public float effectUnitsCountToValue { get { return this.count; } set { this.count = (int)value; } }

        public class Modificator : PointsModificatorBase {

            public Modificator(PointsCloseRows info) : base(info) {

                this.info = info;

            }
            
            public readonly PointsCloseRows info;
            
            #region Logic
            /// <summary>
            /// Number of units created so far in the captured group.
            /// </summary>
            private int unitsCount;
            /// <summary>
            /// Row spacing the group had before capture; it is written back once the unit count is
            /// reached.
            /// </summary>
            private float storedDistance;
            /// <summary>
            /// A value of -1 means no group has been captured yet, and OnUnitsMoved acts only while
            /// the id is negative.
            /// </summary>
            private int groupId = -1;

            public override ModificatorBase Clone() {
                
                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                clone.unitsCount = this.unitsCount;
                clone.groupId = this.groupId;
                clone.storedDistance = this.storedDistance;

                return clone;
                
            }

            public override void OnUnitCreated(Unit unit) {

                base.OnUnitCreated(unit);
                // Units belonging to any other group do not advance the counter.
                if (unit.group.uniqueId != this.groupId) return;
            
                ++this.unitsCount;
                // With count 100, the first 99 units return here and the 100th restores the
                // spacing. If count is zero or negative, the first unit already meets the
                // threshold.
                if (this.unitsCount < this.info.count) return;
                
                unit.group.rowsOffset = this.storedDistance;
                this.skillElement.Deactivate();

            }
            
            public override void OnGroupClosed(UnitGroup group) {

                base.OnGroupClosed(group);

                if (this.groupId != group.uniqueId) return;

                this.skillElement.Deactivate();
                
            }

            public override void OnUnitsMoved(UnitGroup group) {

                base.OnUnitsMoved(group);
                // Only the first qualifying group is captured; later moves are ignored.
                if (this.groupId >= 0) return;

                // Groups whose owner differs from the current owner of their source point are
                // skipped.
                if (group.owner != group.fromPoint.GetOwner()) return;
                
                if (this.info.count > 0) group.needCount = this.info.count;
                group.isExpandable = false;

                this.groupId = group.uniqueId;
                this.storedDistance = group.rowsOffset;
                // The factor is multiplied in, so any coefficient already on the group is kept.
                // This code does not revert the speed change later.
                group.groupSpeedCoefficient *= this.info.groupSpeedCoefficient;
                group.rowsOffset = this.info.rowDistance;
                
            }
            #endregion
            
        }

    }

}
