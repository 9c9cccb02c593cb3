/*
 * Area skill that blinds towers and slows units. On use it collects points with
 * blindBuildingFilter, raises each tower's blindCounter and remembers those points; OnDeactivate
 * lowers the counter on the same points. Because it is a counter, overlapping blinds can stack and
 * end independently. Each tick, TestUnits marks every unit that the element's units filter accepts
 * at the mouse position as in a blind spot. Units whose owner matches applySpeedTo also get
 * unitsSpeedCoefficient as their blind-spot speed.
 */
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using UnityEngine;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using Debug = UnityEngine.Debug;

namespace BRINOLIO.Database.EnergySkills.Modificators
{

    public class PositionBlindTowers : SkillPlaceHolderModificatorInfoBase, IModifiableUnitsSpeed
    {

        public class Modificator : ModificatorBase
        {

            private readonly PositionBlindTowers info;
            /// <summary>
            /// Exactly the points whose counters this modificator raised, kept so that deactivation
            /// lowers those same counters.
            /// </summary>
            private List<PointInfo> affectedPoints = new List<PointInfo>();

            public Modificator(PositionBlindTowers info) : base(info)
            {

                this.info = info;

            }

            public override ModificatorBase Clone()
            {

                if (base.Clone() is not Modificator modificator) return null;
                // The clone gets its own list holding the same points.
                modificator.affectedPoints = new List<PointInfo>(this.affectedPoints);
                return modificator;

            }

            protected override bool Use()
            {

                if (base.Use() == false) return false;

                // The list holds only the points from this use.
                this.affectedPoints.Clear();
                
                var points = this.info.blindBuildingFilter.GetObjects(this.skillElement, 0f);
                for (var i = 0; i < points.Count; ++i)
                {

                    // Objects that are not points have no tower module to blind and are skipped.
                    if (points[i] is not PointInfo point) continue;
                    
                    point.towerModule.values.blindCounter++;
                    this.affectedPoints.Add(point);

                }

                return true;

            }

            public override bool OnDeactivate()
            {

                // If the base deactivation fails, the counters stay raised.
                if (base.OnDeactivate() == false) return false;
                
                if (this.affectedPoints != null)
                {
                    
                    for (var i = 0; i < this.affectedPoints.Count; ++i)
                    {

                        this.affectedPoints[i].towerModule.values.blindCounter--;

                    }
                    this.affectedPoints.Clear();
                    
                }

                return true;

            }

            public override void AdvanceTick(float deltaTime)
            {

                // Units are marked before the base tick runs.
                this.TestUnits();
                base.AdvanceTick(deltaTime);

            }

            private void TestUnits()
            {

                // Nothing is marked unless the element's filter is a SkillUnitsFilter.
                if (this.element.filter is not SkillUnitsFilter filter) return;
                var se = this.skillElement;
                var players = Battle.current.players;
                var groups = Battle.current.units.groups;
                for (var g = groups.first; g != null; g = g.next)
                {

                    var unitPlayer = g.owner;
                    var units = g.units;
                    var unit = units.first;
                    while (unit != null)
                    {

                        var currentUnit = unit;
                        unit = unit.next;

                        if (filter.TestObject(se, se.mousePosition, currentUnit, 0f) == false) continue;
                        
                        // Every unit the filter accepts is marked, whatever its owner; only the
                        // speed change below depends on relations.
                        currentUnit.isInBlindSpot = true;

                        // Relations are compared from the skill owner's side against the group's
                        // owner.
                        if (players.CompareMyRelations(this.owner, unitPlayer, this.info.applySpeedTo) == false) continue;
                        
                        currentUnit.blindSpotSpeedCoefficient = info.unitsSpeedCoefficient;

                    }
                    
                }

            }

        }

        public PositionBlindTowers ()
        {
        }

        /// <summary>
        /// Accepts any set of modifiables.
        /// </summary>
        public virtual bool CheckModifiable(IEnumerable<IModifiable> modifiable)
        {

            return true;

        }

        public override ModificatorBase Create()
        {

            return new PositionBlindTowers.Modificator(this);

        }

        public SkillFilterBase blindBuildingFilter;
        /// <summary>
        /// By default the slowdown hits enemies and neutral units, and 0.7 means a unit moves at 70
        /// percent speed.
        /// </summary>
        public PlayersModule.PlayersFilter applySpeedTo = PlayersModule.PlayersFilter.EnemiesAndNeutral;
        public float unitsSpeedCoefficient = 0.7f;

        /// <summary>
        /// Exposes unitsSpeedCoefficient to speed modifiers; reads and writes go to the same field.
        /// </summary>
        public float unitsEffectSpeed { get => this.unitsSpeedCoefficient; set => this.unitsSpeedCoefficient = value; }

    }

}
