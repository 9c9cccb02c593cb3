/*
 * Selects units of allowed owners inside an elliptical area around a position, optionally shaped
 * as an expanding ring. The radius is inRange, or inRange grown by rangeVelocity times the skill
 * element's elapsed time. A positive ringWidth limits hits to a band around that radius. Because
 * the ring moves between ticks, a unit it passed over in one step is also caught by comparing its
 * previous position with the previous radius. GetUnits scans every unit of each matching group and
 * can cap the result with a random sample; TestObject applies the same geometry to a single
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay;
using UnityEngine;
namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public class SkillUnitsFilter : SkillRangeFilterBase
    {
        [Header("Units Filter")]
        [Tooltip("Set -1 to disable ringWidth check.")]
        public float ringWidth = -1.0f;
        /// <summary>
        /// A value of 0 or below keeps every match.
        /// </summary>
        public int maxCount = -1;
        [Tooltip("Set -1 to disable ring progress.")]
        public float rangeVelocity = -1.0f;

        public override List<IModifiable> GetObjects(SkillElement skillElement, float timeShift = 0.0f)
        {
            return GetUnits(skillElement, skillElement.mousePosition, timeShift:timeShift);
        }

        public override List<IModifiable> GetObjects(SkillElement skillElement, Vector2 position,
            float timeShift = 0.0f)
        {
            return GetUnits(skillElement, position, timeShift: timeShift);
        }


        public bool TestObject(SkillElement skillElement, Vector2 position, IModifiable modifiable,
            float timeShift = 0.0f)
        {
            // Example: inRange 1, rangeVelocity 2, time 0.5 and prevTime 0.4 give range 2 and
            // prevRange 1.8. timeShift moves both times forward by the same amount.
            var range = rangeVelocity >= 0f ? inRange + rangeVelocity * (skillElement.time + timeShift) : inRange;
            var halfWidth = ringWidth / 2f;
            var prevRange = rangeVelocity >= 0f ? inRange + rangeVelocity * (skillElement.prevTime + timeShift) : inRange;

            return TestObject(skillElement, position, modifiable, range, halfWidth, prevRange);
        }

        public List<IModifiable> GetUnits(SkillElement skillElement, bool withFakeUnits = false, float timeShift = 0.0f)
        {
            return GetUnits(skillElement, skillElement.mousePosition, withFakeUnits, timeShift);
        }

        public List<IModifiable> GetUnits(SkillElement skillElement, Vector2 position, bool withFakeUnits = false, float timeShift = 0.0f)
        {
            const bool inOrOut = true;

            // Groups are first narrowed by the owner filter, so units of other players are never
            // visited.
            var allGroups = Battle.current.units.GetFilteredGroup(group => IsAllianceValid(skillElement, group));

            var result = new List<IModifiable>();

            bool testRange = inRange >= 0;
            float range = rangeVelocity >= 0f ? inRange + rangeVelocity * (skillElement.time + timeShift) : inRange;
            float halfWidth = ringWidth / 2f;
            float prevRange = rangeVelocity >= 0f ? inRange + rangeVelocity * (skillElement.prevTime + timeShift) : inRange;

            for (int i = 0; i < allGroups.Count; i++)
            {
                var group = allGroups[i];
                // Fake groups are skipped unless withFakeUnits is set; TestObject has no such
                // check.
                if (group.isFake && withFakeUnits == false) continue;

                var unit = group.units.first;
                while (unit != null)
                {
                    var curUnit = unit;
                    // The next link is read before the current unit is handled, so the continue
                    // statements below still advance the walk.
                    unit = unit.next;

                    // Units with a throwBackSkill set are never selected here.
                    if (curUnit.throwBackSkill != null)
                        continue;

                    // With a negative inRange no geometry is applied, and every unit of the
                    // allowed groups is kept.
                    if (!testRange)
                    {
                        result.Add(curUnit);
                    }
                    else if (halfWidth > 0)
                    {
                        // A unit is inside the band when it lies within the outer ellipse of
                        // radius range + halfWidth but not within the inner one. When range -
                        // halfWidth is 0 or less there is no inner hole.
                        bool inOuterCircle = Math.IsInEllipse(curUnit.position, position, range + halfWidth, (range + halfWidth) * Battle.current.parameters.world.aspectRatio) == inOrOut;
                        if (inOuterCircle)
                        {
                            bool inInnerCircle = range - halfWidth > 0f && Math.IsInEllipse(curUnit.position, position, range - halfWidth, (range - halfWidth) * Battle.current.parameters.world.aspectRatio);
                            if (!inInnerCircle)
                            {
                                result.Add(curUnit);
                                continue;
                            }
                        }

                        // Catches units the ring jumped over: a unit outside the previous outer
                        // ellipse and now inside the current inner one was crossed during the
                        // step. For example, with halfWidth 0.5, prevRange 3 and range 5, a unit
                        // resting at an ellipse-scaled distance of 4 was outside 3.5 and is now
                        // inside 4.5, so it is added.
                        var inOuterCirclePrev = Math.IsInEllipse(curUnit.prevPosition, position, prevRange + halfWidth, (prevRange + halfWidth) * Battle.current.parameters.world.aspectRatio);
                        if (!inOuterCirclePrev)
                        {
                            // A previous outer radius of 0 or less means the ring had not started
                            // yet, so only presence in the current outer ellipse counts.
                            if (prevRange + halfWidth <= 0f)
                            {
                                if (inOuterCircle)
                                    result.Add(curUnit);
                            }
                            else if (Math.IsInEllipse(curUnit.position, position, range - halfWidth, (range - halfWidth) * Battle.current.parameters.world.aspectRatio))
                            {
                                result.Add(curUnit);
                            }
                        }
                    }
                    else
                    {
                        if (Math.IsInEllipse(curUnit.position, position, range, range * Battle.current.parameters.world.aspectRatio))
                        {
                            result.Add(curUnit);
                        }
                    }
                }
            }

            if (maxCount > 0)
            {
                // Shuffle followed by Take gives a random subset of at most maxCount units.
                result = result.Shuffle().Take(maxCount).ToList();
            }
            return result;
        }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            const bool inOrOut = true;
            if (inRange < 0.0f) return true;

            return Math.IsInEllipse(position, center, inRange, inRange * Battle.current.parameters.world.aspectRatio) ==
                   inOrOut;
        }

        public bool TestObject(SkillElement element, Vector2 position, IModifiable modifiable, float range, float halfWidth, float prevRange)
        {
            const bool inOrOut = true;
            // A negative inRange accepts any object without a geometry test.
            if (inRange < 0.0f) return true;

            if (halfWidth > 0f)
            {
                bool inOuterCircle = Math.IsInEllipse(modifiable.position, position, range + halfWidth, (range + halfWidth) * Battle.current.parameters.world.aspectRatio) == inOrOut;
                if (inOuterCircle)
                {
                    bool inInnerCircle = range - halfWidth > 0f && Math.IsInEllipse(modifiable.position, position, range - halfWidth, (range - halfWidth) * Battle.current.parameters.world.aspectRatio);
                    if (!inInnerCircle)
                    {
                        return true;
                    }
                }

                // Same swept-ring test as in GetUnits, using the object's previous position
                // against prevRange.
                var inOuterCirclePrev = Math.IsInEllipse(modifiable.prevPosition, position, prevRange + halfWidth, (prevRange + halfWidth) * Battle.current.parameters.world.aspectRatio);
                if (!inOuterCirclePrev)
                {
                    if (prevRange + halfWidth <= 0f)
                    {
                        if (inOuterCircle)
                            return true;
                    }
                    else if (Math.IsInEllipse(modifiable.position, position, range - halfWidth, (range - halfWidth) * Battle.current.parameters.world.aspectRatio))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if (Math.IsInEllipse(modifiable.position, position, range, range * Battle.current.parameters.world.aspectRatio))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsAllianceValid(SkillElement skillElement, UnitGroup group)
        {
            return SkillFilterBase.InAlliance(skillElement.owner, group.owner, ownerFilter);
        }
    }
}
