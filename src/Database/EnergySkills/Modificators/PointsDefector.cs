/*
 * When the skill is used, each affected point sends a share of its units toward the nearest
 * reachable point whose owner passes runToFilter. The candidate is chosen by scanning every battle
 * point and comparing the lengths of unlocked routes. The departing units move under the skill
 * owner rather than the point's owner.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using BRINOLIO.Database.EnergySkills.Filters;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using static BRINOLIO.Gameplay.Modules.PlayersModule;
    using BRINOLIO.Gameplay.Modules.Routes;
    using UnityEngine;

    /// <summary>
    /// Points with percent of units run to another point with route.
    /// </summary>
    public class PointsDefector : SkillPointModificatorInfoBase {

        /// <summary>
        /// Share of a point's value that is sent away, in percent. For example, a value of 57 at 20
        /// percent gives 11.4, which is truncated to 11 units.
        /// </summary>
        public float defectorsPercent = 20f;

        /// <summary>
        /// Relation to the skill owner that a destination point's owner must have in order to be
        /// chosen.
        /// </summary>
        public PlayersFilter runToFilter = PlayersFilter.Me;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public class Modificator : PointsModificatorBase {

            public Modificator(PointsDefector info) : base(info) {

                this.info = info;

            }

            public readonly PointsDefector info;

            protected override bool Use() {

                // If the base Use fails, no point sends any units.
                if (base.Use() == false) return false;

                for (int i = 0; i < this.points.Count; ++i) {

                    this.Defect(this.points[i]);

                }

                return true;
                
            }

            /// <summary>
            /// Runs a linear scan over all points to find the shortest unlocked route from this
            /// point, then dispatches units along it.
            /// </summary>
            private void Defect(PointInfo point) {

                var module = Battle.current.routes;
                var points = Battle.current.gameplay.points;

                // Starting at infinity lets any route found become the first best candidate.
                float minLength = float.PositiveInfinity;
                PointInfo nearestPoint = null;
                var owner = this.owner;
                for (int i = 0; i < points.Count; ++i) {

                    var candidatePoint = points[i];
                    // A point is never its own destination.
                    if (candidatePoint == point) continue;

                    if (SkillFilterBase.InAlliance(owner, candidatePoint.GetOwner(), this.info.runToFilter) == false) continue;

                    var route = module.FindUnlocked(point, candidatePoint, out var _);
                    // Candidates with no unlocked route are skipped, and the out value is
                    // discarded.
                    if (route == null) continue;

                    // Because the comparison is a strict less-than, the earlier point in the list
                    // wins a tie.
                    if (route.GetLength() >= minLength) continue;

                    minLength = route.GetLength();
                    nearestPoint = candidatePoint;

                }

                // If no candidate is reachable, nothing is sent.
                if (nearestPoint == null) return;
                
                // The cast truncates toward zero, so small values can give a count of zero.
                var count = (int)(point.baseModule.value * this.info.defectorsPercent / 100f);
                point.GoByCustomOwner(nearestPoint, count, this.owner);

            }
            
        }

    }

}
