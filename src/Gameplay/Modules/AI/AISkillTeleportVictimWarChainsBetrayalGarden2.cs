/*
 * Four AI skill assistants each decide, from the AI's map state and the live unit groups, whether
 * and where to cast one skill. Every TryToUseSkill scans candidates, keeps a running best, and
 * ends by calling UseSkill with that candidate's position. Returning false means nothing was cast
 * this call. The teleport assistant also orders units to move after a successful cast. The area
 * assistant keeps a weight between calls and casts only once that weight stops rising.
 */
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    /// <summary>
    /// Casts from the richest safe point the AI owns, then sends that point's units to the owned,
    /// attacked point that would end up with the highest defense.
    /// </summary>
    public class AISkillTeleport : AISkillAssistantBase
    {
        /// <summary>
        /// Fraction of a point's value that the skill moves. It is read once in the constructor and
        /// stays 0 when no PointsTeleport modifier exists.
        /// </summary>
        private float percent;
        private PointsTeleport teleportData;
        private SkillPointsFilter filter;

        public AISkillTeleport(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
            InitPercent();
        }

        /// <summary>
        /// When no item has a PointsTeleport modifier, teleportData stays null, and TryToUseSkill
        /// then refuses to cast. The same happens when the target filter is not a
        /// SkillPointsFilter, because filter stays null.
        /// </summary>
        private void InitPercent()
        {
            var teleportItem = skillData.items.FirstOrDefault(x => x.modificators.Any(m => m is PointsTeleport));
            if (teleportItem == null)
            {
                return;
            }
            teleportData = teleportItem.modificators.OfType<PointsTeleport>().FirstOrDefault();
            if (teleportData == null)
            {
                return;
            }
            percent = teleportData.movePercent.Get() / 100;
            filter = teleportData.targetFilter as SkillPointsFilter;
        }

        public override bool TryToUseSkill()
        {
            if (teleportData == null)
            {
                return false;
            }
            if (filter == null)
            {
                return false;
            }
            AI6MapState mapState = ai.mapState;
            Player owner = ai.GetOwner();
            //CHEKING FROM POINTS
            PointInfo fromPointInfo = null;
            float moveValueFrom = float.NegativeInfinity;
            // The source is the point the AI owns, with no attack heading at it, whose value times
            // percent is largest. For example, a value of 40 with percent 0.5 gives 20 units to
            // move.
            for (int i = 0; i < mapState.count; i++)
            {
                AI6MapState.PointState pointState = mapState[i];
                if (pointState.point.GetOwner() != owner)
                {
                    continue;
                }
                if (pointState.attackValueOnTheWay > 0)
                {
                    continue;
                }
                float moveValue = pointState.point.baseModule.value * this.percent;
                if (fromPointInfo == null || moveValueFrom < moveValue)
                {
                    fromPointInfo = pointState.point;
                    moveValueFrom = moveValue;
                }
            }
            if (fromPointInfo == null)
            {
                return false;
            }
            //SEARCH FOR TARGET
            PointInfo targetPointInfo = null;
            float targetFullDefense = float.NegativeInfinity;
            // A target must differ from the source, pass the skill's filter, belong to the AI,
            // have an incoming attack and have positive full defense. The first candidate is
            // always taken; later ones replace it only when strictly better.
            for (int i = 0; i < mapState.count; i++)
            {
                AI6MapState.PointState target = mapState[i];
                if (target.point == fromPointInfo)
                {
                    continue;
                }
                if (!filter.TestPoint(target.point, owner, null, false))
                {
                    continue;
                }
                if (target.point.GetOwner() != owner)
                {
                    continue;
                }
                if (target.attackValueOnTheWay <= 0)
                {
                    continue;
                }
                float point_fulldefense = target.fullDefense;
                if (point_fulldefense <= 0)
                {
                    continue;
                }
                // The moved amount is scaled by the target's defense coefficient before it is
                // added. With 20 moved, a coefficient of 1.5 and full defense 30, resultDefense is
                // 30 + 30 = 60.
                float coef = target.point.baseModule.GetFullDefenseCoefficient(null);
                float moveValue = moveValueFrom * coef;
                float resultDefense = point_fulldefense + moveValue;
                if (resultDefense <= 0)
                {
                    continue;
                }
                if (targetPointInfo == null || targetFullDefense < resultDefense)
                {
                    targetPointInfo = target.point;
                    targetFullDefense = resultDefense;
                }
            }
            if (targetPointInfo == null)
            {
                return false;
            }
            // The skill is cast at the source first, and units are sent only if the cast succeeds,
            // so a failed cast leaves the source untouched.
            if (!this.UseSkill(fromPointInfo.GetPosition()))
            {
                return false;
            }
            fromPointInfo.Go(targetPointInfo, 100);
            return true;
        }
    }


    /// <summary>
    /// Casts when the AI's side is behind or level on morale, at the safest point holding the most
    /// available units.
    /// </summary>
    public class AISkillVictim : AISkillAssistantBase
    {
        public AISkillVictim(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
            InitEnergyPerUnit();
        }

        private void InitEnergyPerUnit()
        {
            for (int index = 0; index < skillData.items.Length; index++)
            {
                SkillDataElement item = skillData.items[index];
                for (int mi = 0; mi < item.modificators.Length; mi++)
                {
                    PointsVictim modificator = item.modificators[mi] as PointsVictim;
                    if (modificator == null)
                    {
                        continue;
                    }
                    return;
                }
            }
        }

        public override bool TryToUseSkill()
        {
            PlayersModule playersModule = Battle.current.players;
            Player[] players = playersModule.players;
            Player owner = ai.GetOwner();
            // Refuses when the owner is dead or its morale index is already 3 or higher.
            if (owner.dead || owner.currentMoraleIndex >= 3)
            {
                return false;
            }
            int enemyCount = 0;
            int playerCount = 0;
            float enemysMorale = 0f;
            float currentMorale = 0f;

            // Living players are split into the owner's side (allies plus the owner) and everyone
            // else, and moralePoints are summed for each side.
            for (int i = 0; i < players.Length; i++)
            {
                Player player = players[i];
                if (player.dead)
                {
                    continue;
                }
                if (playersModule.CompareMyRelations(owner, player, PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    playerCount += 1;
                    currentMorale += player.moralePoints;
                }
                else
                {
                    enemyCount += 1;
                    enemysMorale += player.moralePoints;
                }
            }
            if (playerCount == 0 || enemyCount == 0)
            {
                return false;
            }
            // Enemy morale must be at least the owner side's. Allies 50 against enemies 80 gives d
            // = 30 and proceeds; 80 against 50 gives -30 and stops; equal totals also proceed.
            float d = enemysMorale - currentMorale;
            if (d < 0f)
            {
                return false;
            }
            AI6MapState mapState = ai.mapState;
            AI6MapState.PointState pointState = null;
            // Among all points with no incoming attack, keeps the one with the most
            // availableUnits; on a tie the earlier point stays.
            for (int j = 0; j < mapState.count; j++)
            {
                AI6MapState.PointState pointState2 = mapState[j];
                if (pointState2.attackValueOnTheWay > 0f)
                {
                    continue;
                }
                if (pointState == null || pointState2.availableUnits > pointState.availableUnits)
                {
                    pointState = pointState2;
                }
            }
            return pointState != null && UseSkill(pointState.point.GetPosition());
        }
    }

    /// <summary>
    /// Finds the enemy point the AI's own groups are converging on most, then casts at the point
    /// sending the most reinforcements toward it.
    /// </summary>
    public class AISkillWarChains : AISkillAssistantBase
    {
        public AISkillWarChains(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {

        }

        /// <summary>
        /// Reused for both per-point tallies. It is cleared at the start and between the two passes
        /// so the first pass's counts never leak into the second.
        /// </summary>
        readonly Dictionary<PointInfo, int> tempPoints = new Dictionary<PointInfo, int>();
        public override bool TryToUseSkill()
        {
            tempPoints.Clear();
            PlayersModule playersModule = Battle.current.players;
            Player neutral = playersModule.neutral;
            Player owner = this.ai.GetOwner();
            IntrusiveList<UnitGroup> groups = Battle.current.units.groups;
            //CALCULATION OF OUR TARGETS
            for (UnitGroup unitGroup = groups.first; unitGroup != null; unitGroup = unitGroup.next)
            {
                if (unitGroup.isFake)
                {
                    continue;
                }
                if (unitGroup.owner != owner)
                {
                    continue;
                }
                PointInfo point = unitGroup.toPoint;
                Player pointOwner = point.GetOwner();
                if (pointOwner == neutral)
                {
                    continue;
                }
                if (!playersModule.CompareMyRelations(owner, pointOwner, PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }
                if (!tempPoints.ContainsKey(point))
                {
                    tempPoints[point] = 0;
                }
                tempPoints[point] += unitGroup.count;
            }
            if (tempPoints.Count == 0)
            {
                return false;
            }
            PointInfo targetPoint = null;
            int max = 0;
            // Keeps the destination with the largest tally; on equal tallies the one enumerated
            // first stays.
            foreach (KeyValuePair<PointInfo, int> t in tempPoints)
            {
                if (targetPoint == null || t.Value > max)
                {
                    targetPoint = t.Key;
                    max = t.Value;
                }
            }
            if (targetPoint == null)
            {
                return false;
            }
            tempPoints.Clear();
            //CALCULATION OF FROM POINTS
            Player targetOwner = targetPoint.GetOwner();
            // Pass two covers groups of any player that are not closed and are headed to the
            // chosen target. For those whose owner is on the target owner's side, needCount is
            // added to the tally of the point they left.
            for (UnitGroup unitGroup = groups.first; unitGroup != null; unitGroup = unitGroup.next)
            {
                if (unitGroup.IsClosed())
                {
                    continue;
                }
                PointInfo point = unitGroup.toPoint;
                if (point != targetPoint)
                {
                    continue;
                }
                Player pointOwner = unitGroup.owner;
                if (!playersModule.CompareMyRelations(pointOwner, targetOwner, PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }
                PointInfo fromPoint = unitGroup.fromPoint;
                if (!tempPoints.ContainsKey(fromPoint))
                {
                    tempPoints[fromPoint] = 0;
                }
                tempPoints[unitGroup.fromPoint] += unitGroup.needCount;
            }
            if (tempPoints.Count == 0)
            {
                return false;
            }
            max = 0;
            PointInfo fromPointInfo = null;

            // Same running maximum as pass one; the cast goes at the source point with the largest
            // reinforcement total.
            foreach (KeyValuePair<PointInfo, int> t in tempPoints)
            {
                if (!(fromPointInfo == null || max < t.Value))
                {
                    continue;
                }
                fromPointInfo = t.Key;
                max = t.Value;
            }
            return fromPointInfo != null && UseSkill(fromPointInfo.GetPosition());
        }

    }


    /// <summary>
    /// Area skill aimed at enemy groups threatening points the AI owns; it holds off while the best
    /// spot's weight is still growing.
    /// </summary>
    public class AISkillsBetrayalGarden2 : AISkillAssistantBase
    {
        /// <summary>
        /// Radius each group contributes to the heatmap: half of maxUnitsRange.
        /// </summary>
        public readonly float unitsRange;
        /// <summary>
        /// Best weight seen since the last ResetTest; the next call compares against it to decide
        /// whether to wait.
        /// </summary>
        private float heatmapValue;

        public AISkillsBetrayalGarden2(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
            unitsRange = maxUnitsRange * 0.5f;
        }

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0;
        }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null || unitsRange <= 0f)
            {
                return false;
            }
            AI6MapState mapState = ai.mapState;
            IntrusiveList<UnitGroup> groups = Battle.current.units.groups;
            UnitGroup unitGroup = groups.first;
            AIHeatmap heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();
            Player owner = this.ai.GetOwner();
            // The next link is read before the checks so that continue still advances the walk.
            while (unitGroup != null)
            {
                UnitGroup unitGroup2 = unitGroup;
                unitGroup = unitGroup.next;
                // A group counts only if it does not belong to the owner or an ally, is headed to
                // a point the owner holds, and that point's defenseValue does not exceed its
                // incoming attackValueOnTheWay.
                if (Battle.current.players.CompareMyRelations(owner, unitGroup2.owner, PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }
                PointInfo toPoint = unitGroup2.toPoint;

                Player towner = toPoint.GetOwner();
                if (towner != owner)
                {
                    continue;
                }
                var state = mapState[toPoint.index];
                if (state.defenseValue > state.attackValueOnTheWay)
                {
                    continue;
                }
                heatmap.AddGroup(unitGroup2, true, unitsRange);
            }

            Vector2 pos;
            // Searches the heatmap with the full maxUnitsRange. A weight of zero or less means no
            // worthwhile target and clears the stored weight.
            float count = heatmap.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos, 0.5f);
            if (count <= 0)
            {
                ResetTest();
                return false;
            }
            // Casting waits while the weight keeps rising. Weights 5, 8 and 7 on three calls
            // return false, then false, then cast on the third call at that call's position, after
            // which the stored weight is reset.
            if (count > heatmapValue)
            {
                heatmapValue = count;
                return false;
            }
            ResetTest();
            return UseSkill(pos);
        }
    }

}
