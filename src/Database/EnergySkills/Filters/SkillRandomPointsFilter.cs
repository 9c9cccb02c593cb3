/*
 * Picks one random qualifying map point for a skill, ignoring the given position, inRange and
 * oneNearest. Every gameplay point is tested with TestPoint. If none passes it returns null;
 * otherwise it returns a one-element list whose index comes from the battle's shared random
 * source.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    using BRINOLIO.Gameplay.Modules.AI;

    public class SkillRandomPointsFilter : SkillPointsFilterBase
    {
        public override List<IModifiable> GetPoints(SkillElement element, Vector2 position)
        {
            var points = Battle.current.gameplay.points
                .Where((x) => TestPoint(x, element.owner, element)).ToList();

            if (points.Count == 0)
                return null;

            int randomInt = Battle.current.random.GetInt(0, points.Count);
            PointInfo randomPoint = points[randomInt];

            var result = new List<IModifiable>() { randomPoint };

            return result;
        }
    }
}
