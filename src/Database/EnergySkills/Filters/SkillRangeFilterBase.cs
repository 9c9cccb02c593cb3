/*
 * Adds an owner filter and a range to the filter base; startRange reads and writes inRange
 * directly. Its own GetObjects return no objects and its InRange always fails, leaving real
 * selection to subclasses.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay.Modules.AI;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    public class SkillRangeFilterBase : SkillFilterBase
    {
        public PlayersFilter ownerFilter;

        [Tooltip("Set -1 to disable inRange check.")]
        public float inRange = -1.0f;

        /// <summary>
        /// Both GetObjects overloads return this same instance, so callers must not add to it.
        /// </summary>
        readonly List<IModifiable> emptyList = new List<IModifiable>();

        public override float startRange
        {
            get { return inRange; }
            set { inRange = value; }
        }

        public override List<IModifiable> GetObjects(SkillElement skillElement, float timeShift = 0.0f)
        {
            return emptyList;
        }

        public override List<IModifiable> GetObjects(SkillElement skillElement, Vector2 position,
            float timeShift = 0.0f)
        {
            return emptyList;
        }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            return false;
        }
    }
}
