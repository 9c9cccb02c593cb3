/*
 * Chooses where to drop the freeze by scoring candidate positions on a units heatmap built from
 * every group, with any group not owned by the owner or an ally marked as enemy. It holds the cast
 * until the best score no longer improves.
 */
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillFreeze : AISkillAssistantBase
    {
        /// <summary>
        /// Peak score carried between calls. It is zero after ResetTest, so the first positive
        /// score is always stored rather than cast.
        /// </summary>
        private float heatmapValue;

        public AISkillFreeze(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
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
            // No positive score means no worthwhile spot, so the stored peak is dropped as well.
            if (potentialHeatmapValue <= 0f)
            {
                ResetTest();
                return false;
            }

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
