/*
 * Aims an area skill at the spot where the units heatmap scores highest, and casts only once that
 * score has stopped rising between calls. Every group goes into the heatmap flagged as enemy
 * unless it belongs to the owner or an ally.
 */
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillFireRing : AISkillAssistantBase
    {
        /// <summary>
        /// Best score seen on the previous call; cleared by ResetTest whenever the skill fires or
        /// nothing scores.
        /// </summary>
        private float heatmapValue;

        public AISkillFireRing(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0f;
        }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null)
            {
                return false;
            }

            var groups = Battle.current.units.groups;
            var group = groups.first;

            var heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();

            var me = ai.GetOwner();
            while (group != null)
            {
                var next = group;
                group = group.next;

                bool isEnemy = !Battle.current.players.CompareMyRelations(me, next.owner, PlayersModule.PlayersFilter.AlliesAndMe);
                heatmap.AddGroup(next, isEnemy, -1f);
            }

            Vector2 bestPoint;
            float potentialHeatmapValue = heatmap.FindBestPositionAndWeightForAreaSkill(base.maxUnitsRange, out bestPoint);
            if (potentialHeatmapValue <= 0f)
            {
                ResetTest();
                return false;
            }

            // A rising score defers the cast: scores 5 and then 8 are stored and wait, and a
            // following 7 casts at that call's best point.
            if (potentialHeatmapValue > heatmapValue)
            {
                heatmapValue = potentialHeatmapValue;
                return false;
            }

            ResetTest();

            return UseSkill(bestPoint);
        }
    }
}
