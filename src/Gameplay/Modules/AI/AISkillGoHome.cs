/*
 * Casts the skill where the owner's own attacking groups are densest, among groups heading at
 * enemy points whose map state shows positive fullDefense. Only closed groups that start from an
 * on-map point are considered. They go into the heatmap as enemy, with maxUnitsRange as the last
 * argument. The cast waits until the best heatmap score falls below the stored one.
 */
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillGoHome : AISkillAssistantBase
    {
        private float heatmapValue;

        public AISkillGoHome(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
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
            // Starts true and turns false once any group is added, so a value still true after the
            // loop means the heatmap is empty.
            bool hasHeatmapData = true;

            var playersModule = Battle.current.players;

            while (group != null)
            {
                var next = group;
                group = group.next;

                if (!next.IsClosed())
                {
                    continue;
                }

                if (next.owner != me)
                {
                    continue;
                }

                if (next.fromPoint.isOutmap)
                {
                    continue;
                }

                var toPoint = next.toPoint;
                if (playersModule.CompareMyRelations(me, toPoint.GetOwner(), PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }

                // The map state is indexed by the point's index here.
                var toPointState = ai.mapState[toPoint.index];
                if (toPointState.fullDefense > 0)
                {
                    heatmap.AddGroup(next, true, maxUnitsRange);
                    hasHeatmapData = false;
                }
            }

            if (hasHeatmapData)
            {
                ResetTest();
                return false;
            }

            Vector2 bestPoint;
            float potentialHeatmapValue = heatmap.FindBestPositionAndWeightForAreaSkill(base.maxUnitsRange, out bestPoint);

            // Equal scores also wait: a series of 4, 4, 3 stores twice and casts on the 3, at that
            // call's best point.
            if (potentialHeatmapValue >= heatmapValue)
            {
                heatmapValue = potentialHeatmapValue;
                return false;
            }

            ResetTest();

            return this.UseSkill(bestPoint);
        }
    }
}
