/*
 * Adds no effect of its own; it only supplies the filtered points near the skill to the inherited
 * visual steps.
 */
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills
{
    public class PointsDoNothing : PointsFilter<PointsDoNothing>
    {
        public override IEnumerable<PointInfo> GetObjects()
        {
            return GetPoints(skillItem.position);
        }
    }
}
