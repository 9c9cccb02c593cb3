/*
 * Each time a point produces units, the whole produced batch is redirected to the nearest
 * reachable point whose owner passes runToFilter. The nearest point is chosen by the length of
 * unlocked routes, found by scanning every battle point. There is no percentage here, and Use is
 * not overridden; the work happens only when OnUnitsProduced is called with a point and a count.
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
    /// Points with units produce moves to another point with route.
    /// </summary>
    public class PointsDefector2 : SkillPointModificatorInfoBase {

        /// <summary>
        /// Relation to the skill owner that a destination point's owner must have.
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

            public Modificator(PointsDefector2 info) : base(info) {

                this.info = info;

            }

            public readonly PointsDefector2 info;
            
            /// <summary>
            /// Sends all producedCount units from the point to the destination, moving as the skill
            /// owner, and does nothing if no destination qualifies.
            /// </summary>
            public void OnUnitsProduced(PointInfo point, int producedCount) {

                var module = Battle.current.routes;
                var points = Battle.current.gameplay.points;

                // Infinity ensures that the first unlocked route found becomes the current best.
                float minLength = float.PositiveInfinity;
                PointInfo nearestPoint = null;
                var owner = this.owner;
                for (int i = 0; i < points.Count; ++i) {

                    var candidatePoint = points[i];
                    // A point is never its own destination.
                    if (candidatePoint == point) continue;

                    if (SkillFilterBase.InAlliance(owner, candidatePoint.GetOwner(), this.info.runToFilter) == false) continue;

                    var route = module.FindUnlocked(point, candidatePoint, out var _);
                    // Candidates without an unlocked route are skipped.
                    if (route == null) continue;

                    // The strict comparison keeps the earlier point in the list when lengths are
                    // equal.
                    if (route.GetLength() >= minLength) continue;

                    minLength = route.GetLength();
                    nearestPoint = candidatePoint;

                }

                // With no reachable destination, the produced units stay where they are.
                if (nearestPoint == null) return;
                
                point.GoByCustomOwner(nearestPoint, producedCount, this.owner);
                
            }
            
        }

    }

}
