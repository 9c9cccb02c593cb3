/*
 * Casts the illusion on the owner's point with the highest attackValue, then on the next
 * AdvancedUpdate sends all of that point's units to a weak enemy point. TryToUseSkill makes both
 * choices and stores them only if the cast succeeds. AdvancedUpdate consumes the pair once and
 * clears it.
 */
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillIllusionWave : AISkillAssistantBase
    {
        /// <summary>
        /// Source and destination of the pending move; both are set together after a successful
        /// cast and cleared after the move.
        /// </summary>
        private PointInfo illusionSource;
        private PointInfo illusionTarget;

        public AISkillIllusionWave(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        public override bool TryToUseSkill()
        {
            var mapState = ai.mapState;
            var playersModule = Battle.current.players;
            var me = ai.GetOwner();

            float bestDefenseValue = float.NegativeInfinity;
            PointInfo bestDefensePoint = null;
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                var point = state.point;
                if (point.GetOwner() != me)
                {
                    continue;
                }

                // Ties keep the earlier point; the winning attackValue becomes the bar that enemy
                // points are measured against.
                float defenseValue = state.attackValue;
                if (bestDefensePoint == null || bestDefenseValue < defenseValue)
                {
                    bestDefenseValue = defenseValue;
                    bestDefensePoint = point;
                }
            }

            if (bestDefensePoint == null)
            {
                return false;
            }

            PointInfo bestEnemyPoint = null;
            Player neutral = Battle.current.players.neutral;
            float bestEnemyUnits = float.PositiveInfinity;
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                var player = state.point.GetOwner();
                // An enemy point qualifies only if its defenseValue is at most the bar and its
                // availableUnits are below it, no defence is heading to it, and its owner is
                // neither neutral nor friendly. With a bar of 50, a point with defence 40 and 20
                // available units passes, while one with 60 available does not.
                if (state.defenseValue > bestDefenseValue)
                {
                    continue;
                }

                if (player == neutral)
                {
                    continue;
                }
                    
                if (state.defenseValueOnTheWay > 0f)
                {
                    continue;
                }

                if (!playersModule.CompareMyRelations(me, player, PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }

                if (state.availableUnits >= bestDefenseValue)
                {
                    continue;
                }

                // Among the points that qualify, the one with the fewest available units becomes
                // the target.
                if (bestEnemyPoint == null || bestEnemyUnits > state.availableUnits)
                {
                    bestEnemyPoint = state.point;
                    bestEnemyUnits = state.availableUnits;
                }
            }

            if (bestEnemyPoint == null)
            {
                return false;
            }

            if (!UseSkill(bestDefensePoint.GetPosition()))
            {
                return false;
            }

            illusionSource = bestDefensePoint;
            illusionTarget = bestEnemyPoint;

            return true;
        }

        public override void AdvancedUpdate(float deltaTime)
        {
            if (illusionSource == null || illusionTarget == null)
            {
                return;
            }
            
            // A percent of 1 sends the whole source; clearing the pair afterwards keeps the move
            // from repeating on later updates.
            illusionSource.Go(illusionTarget, 1f);
            illusionSource = null;
            illusionTarget = null;
        }
    }
}
