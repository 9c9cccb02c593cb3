/*
 * Picks the units a skill element acts on. GetUnits walks the unit groups that pass
 * IsAllianceValid and are not fake, and skips units with a throwBackSkill or in a blind zone. It
 * tests each remaining unit against an ellipse, or an elliptical ring, around the given point,
 * sized by the skill's progress. An optional predicate can add further units, and maxCount can cut
 * the result to a shuffled subset. The method returns the shared tmp list, which the next call
 * clears or replaces.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay.Modules.Units;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using PlayersFilter = BRINOLIO.Gameplay.Modules.PlayersModule.PlayersFilter;

    public class UnitsFilter<T> : SkillProgress<T> where T : SkillInfoElementBase
    {

        public PlayersFilter ownerFilter;
        
        [Header("Units Filter")]
        [global::UnityEngine.Tooltip("Set -1 to disable inRange check.")]
        public float inRange = -1f;
        /// <summary>
        /// Above zero, units are tested against a ring of this total width centred on the current
        /// radius; otherwise they are tested against a filled ellipse.
        /// </summary>
        [global::UnityEngine.Tooltip("Set -1 to disable ringWidth check.")]
        public float ringWidth = -1f;
        public int maxCount = -1;

        /// <summary>
        /// Current radius, which is inRange scaled by progress: 4 at progress 0.5 gives 2.
        /// GetLastValue does the same with the previous progress.
        /// </summary>
        public override float GetValue() => this.inRange * this.GetProgress();
        public float GetLastValue() => this.inRange * this.GetLastProgress();

        private List<Unit> tmp = new List<Unit>();
        public List<Unit> GetUnits(Vector2 position, System.Func<Unit, bool, bool> predicate = null)
        {
            var groups = this.battle.units.GetFilteredGroup(group => this.IsAllianceValid(group) == true && group.isFake == false);
            this.tmp.Clear();
            var value = this.GetValue();
            var inLastValue = this.GetLastValue();
            // Each precalculated value is the reciprocal of a squared semi-axis, the second of
            // each pair scaled by aspectRatio. For the ring, innerValueSquared and ellipseOuterX
            // describe the outer edge at value + halfWidth, and outerValueSquared and
            // innerEllipseX describe the inner edge at value - halfWidth. With value 3, halfWidth
            // 1 and aspectRatio 2, the outer edge gives 1/16 and 1/64 and the inner edge gives 1/4
            // and 1/16.
            var innerValueSquared = 0f;
            var ellipseOuterX = 0f;
            var outerValueSquared = 0f;
            var innerEllipseX = 0f;
            var circle = 0f;
            var ellipse = 0f;
            var halfWidth = this.ringWidth / 2f;
            if (halfWidth > 0f) {
                innerValueSquared = value + halfWidth;
                innerValueSquared *= innerValueSquared;
                innerValueSquared = 1f / innerValueSquared;
                ellipseOuterX = (value + halfWidth) * this.battle.parameters.world.aspectRatio;
                ellipseOuterX *= ellipseOuterX;
                ellipseOuterX = 1f / ellipseOuterX;
                outerValueSquared = value - halfWidth;
                outerValueSquared *= outerValueSquared;
                outerValueSquared = 1f / outerValueSquared;
                innerEllipseX = (value - halfWidth) * this.battle.parameters.world.aspectRatio;
                innerEllipseX *= innerEllipseX;
                innerEllipseX = 1f / innerEllipseX;
                
            } else {
                circle = value;
                circle *= circle;
                circle = 1f / circle;
                ellipse = value * this.battle.parameters.world.aspectRatio;
                ellipse *= ellipse;
                ellipse = 1f / ellipse;
                
            }
            for (int i = 0; i < groups.Count; ++i) {
                var group = groups[i];
                var unit = group.units.first;
                while (unit != null) {

                    var current = unit;
                    // next is read before the continue statements below, so skipped units still
                    // move the walk forward.
                    unit = unit.next;

                    if (current.throwBackSkill != null) continue;

                    // Units inside a blind zone are never picked.
                    if ((current.zone & Map.ZoneType.BlindZone) == Map.ZoneType.BlindZone) continue;

                    var valid = false;
                    if (value >= 0f) {

                        if (halfWidth > 0f) {

                            var inRange = Math.IsInEllipsePrecalculated(current.position, position, innerValueSquared, ellipseOuterX) == true;
                            // The unit is in the ring when it is inside the outer edge and either
                            // there is no inner hole (inner radius at or below zero) or it is
                            // outside the inner edge.
                            if (inRange == true && (value - halfWidth <= 0f || Math.IsInEllipsePrecalculated(current.position, position, outerValueSquared, innerEllipseX) == false)) {

                                valid = true;

                            } else if (Math.IsInEllipsePrecalculated(current.prevPosition, position, innerValueSquared, ellipseOuterX) == false) {

                                // Reached only when the first ring test fails and the previous
                                // position lay outside the outer edge. If the previous outer edge
                                // was at or below zero, the current outer test decides. Otherwise
                                // a unit now inside the inner edge is accepted, because it moved
                                // from outside the outer edge to inside the inner one.
                                if (inLastValue + halfWidth <= 0f) {

                                    valid = inRange == true;
                                    
                                } else {
                                    
                                    if (Math.IsInEllipsePrecalculated(current.position, position, outerValueSquared, innerEllipseX) == true) {

                                        valid = true;

                                    }
                                    
                                }

                            }

                        } else {

                            if (Math.IsInEllipsePrecalculated(current.position, position, circle, ellipse) == true) {

                                valid = true;
                                
                            }

                        }
                        
                    } else {
                        
                        valid = true;
                        
                    }

                    // A unit is added when the predicate returns true, or failing that when it
                    // passed the range check, so a predicate can add units but never drops one.
                    if (predicate != null && predicate.Invoke(current, valid) == true) {

                        this.tmp.Add(current);

                    } else if (valid == true) {
                        
                        this.tmp.Add(current);
                        
                    }
                    
                }
            }

            if (this.maxCount > 0) {
                
                // After Shuffle reorders the list, the first maxCount units are kept and tmp then
                // refers to the new list.
                this.tmp = this.tmp.Shuffle().Take(this.maxCount).ToList();
                
            }
            return this.tmp;
        }

        public bool IsAllianceValid(UnitGroup group)
        {
            if (this.ownerFilter == PlayersFilter.All) return true;

            // Me and Allies split on whether the group's owner is this owner. Enemies leaves out
            // the neutral player, while EnemiesAndNeutral does not. Any other filter value gives
            // false.
            if (this.ownerFilter == PlayersFilter.Me) return this.owner == group.owner;
            if (this.ownerFilter == PlayersFilter.Allies) return this.battle.players.InAlliance(group.owner, this.owner) == true && this.owner != group.owner;
            if (this.ownerFilter == PlayersFilter.AlliesAndMe) return this.battle.players.InAlliance(group.owner, this.owner) == true;
            if (this.ownerFilter == PlayersFilter.Enemies) return this.battle.players.InAlliance(group.owner, this.owner) == false && this.battle.players.neutral != group.owner;
            if (this.ownerFilter == PlayersFilter.EnemiesAndNeutral) return this.battle.players.InAlliance(group.owner, this.owner) == false;
            if (this.ownerFilter == PlayersFilter.Neutral) return group.owner == this.battle.players.neutral;
            return false;

        }

    }
    
}
