/*
 * Picks an enemy house or tower whose production or kill record makes it worth lowering, and casts
 * the skill on its position. The constructor reads the level change from the skill's first
 * PointsIncreaseLevel modificator. Each TryToUseSkill call then scans every gameplay point and
 * filters it by resulting level, type and enemy ownership. It scores the points that remain and
 * aims at the highest score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillDowngrade : AISkillAssistantBase
    {
        /// <summary>
        /// Added to each point's level to test what the point would become; stays -1 when the skill
        /// data has no PointsIncreaseLevel modificator.
        /// </summary>
        private int downgradeLevel = -1;
        private readonly List<PointInfo> targetPoints = new List<PointInfo>();

        public AISkillDowngrade(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
            InitDowndradeLevel();
        }

        private void InitDowndradeLevel()
        {
            var itemWithModificator = skillData.items.FirstOrDefault (x => x.modificators.Any (m => m is PointsIncreaseLevel));
            if (itemWithModificator == null)
            {
                return;
            }
            
            var modificator = itemWithModificator.modificators.OfType<PointsIncreaseLevel>().FirstOrDefault();
            if (modificator == null)
            {
                return;
            }
            
            downgradeLevel = modificator.upgradeValue;
        }

        public override bool TryToUseSkill()
        {
            targetPoints.Clear();

            var points = Battle.current.gameplay.points;

            float bestScore = float.NegativeInfinity;
            PointInfo bestPoint = null;
            
            var players = Battle.current.players;
            var me = ai.GetOwner();

            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                // Only points whose level after the change stays above 2 are considered: with the
                // default -1, level 3 gives 2 and is skipped, while level 4 gives 3 and passes.
                if (point.baseModule.level + downgradeLevel <= 2)
                {
                    continue;
                }
                
                switch (point.baseModule.type)
                {
                    case PointInfo.Type.House:
                    case PointInfo.Type.Tower:
                        break;
                    default:
                        continue;
                }
                
                if (!players.CompareMyRelations(me, point.GetOwner(), PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }

                int score = 0;
                switch (point.baseModule.type)
                {
                    case PointInfo.Type.House:
                        score = (int) point.houseModule.values.producedUnits;
                        break;
                    case PointInfo.Type.Tower:
                        score = point.towerModule.values.killCount * 2;
                        break;
                }

                // Points scoring below 100 are ignored. A house needs 100 produced units; a tower
                // needs 50 kills, since its kill count is doubled.
                if (score < 100)
                {
                    continue;
                }
                
                // Strictly greater wins, so on a tie the point earlier in the list is kept.
                if (bestPoint == null || score > bestScore)
                {
                    bestPoint = point;
                    bestScore = score;
                }
            }

            return bestPoint != null && base.UseSkill(bestPoint.GetPosition());
        }
    }
}
