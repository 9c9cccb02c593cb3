/*
 * Selects map points for a skill: either the single nearest qualifying point, or all qualifying
 * points within an elliptical range of a position. In both paths a point is dropped when it
 * already carries a modificator from the same skill item index. TestPoint then applies the race,
 * level, type, alliance and exclusion rules from the base class.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public class SkillPointsFilter : SkillPointsFilterBase
    {
        public override List<IModifiable> GetPoints(SkillElement element, UnityEngine.Vector2 position)
        {
            if (oneNearest)
            {
                // inRange is passed to the nearest-point lookup along with the predicate below.
                // The result is a one-element list, or null when nothing qualifies.
                PointInfo nearestPoint = Battle.current.gameplay.GetNearestPointInfo(position, inRange,
                    point =>
                    {
                        var modifiers = point.modificators;

                        //don't allow take already made skill;
                        if (modifiers != null)
                        {
                            for (int i = 0; i < modifiers.Count; i++)
                            {
                                if (modifiers[i].skillElement.skillItem.index == element.skillItem.index)
                                    return false;
                            }
                        }

                        return TestPoint(point, element.owner, element);
                    });

                if (nearestPoint != null)
                    return new List<IModifiable>() {nearestPoint};

                return null;
            }

            // Without oneNearest, an empty match gives an empty list, not null.
            var points = Battle.current.gameplay.GetFilteredPoints(null).ToList();

            points = points.Where((p) =>
            {
                var modifiers = p.modificators;

                //don't allow take already made skill;
                if (modifiers != null)
                {
                    for (int i = 0; i < modifiers.Count; i++)
                    {
                        if (modifiers[i].skillElement.skillItem.index == element.skillItem.index)
                            return false;
                    }
                }

                return TestPoint(p, element.owner, element);
            }).ToList();

            if (inRange >= 0.0f)
            {
                // The second ellipse radius is scaled by the world aspect ratio; for example,
                // inRange 2 with aspect ratio 0.5 gives radii 2 and 1. A negative inRange skips
                // the range check entirely.
                var rangeY = inRange * Battle.current.parameters.world.aspectRatio;
                points = points
                    .Where((p) =>
                    {
                        var pointPosition = p.baseModule.GetPosition();

                        return Math.IsInEllipse(position, pointPosition, inRange, rangeY);
                    })
                    .ToList();
            }

            return points
                    .Cast<IModifiable>()
                    .ToList();
        }
    }
}
