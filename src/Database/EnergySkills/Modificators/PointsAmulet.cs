/*
 * Amulet modificator on points. Every tick while it is used, it turns back units of the filtered
 * players that head toward one of its points and are within reverseDistance, scaling their speed
 * by unitsSpeed. Reversals are counted across ticks and stop at maxReverseCount, where zero or
 * below means no limit. The info class exposes the limit and the speed through the unit-count and
 * unit-speed interfaces.
 */
using BRINOLIO.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;
using PointInfo = BRINOLIO.Gameplay.Modules.Gameplay.PointInfo;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PointsAmulet : SkillPointModificatorInfoBase,
        IModifiableUnitsCount,
        IModifiableUnitsSpeed
    {
        /// <summary>
        /// Units farther than this from their target point are left alone.
        /// </summary>
        public float reverseDistance = 100f;
        public int maxReverseCount = 50;
        public float unitsSpeed = 1f;
        public PlayersFilter reverseUnitsFilter = PlayersFilter.EnemiesAndNeutral;

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public float effectUnitsCount
        {
            get { return this.maxReverseCount; }
            // Truncates, e.g. 12.7 becomes 12.
            set { this.maxReverseCount = (int)value; }
        }

        public float effectUnitsCountFromValue { get; set; }

        public float effectUnitsCountToValue { get; set; }

        public float unitsEffectSpeed
        {
            get { return this.unitsSpeed; }
            set { this.unitsSpeed = value; }
        }

        public class Modificator : PointsModificatorBase
        {
            public readonly PointsAmulet info;

            /// <summary>
            /// Total reversals across all ticks; copied in Clone so a clone keeps counting from the
            /// same total.
            /// </summary>
            private int reversedCount;

            public Modificator(PointsAmulet info) : base(info)
            {
                this.info = info;
            }

            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);

                this.ReverseUnits();
            }

            public override ModificatorBase Clone()
            {
                var result = base.Clone() as Modificator;
                if (result == null) return null;

                result.reversedCount = this.reversedCount;
                
                return result;
            }

            private bool CheckCount()
            {
                // E.g. with 50 allowed, reversing stops for good once 50 units have turned.
                if (this.info.maxReverseCount <= 0) return true;
                return this.reversedCount < this.info.maxReverseCount;
            }

            private void ReverseUnits()
            {
                if (this.CheckCount() == false) return;
                if (this.isUsed == false) return;
                if (this.points == null || this.points.Count == 0) return;

                var battle = Battle.current;
                for (var group = battle.units.groups.first; group != null; group = group.next)
                {
                    var check = battle.players.CompareMyRelations(group.owner, this.owner, info.reverseUnitsFilter);
                    if (check == false) continue;

                    var route = group.route;
                    bool direction;
                    // Picks which end of the group's route is one of the points; units travelling
                    // in that direction are the ones approaching it. Groups whose route ends at
                    // neither are skipped.
                    if (this.points.Contains(route.GetTo(true))) direction = true;
                    else if (this.points.Contains(route.GetTo(false))) direction = false;
                    else continue;

                    for (var unit = group.units.first; unit != null; unit = unit.next)
                    {
                        // Checked for each unit, so the limit can be reached in the middle of a
                        // group.
                        if (this.CheckCount() == false) return;
                        if (unit.direction != direction) continue;
                        if (unit.distanceToPoint > this.info.reverseDistance) continue;

                        unit.Reverse();
                        // Multiplies, so a unitsSpeed of 1 leaves the speed unchanged and 0.5
                        // halves it.
                        unit.speedCoefficient *= info.unitsSpeed;
                        reversedCount++;
                    }
                }
            }
        }
    }
}
