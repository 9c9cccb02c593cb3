/*
 * Shared rules for skill filters that target map points. Both GetObjects overloads route to the
 * abstract GetPoints, and the one without a position uses the element's mouse position. TestPoint
 * checks a point, or a building description, against the race bitmask, an optional inclusive level
 * window, the type bitmask and the owner filter. For points it also requires the UseSkills allow
 * flag and, unless disabled, rejects points already holding a conflicting skill. InRange and
 * FilterAlliance apply the same range and alliance rules for callers that test positions or lists
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public abstract class SkillPointsFilterBase : SkillRangeFilterBase
    {
        [Header("Points Filter")]
        [BitMask(typeof(PointInfo.Type))]
        public PointInfo.Type typeFilter;

        [Tooltip("Range not check if this option enabled")]
        public bool oneNearest;  // return only 1 pointInfo - nearest
        /// <summary>
        /// Defaults to all four races, so no point is rejected on race unless races are removed
        /// here.
        /// </summary>
        [BitMask(typeof(RaceInfo.Race))]
        public RaceInfo.Race raceFilter = RaceInfo.Race.Race1 | RaceInfo.Race.Race2 | RaceInfo.Race.Race3 | RaceInfo.Race.Race4;
        /// <summary>
        /// A value of 0 or below disables the bound. For example, levelFrom 2 and levelTo 4 accept
        /// levels 2 to 4 and reject 1 and 5.
        /// </summary>
        public int levelFrom = -1;
        public int levelTo = -1;

        public abstract List<IModifiable> GetPoints(SkillElement element, Vector2 position);

        public override List<IModifiable> GetObjects(SkillElement element, float timeShift = 0.0f)
        {
            return GetPoints(element, element.mousePosition);
        }

        public override List<IModifiable> GetObjects(SkillElement element, Vector2 position, float timeShift = 0.0f)
        {
            return GetPoints(element, position);
        }

        public bool InAlliance(PointInfo point, Gameplay.Player owner)
        {
            return SkillFilterBase.InAlliance(owner, point.GetOwner(), ownerFilter);
        }

        public bool TestPoint(BuildingInfo buildingInfo, Gameplay.Player pointOwner, Gameplay.Player player)
        {
            if ((pointOwner.race.raceType & raceFilter) == 0) return false;
            if (levelFrom > 0)
            {
                if (buildingInfo.parameters.level < levelFrom) return false;
            }
            if (levelTo > 0)
            {
                if (buildingInfo.parameters.level > levelTo) return false;
            }

            // Resolves to the static SkillFilterBase.InAlliance with ownerFilter.
            return ((typeFilter & buildingInfo.parameters.type) != 0) && InAlliance(pointOwner, player, ownerFilter);
        }

        public bool TestPoint(PointInfo point, Gameplay.Player player, SkillElement element = null, bool checkExclude = true)
        {
            if (point.HasAllowFlag(PointInfo.AllowType.UseSkills) == false) return false;

            var pointOwner = point.GetOwner();
            if ((pointOwner.race.raceType & raceFilter) == 0) return false;
            if (levelFrom > 0)
            {
                if (point.baseModule.level < levelFrom) return false;
            }
            if (levelTo > 0)
            {
                if (point.baseModule.level > levelTo) return false;
            }

            // The exclusion check runs last, and only when checkExclude is true.
            return ((typeFilter & point.baseModule.type) != 0) && InAlliance(point, player) && (!checkExclude || !CheckExcludingSkills(point, element));
        }

        /// <summary>
        /// Returns true when any modificator already on the point comes from a skill with the same
        /// botSkill type, or with a type listed in this element's excludeSkillsTypes. A null
        /// element, or a point without modificators, returns false.
        /// </summary>
        public bool CheckExcludingSkills(PointInfo point, SkillElement element)
        {
            if (element == null) return false;

            var skillType = element.skillItem.skillData.botSkill;
            var excluding = element.skillItem.skillData.excludeSkillsTypes;

            var modifiers = point.modificators;
            if (modifiers == null || modifiers.Count == 0) return false;

            for (int i = 0; i < modifiers.Count; i++)
            {
                var curModifier = modifiers[i];

                var curType = curModifier.skillElement.skillItem.skillData.botSkill;
                if (skillType == curType) return true;

                for (int j = 0; j < excluding.Length; j++)
                {
                    if (curType == excluding[j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IEnumerable<PointInfo> FilterAlliance(IEnumerable<PointInfo> list, Gameplay.Player owner)
        {
            // The Where is deferred, so alliance is evaluated only when the sequence is
            // enumerated.
            return list.Where(point => InAlliance(point, owner));
        }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            const bool inOrOut = true;
            // A negative inRange disables the test and accepts every position.
            if (inRange < 0.0f) return true;

            return Math.IsInEllipse(position, center, inRange,
                       inRange * Battle.current.parameters.world.aspectRatio) == inOrOut;
        }
    }
}
