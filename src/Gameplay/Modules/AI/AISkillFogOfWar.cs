/*
 * Casts the fog skill over an enemy point that the owner's units will reach partway through the
 * skill's duration and that is still defended. TryToUseSkill first sums, per enemy target point,
 * the needCount of owned groups arriving inside the time window. It then wraps each target in an
 * AttackedPointData that collects nearby supporting points, and orders these in a TreeDictionary
 * by neighbour count. The cast goes to the averaged position of the first entry whose map state
 * shows negative fullDefense.
 */
using System;
using System.Collections.Generic;
using C5;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillFogOfWar : AISkillAssistantBase
    {
        /// <summary>
        /// Holds one target point and the positions of other points near it that count as its
        /// support; CompareTo orders instances by that count, largest first.
        /// </summary>
        private class AttackedPointData : IComparable<AttackedPointData>
        {
            public readonly PointInfo mainPoint;
            private readonly Player mainPointOwner;
            private readonly List<Vector2> positions = new List<Vector2>();

            public AttackedPointData(PointInfo point)
            {
                this.mainPoint = point;
                this.mainPointOwner = point.GetOwner();
            }

            public int count => this.positions.Count;

            public void AddPoint(PointInfo point, float maxRange)
            {
                if (this.mainPoint == point)
                {
                    return;
                }

                var otherPointPlayer = point.GetOwner();
                var playersModule = Battle.current.players;
                // A point is kept when its owner is the target's owner or an ally, or when the
                // point is a tower or neutral; all other points are dropped.
                if (!playersModule.CompareMyRelations(this.mainPointOwner, otherPointPlayer, PlayersModule.PlayersFilter.AlliesAndMe)
                    && point.baseModule.type != PointInfo.Type.Tower
                    && otherPointPlayer != playersModule.neutral)
                {
                    return;
                }

                // The search radius is two thirds of the passed range: a range of 300 gives 200,
                // which is compared as 40000 against the squared distance.
                maxRange *= 2f/3f;

                float maxRangeSqr = maxRange * maxRange;
                float sqrMagnitude = (this.mainPoint.GetPosition() - point.GetPosition()).sqrMagnitude;
                if (sqrMagnitude > maxRangeSqr)
                {
                    return;
                }

                this.positions.Add(point.GetPosition());
            }

            public int CompareTo(AttackedPointData other)
            {
                // Returns other's count minus this count, so more neighbours sort first: 5 against
                // 2 gives -3, putting the 5 ahead.
                return -this.positions.Count + other.positions.Count;
            }

            /// <summary>
            /// With neighbours, averages them together with the main point: a main point at (0,0)
            /// with (3,0) and (0,3) sums to (3,3), and dividing by 3 gives (1,1). Without
            /// neighbours, it returns the main point shifted in a random direction by up to range.
            /// </summary>
            public Vector2 GetAveragePosition(float range)
            {
                Vector2 avg = this.mainPoint.GetPosition();
                if (this.positions.Count > 0)
                {
                    for (int i = 0; i < this.positions.Count; i++)
                    {
                        avg += positions[i];
                    }
                    avg /= (this.positions.Count + 1);
                }
                else
                {
                    Vector2 random = Vector2.right;
                    random = (Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.forward) * random);
                    random *= UnityEngine.Random.Range(0f, range);
                    avg += random;
                }

                return avg;
            }
        }

        /// <summary>
        /// Total needCount of qualifying groups per target point, rebuilt on each TryToUseSkill
        /// call.
        /// </summary>
        private readonly Dictionary<PointInfo, int> targets = new Dictionary<PointInfo, int>();

        private readonly TreeDictionary<AttackedPointData, int> sortedTargets =
            new TreeDictionary<AttackedPointData, int>();

        public AISkillFogOfWar(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        public override bool TryToUseSkill()
        {
            // A zero or negative duration leaves no arrival window, so nothing is tried.
            if (this.skillDuration <= 0f)
            {
                return false;
            }

            this.targets.Clear();

            var groups = Battle.current.units.groups;
            var group = groups.first;
            var me = this.ai.GetOwner();
            var playersModule = Battle.current.players;
            var neutralPlayer = playersModule.neutral;
            // Groups arriving outside 25% to 75% of the duration are skipped. Only those inside
            // that window mark a target.
            var minDuration = this.skillDuration * 0.25f;
            var maxDuration = this.skillDuration * 0.75f;
            while (group != null)
            {
                var next = group;
                group = group.next;
                if (next.owner != me)
                {
                    continue;
                }

                // With a duration of 8 the window is 2 to 6; groups reaching their target sooner
                // or later are passed over.
                if (next.minTimeToTarget < minDuration || next.minTimeToTarget > maxDuration)
                {
                    continue;
                }

                var target = next.toPoint;

                var enemyPlayer = target.GetOwner();
                if (neutralPlayer == enemyPlayer)
                {
                    continue;
                }

                if (!playersModule.CompareMyRelations(me, enemyPlayer, PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }

                if (!this.targets.ContainsKey(target))
                {
                    this.targets[target] = next.needCount;
                }
                else
                {
                    this.targets[target] += next.needCount;
                }
            }

            if (this.targets.Count == 0)
            {
                return false;
            }

            this.sortedTargets.Clear();
            var points = Battle.current.gameplay.points;
            foreach (var kvp in this.targets)
            {
                AttackedPointData structure = new AttackedPointData(kvp.Key);
                for (int i = 0; i < points.Count; i++)
                {
                    structure.AddPoint(points[i], this.maxUnitsRange);
                }

                if (structure.count == 0)
                {
                    continue;
                }

                // Keys compare by neighbour count alone. A second target with the same count is
                // therefore found as already present, and only adds its needCount to the first
                // target's entry.
                if (!this.sortedTargets.Contains(structure))
                {
                    this.sortedTargets.Add(structure, kvp.Value);
                }
                else
                {
                    this.sortedTargets[structure] += kvp.Value;
                }
            }

            foreach (var kvp in this.sortedTargets)
            {
                PointInfo point = kvp.Key.mainPoint;
                for (int i = 0; i < this.ai.mapState.count; i++)
                {
                    AI6MapState.PointState state = this.ai.mapState[i];
                    if (state.point != point)
                    {
                        continue;
                    }

                    // A non-negative fullDefense ends the search for this target and moves on to
                    // the next one in sorted order; a negative value casts at once.
                    if (state.fullDefense >= 0f)
                    {
                        break;
                    }
                    
                    return this.UseSkill(kvp.Key.GetAveragePosition(this.maxUnitsRange));
                }
            }

            return false;
        }
    }
}
