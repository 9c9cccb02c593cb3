/*
 * Casts the skill on an enemy-held, non-neutral point that an attack led by the owner or an ally
 * is about to hit, and whose own value that attack already matches or exceeds. Of all such
 * map-state entries, the one with the lowest point value is chosen.
 */
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillIgnoreDefense : AISkillAssistantBase
    {
        public AISkillIgnoreDefense(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        public override bool TryToUseSkill()
        {
            var mapState = ai.mapState;
            var me = ai.GetOwner();
            
            var playersModule = Battle.current.players;
            var neutralPlayer = playersModule.neutral;

            PointInfo bestPoint = null;
            float bestProtectionValue = float.PositiveInfinity;
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                
                if (state.attackValueOnTheWay <= 0f)
                {
                    continue;
                }
                
                if (state.fullDefense < 0f)
                {
                    continue;
                }
                
                // The attack must land within half the skill duration: with a duration of 10,
                // arrivals after 5 are skipped.
                if (state.minTimeToIncomeAttack > this.skillDuration / 2f)
                {
                    continue;
                }

                var player = state.point.GetOwner();
                if (player == neutralPlayer)
                {
                    continue;
                }
                
                // firstEnemyAttacker must be the owner or an ally, so the skill backs the owner's
                // side rather than another player's assault.
                if (!playersModule.CompareMyRelations(me, state.firstEnemyAttacker, PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }

                if (playersModule.CompareMyRelations(me, player, PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }
                
                float protectionValue = state.point.baseModule.value;
                // Points worth more than the incoming attack are skipped: a value of 30 against 40
                // on the way stays, while 50 does not.
                if (protectionValue > state.attackValueOnTheWay)
                {
                    continue;
                }

                if (bestPoint == null || bestProtectionValue > protectionValue)
                {
                    bestPoint = state.point;
                    bestProtectionValue = protectionValue;
                }
            }

            return bestPoint != null && this.UseSkill(bestPoint.GetPosition());
        }
    }
}
