/*
 * Position-only filter that selects no objects: GetObjects returns the base null, InRange always
 * fails, and startRange stays 0 whatever is written to it.
 */
using System.Collections.Generic;
using UnityEngine;
using BRINOLIO.Database.Skills;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public class SkillPositionFilter : SkillFilterBase
    {
        public override List<IModifiable> GetObjects(SkillElement element, float timeShift = 0.0f)
        {
            return base.GetObjects(element, timeShift);
        }

        public override float startRange { get { return 0; } set { } }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            return false;
        }
    }
}
