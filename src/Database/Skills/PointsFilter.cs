/*
 * Base for point skills that pick scene points by a type bitmask, optional level bounds and an
 * ownership relation to the skill's owner. For targeting it also applies an optional elliptical
 * range or picks a single nearest point. GetAllPointsByFilter applies every filter except the
 * range, while GetPoints picks the points an effect lands on. Results built with Where are
 * deferred, so they re-run against live levels and owners each time they are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;
using BRINOLIO.Gameplay;
using static BRINOLIO.Gameplay.Modules.AI.AISkillAssistant;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Database.Skills
{
    public class PointsFilter<T> : SkillVisualPoints<T> where T : SkillInfoElementBase
    {
        [Header("Points Filter")]
        [BitMask(typeof(PointInfo.Type))]
        public PointInfo.Type typeFilter;

        /// <summary>
        /// A bound of 0 or less turns that side of the level check off.
        /// </summary>
        public int levelFrom = -1;
        public int levelTo = -1;

        [Tooltip("Set -1 to disable inRange check.")]
        public float inRange = -1f;
        [Tooltip("Range not check if this option enabled")]
        public bool oneNearest = false;

        public PlayersFilter ownerFilter;

        /// <summary>
        /// Points already carrying a modificator from a skill of one of these bot skill types are
        /// skipped.
        /// </summary>
        public SkillType[] excludingSkillTypes = null;

        private IEnumerable<PointInfo> tmp;

        public override float GetValue()
        {
            // Scales the range by progress, so a range of 2 at progress 0.5 gives 1.
            return inRange * GetProgress();
        }

        public override IEnumerable<PointInfo> GetAllPointsByFilter()
        {
            var points = battle.gameplay.GetFilteredPoints();
            // Type bits are compared as bytes, so only the low eight flags count. With levelFrom 2
            // and levelTo 0, every point of level 2 or more is kept.
            points = points.Where(p => (levelFrom <= 0 || p.baseModule.level >= levelFrom) &&
                                       (levelTo <= 0 || p.baseModule.level <= levelTo) &&
                                       ((byte) typeFilter & (byte) p.baseModule.type) != 0 && !CheckExcludingSkills(p));
            points = FilterAlliance(points);

            return points;
        }
        
        public IEnumerable<PointInfo> GetPoints(Vector2 position)
        {
            if (oneNearest)
            {
                // inRange is passed on as given, and the predicate repeats the level, type,
                // ownership and excluded-skill checks.
                var nearestPoint = battle.gameplay.GetNearestPointInfo(position, inRange,
                point =>
                {
                    if (levelFrom > 0 && point.baseModule.level < levelFrom)
                        return false;

                    if (levelTo > 0 && point.baseModule.level > levelTo)
                        return false;

                    return ((byte)typeFilter & (byte)point.baseModule.type) != 0 && InAlliance(point) && !CheckExcludingSkills(point);
                });

                tmp = (nearestPoint != null) ? new List<PointInfo>() { nearestPoint } : new List<PointInfo>();
                
                return tmp;
            }
            
            tmp = battle.gameplay.GetFilteredPoints();
            // Unlike the nearest branch, this path does not drop points that carry excluded skill
            // types.
            tmp = tmp.Where(p => (levelFrom <= 0 || p.baseModule.level >= levelFrom) &&
                                 (levelTo <= 0 || p.baseModule.level <= levelTo) &&
                                 ((byte) typeFilter & (byte) p.baseModule.type) != 0);

            if (inRange >= 0f)
            {
                float rangeX = inRange;
                // The vertical radius scales by the world aspect ratio, so a range of 2 with a
                // ratio of 0.5 tests an ellipse with radii 2 and 1 around the position.
                float rangeY = rangeX * battle.parameters.world.aspectRatio;
                tmp = tmp.Where(p => Math.IsInEllipse(position, p.baseModule.GetPosition(), rangeX, rangeY));
            }

            tmp = FilterAlliance(tmp);
            return tmp;
        }

        public bool InAlliance(PointInfo point)
        {
            switch (ownerFilter)
            {
                case PlayersFilter.All:
                    return true;

                case PlayersFilter.Me:
                    return owner == point.GetOwner();

                // Allies leaves out the owner's own points, while AlliesAndMe keeps them.
                case PlayersFilter.Allies:
                    return battle.players.InAlliance(point.GetOwner(), owner) && owner != point.GetOwner();

                case PlayersFilter.AlliesAndMe:
                    return battle.players.InAlliance(point.GetOwner(), owner);

                // Enemies leaves out neutral points, while EnemiesAndNeutral keeps any point not
                // allied with the owner.
                case PlayersFilter.Enemies:
                    return !battle.players.InAlliance(point.GetOwner(), owner) &&
                           battle.players.neutral != point.GetOwner();

                case PlayersFilter.EnemiesAndNeutral:
                    return !battle.players.InAlliance(point.GetOwner(), owner);

                case PlayersFilter.Neutral:
                    return battle.players.neutral == point.GetOwner();
            }
            // A filter value not listed matches nothing.
            return false;
        }

        public bool CheckExcludingSkills(PointInfo point)
        {
            // With no excluded types, or no modificators on the point, nothing is excluded.
            if (excludingSkillTypes == null || excludingSkillTypes.Length == 0)
                return false;

            var modificators = point.modificators;
            if (modificators == null || modificators.Count == 0)
                return false;

            for (int modIndex = 0; modIndex < modificators.Count; modIndex++)
            {
                // Returns true on the first modificator whose source skill's bot skill type
                // appears in the list.
                var skillType = modificators[modIndex].skillElement.skillItem.skillData.botSkill;
                for (int i = 0; i < excludingSkillTypes.Length; i++)
                {
                    if (skillType == excludingSkillTypes[i])
                        return true;
                }
            }

            return false;
        }

        public IEnumerable<PointInfo> FilterAlliance(IEnumerable<PointInfo> list)
        {            
            return list.Where(point =>
            {
                return InAlliance(point);
            });
        }
    }
}
