/*
 * Casts the defence skill on the owner's point facing the largest defence shortfall against an
 * attack arriving within a quarter of the skill duration.
 */
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillIncreaseDefence : AISkillAssistantBase
    {
        public AISkillIncreaseDefence(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        public override bool TryToUseSkill()
        {
            // A zero duration passes this check and makes the arrival window zero as well.
            if (skillDuration < 0)
            {
                return false;
            }

            float maxDuration = skillDuration * 0.25f;

            var mapState = this.ai.mapState;

            AI6MapState.PointState bestPoint = null;
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                if (state.point.GetOwner() != this.ai.GetOwner())
                {
                    continue;
                }

                if (state.attackValueOnTheWay < state.protectionValue) // надо спасти от явной опасности
                {
                    continue;
                }

                // With a duration of 8, only attacks due within 2 count.
                if (state.minTimeToIncomeAttack > maxDuration)
                {
                    continue;
                }

                // The shortfall must exceed 30% of the incoming attack: fullDefense -20 against 50
                // gives 0.4 and qualifies, while -10 gives 0.2 and does not. The most negative
                // fullDefense wins.
                if (state.fullDefense < 0 && -state.fullDefense / state.attackValueOnTheWay > 0.3f)
                {
                    if (bestPoint == null || state.fullDefense < bestPoint.fullDefense)
                    {
                        bestPoint = state;
                    }
                }
            }

            if (bestPoint == null)
            {
                return false;
            }
            
            return this.UseSkill(bestPoint.point.position);
        }
    }
}
