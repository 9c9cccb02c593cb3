/*
 * AI skill assistants decide, on each TryToUseSkill call, whether the AI player should cast one
 * energy skill and where. Every true result comes from the base UseSkill call on the chosen
 * position. A few read tuning numbers once in the constructor from the skill's modificators or
 * deactivate conditions. Point-targeted assistants score the AI's per-point predictions in
 * ai.mapState. Area assistants instead fill the AI's units heatmap from the battle's linked list
 * of moving groups and ask it for the best position and weight within maxUnitsRange. They hold the
 * cast while that weight keeps rising across calls, keeping the peak in a field that ResetTest
 * clears.
 */
using System;
using System.Linq;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    /// <summary>
    /// Casts the morale skill with no target position once enough of the AI's hostile traffic
    /// involves players whose morale index is above the AI's.
    /// </summary>
    public class AISkillIncreaseMorale : AISkillAssistantBase
    {
        /// <summary>
        /// Morale levels the skill grants; it stays 0 when no PlayersIncreaseMorale modificator
        /// exists, and then only the ceiling check in TryToUseSkill uses it.
        /// </summary>
        int starsCount;
        
        public AISkillIncreaseMorale(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) 
        {
            InitStars();
        }

        /// <summary>
        /// Reads the level count from the first item holding a PlayersIncreaseMorale modificator,
        /// taking the first such modificator in that item.
        /// </summary>
        void InitStars()
        {
            var activateElement = skillData.items.FirstOrDefault(x =>
            {
                return x.modificators.Any(y => y is PlayersIncreaseMorale)==true;
            });
            if (activateElement == null)
                return;
            
            var playersIncreaseMorale = activateElement.modificators.OfType<PlayersIncreaseMorale>().FirstOrDefault();
            if (playersIncreaseMorale == null)
                return;
            starsCount = playersIncreaseMorale.increaseLevel.Get();
        }
        
        public override bool TryToUseSkill()
        {
            var maxCount = Battle.current.morale.levelsCount;
            var myCurrentLevel = ai.GetOwner().currentMoraleIndex;
            // Example: 5 levels and 2 stars give a limit of 3, so an AI at index 4 returns false
            // and one at index 3 goes on to score groups.
            if (maxCount - starsCount < myCurrentLevel) 
                return false;
            int testValue = 0;
            var groups = Battle.current.units.groups;
            var group = groups.first;
            
            while (group != null)
            {
                var linkedListNode = group;
                // The cursor moves on before any continue below, so skipping a group cannot stall
                // the loop.
                group=group.next;
                var fromOwner = linkedListNode.fromPoint.GetOwner();
                var toOwner = linkedListNode.toPoint.GetOwner();
                // The Enemies filter is applied between the group's own source and target owners,
                // not between the AI and either of them.
                if (!Battle.current.players.CompareMyRelations(fromOwner, toOwner, PlayersModule.PlayersFilter.Enemies)) 
                    continue;
                
                // Outgoing AI attacks on a higher-morale player add the group's needCount, and the
                // continue keeps one group from being counted twice.
                if (fromOwner == ai.GetOwner()&&toOwner.currentMoraleIndex>myCurrentLevel)
                {
                    testValue += linkedListNode.needCount;
                    continue;
                }

                if (toOwner == ai.GetOwner()&&fromOwner.currentMoraleIndex>myCurrentLevel)
                {
                    // Incoming attacks from a higher-morale player add the attacked point's
                    // current value, truncated to int.
                    testValue += (int)linkedListNode.toPoint.baseModule.value;
                }
            }
            // Example: an outgoing group needing 30 plus an incoming attack on a point holding 25
            // sum to 55, which is above 50, so the skill is cast.
            return testValue>50 && UseSkill(Vector2.zero);
        }
    }


    /// <summary>
    /// Targets the AI's own house with the largest gap between its maximum production and its
    /// current value.
    /// </summary>
    public class AISkillIncreaseProductionX2 : AISkillAssistantBase
    {
        public AISkillIncreaseProductionX2(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) {}
        public override bool TryToUseSkill()
        {
            var state = ai.mapState;
            var owner = ai.GetOwner();
            PointInfo bestTarget = null;
            float bestMissingValue = float.NegativeInfinity;

            for (int i = 0; i < state.count; i++)
            {
                var point = state[i];
                if (point.point.baseModule.type!=PointInfo.Type.House) 
                    continue;
                // Houses with any attack on the way are skipped, so the cast never lands on a
                // point under threat.
                if (point.attackValueOnTheWay > 0) 
                    continue;
                if (point.point.GetOwner() != owner) 
                    continue;
                var missingValue = point.point.houseModule.maxProductionValue- point.point.baseModule.value;
                if (bestMissingValue < missingValue)
                {
                    bestTarget = point.point;
                    bestMissingValue = missingValue;
                }
            }
            // Free unit capacity is the owner's unit cap minus its current units. Example: a cap
            // of 100 with 90 units leaves 10, so a house missing 20 is refused.
            var lastCurrentCount = owner.GetUnitsMaxCount() - owner.currentUnitsCount;
            if (lastCurrentCount < bestMissingValue) return false;
            // With no qualifying house, bestMissingValue stays negative infinity: the check above
            // passes and the 15 threshold then returns false.
            return bestMissingValue >= 15 && bestTarget != null && UseSkill(bestTarget.GetPosition());
        }
    }



    /// <summary>
    /// Picks one point to help, either an own point or an enemy point, then waits until the heatmap
    /// weight of groups heading there stops rising before casting.
    /// </summary>
    public class AISkillIncreaseUnitsSpeed : AISkillAssistantBase
    {
        /// <summary>
        /// Point chosen on the previous call; a weight is only compared when the same point is
        /// chosen again.
        /// </summary>
        AI6MapState.PointState targetPoint;
        /// <summary>
        /// Heatmap weight stored for targetPoint, used as the running peak across calls.
        /// </summary>
        float heatmapValue;
        
        public AISkillIncreaseUnitsSpeed(AIBase ai,SkillData skillData,int slotIndex) : base(ai, skillData,slotIndex) { }
        public override bool TryToUseSkill()
        {
            if (unitsFilter == null) 
                return false;

            var state = ai.mapState;
            AI6MapState.PointState defPoint = null;
            float maxDefMissingValue = 0;

            for (int i = 0; i < state.count; i++)
            {
                var point = state[i];
                var pointOwner = point.point.GetOwner();

                // For own points, the chosen point is replaced only when the candidate's
                // fullDefense exceeds the best value. The running value is the chosen point's
                // defense.
                if (Battle.current.players.CompareMyRelations(ai.GetOwner(), pointOwner, PlayersModule.PlayersFilter.Me))
                {
                    if (!CheckMyPoint(point)) continue;
                    // The null check makes the first accepted candidate win even when its score is
                    // negative, because maxDefMissingValue starts at 0.
                    if (defPoint == null || point.fullDefense > maxDefMissingValue)
                    {
                        defPoint = point;
                        maxDefMissingValue = defPoint.fullDefense;
                    }
                    continue;
                }
                
                if (!Battle.current.players.CompareMyRelations(ai.GetOwner(), pointOwner, PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }

                if (!CheckEnemyPoint(point)) continue;
                // Enemy candidates are scored by negated fullDefense, so the weakest enemy point
                // ranks highest. This shares one running maximum with the own-point scores.
                if (defPoint == null || -point.fullDefense > maxDefMissingValue)
                {
                    defPoint = point;
                    maxDefMissingValue = -defPoint.fullDefense;
                }
                continue;
            }
            if (defPoint == null) 
                return false;


            var groups = Battle.current.units.groups;
            var group = groups.first;
            var heatmapModule = ai.GetUnitsHeatmap();
            // The heatmap is shared through the AI and cleared first, so only groups added in this
            // call are weighted.
            heatmapModule.Clear();
            while (group != null)
            {
                var linkedListNode = group;
                group=group.next;

                // Groups whose route is shorter than 200 are skipped, as are groups not heading to
                // the chosen point.
                if(linkedListNode.route.GetLength()<200f) continue;
                if (linkedListNode.toPoint!=defPoint.point)
                {
                    continue;
                }
                heatmapModule.AddGroup(linkedListNode, false);
            }
            Vector2 pos;
            var val = heatmapModule.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);
            
            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            // A newly chosen point only records its weight and returns false, so a cast needs at
            // least two consecutive calls on the same point.
            if (targetPoint != defPoint)
            {
                targetPoint = defPoint;
                heatmapValue = val;
                return false;    
            }
            // Equal or higher weights refresh the peak. Example: weights of 8, 12 and then 9 for
            // one point cast on the third call at that call's position.
            if (heatmapValue<=val)
            {
                heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
        }

        /// <summary>
        /// An own point qualifies when the attack on the way reaches its defenseValue, its
        /// fullDefense is not negative and the attack arrives before the defense.
        /// </summary>
        static bool CheckMyPoint(AI6MapState.PointState point)
        {
            if (point.attackValueOnTheWay < point.defenseValue)
                return false;
            if (point.fullDefense < 0) 
                return false;
            if (point.minTimeToIncomeDefense <= point.minTimeToIncomeAttack)
                return false;
            return true;
        }

        /// <summary>
        /// An enemy point qualifies when the attack on the way reaches its fullDefense and defense
        /// does not arrive later than the attack.
        /// </summary>
        static bool CheckEnemyPoint(AI6MapState.PointState point)
        {
            if (point.attackValueOnTheWay < point.fullDefense)
                return false;
            if (point.minTimeToIncomeDefense > point.minTimeToIncomeAttack)
                return false;
            return true;
        }

        /// <summary>
        /// Also forgets the tracked point, so the next call restarts the two-step wait.
        /// </summary>
        protected override void ResetTest()
        {
            base.ResetTest();
            targetPoint = null;
            heatmapValue = 0f;
        }
    }
    

    /// <summary>
    /// Hides the AI's own groups that are still early on long routes toward non-neutral enemy
    /// points, casting once the heatmap weight stops growing.
    /// </summary>
    public class AISkillInvisibility : AISkillAssistantBase
    {
        /// <summary>
        /// Highest heatmap weight seen since the last reset.
        /// </summary>
        private float heatmapValue;
        
        public AISkillInvisibility(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) {}

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0f;
        }

        public override bool TryToUseSkill()
        {
            var groups = Battle.current.units.groups;
            var group = groups.first;
            var owner = ai.GetOwner();
            var playerModule = Battle.current.players;
            var neutralPlayer = playerModule.neutral;
            var heatmapModule = ai.GetUnitsHeatmap();
            heatmapModule.Clear();
            
            while (group != null)
            {
                var linkedListNode = group;
                group=group.next;
                if (linkedListNode.owner!=owner) continue;
                
                var routeLength = linkedListNode.route.GetLength();
                // Routes not longer than maxUnitsRange are skipped.
                if(routeLength<= maxUnitsRange) continue;
                // Share of the route already covered, based on the closest the group has come to
                // its target. Example: length 500 with minDistanceToTarget 400 gives 0.2 and is
                // kept, while 300 gives 0.4 and is skipped.
                var retreatPercent = (routeLength - linkedListNode.minDistanceToTarget) / routeLength;
                if(retreatPercent>=0.3f) continue;
                var targetOwner = linkedListNode.toPoint.GetOwner();
                if(targetOwner==neutralPlayer) continue;
                if (!playerModule.CompareMyRelations(owner,targetOwner , PlayersModule.PlayersFilter.Enemies))
                {
                    continue;
                }
                heatmapModule.AddGroup(linkedListNode, true);
            }
            Vector2 pos;
            var val = heatmapModule.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);
            
            // A zero or negative weight clears the stored peak, so the next growth phase starts
            // from 0.
            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            // Only a strictly higher weight is stored. Example: 10, then 14, then 14 again casts
            // on the third call, because an equal weight counts as no growth.
            if (val>this.heatmapValue)
            {
                this.heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
            
        }
    }

    /// <summary>
    /// Protects an own point that is about to be attacked while its predicted full defense is not
    /// positive.
    /// </summary>
    public class AISkillInvulnerability : AISkillAssistantBase
    {
        /// <summary>
        /// Rate taken from the PointsInvulnerability modificator; the -1 default makes
        /// TryToUseSkill return false when none exists.
        /// </summary>
        private float unitsPerSecond = -1;
        /// <summary>
        /// Largest useDelay among that modificator's visual effects, used as the horizon for
        /// upcoming attacks.
        /// </summary>
        private float delay;
        
        public AISkillInvulnerability(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex) { InitUnitsPerSecond(skillData); }

        /// <summary>
        /// Scans items in order and stops at the first PointsInvulnerability found, so any later
        /// ones are ignored.
        /// </summary>
        void InitUnitsPerSecond(SkillData skillData)
        {
            unitsPerSecond = -1;
            delay = 0;
            for (int i = 0; i < skillData.items.Length; i++)
            {
                var item = skillData.items[i];
                for (int j = 0; j < item.modificators.Length; j++)
                {
                    var mod = item.modificators[j] as PointsInvulnerability;
                    if (mod == null)
                        continue;
                    unitsPerSecond = mod.unitsPerSecond;
                    for (int k = 0; k < mod.visualEffects.Length; k++)
                    {
                        delay = Mathf.Max(mod.visualEffects[k].useDelay, delay);
                    }
                    return;
                }
            }
        }

        public override bool TryToUseSkill()
        {
            if (unitsPerSecond <= 0) 
                return false;
            //1) ищем точки, которые становятся результирующими web и которые требуют защиту
            var state = ai.mapState;
            var owner = ai.GetOwner();
            for (int i = 0; i < state.count; i++)
            {
                var point = state[i];
                if (point.fullDefense > 0)
                    continue;
                if (point.point.GetOwner() != owner)
                    continue;
                var nextUnitSpace = point.availableUnits;
                // Attacks whose first arrival comes after the effect delay are left for a later
                // call.
                if (point.minTimeToIncomeAttack > delay)
                    continue;

                var time = point.lastTimeToIncomeAttack - point.minTimeToIncomeAttack;
                // Time needed to pass availableUnits at unitsPerSecond. Example: 10 units at 5 per
                // second take 2 seconds; attacks arriving between 1 and 2.5 span 1.5 seconds,
                // which is not more than 2, so the skill is cast.
                var shotTime = nextUnitSpace / unitsPerSecond;
                if (time > shotTime)
                    continue;
                // A failed UseSkill does not stop the scan, so later points are still tried.
                if (UseSkill(point.point.GetPosition())) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Reinforces the AI's own point with the lowest predicted fullDefense; on ties the first point
    /// in mapState order wins.
    /// </summary>
    public class AISkillLanding : AISkillAssistantBase
    {
        public AISkillLanding(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) {}
        public override bool TryToUseSkill() 
        {
            var state = ai.mapState;
            var owner = ai.GetOwner();
            float maxDefMissingValue = float.PositiveInfinity;
            PointInfo targetPoint = null;
            for (int i = 0; i < state.count; i++)
            {
                var point = state[i];
                if (point.point.GetOwner() != owner) 
                    continue;

                var missingValue = point.fullDefense;

                if (targetPoint == null || maxDefMissingValue > missingValue)
                {
                    targetPoint = point.point;
                    maxDefMissingValue = missingValue;
                }
            }
            return targetPoint != null && UseSkill(targetPoint.GetPosition());
        }
    }


    /// <summary>
    /// Reads the skill duration but never casts on its own, since TryToUseSkill always returns
    /// false.
    /// </summary>
    public class AISkillLock : AISkillAssistantBase
    {
        public AISkillLock(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex)
        {
            InitSkillTime();
        }

        /// <summary>
        /// Sets the base skillDuration from the timeout deactivate condition of the item that holds
        /// a PointsDisable modificator; it is left unchanged when either is missing.
        /// </summary>
        void InitSkillTime()
        {
            var activateElement = skillData.items.FirstOrDefault(x => x.modificators.Any(m=>m is PointsDisable));
            if (activateElement == null)
                return;

            var conditon = activateElement.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>().FirstOrDefault();
            if (conditon == null)
                return;
            skillDuration = conditon.time;
        }

        public override bool TryToUseSkill()
        {
            return false;
        }
    }
    

    /// <summary>
    /// Targets the point with the most availableUnits among those whose first enemy attacker passes
    /// the AlliesAndMe filter for the AI.
    /// </summary>
    public class AISkillPanic : AISkillAssistantBase
    {
        public AISkillPanic(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }

        public override bool TryToUseSkill()
        {
            var owner = ai.GetOwner();
            var state = ai.mapState;
            var playerModule = Battle.current.players;
            AI6MapState.PointState state0 = null;
            for (int i = 0; i < state.count; i++)
            {
                var point = state[i];
                if (point.firstEnemyAttacker==null)
                    continue;
                if (!playerModule.CompareMyRelations(owner, point.firstEnemyAttacker, PlayersModule.PlayersFilter.AlliesAndMe)) 
                    continue;
                // The strict comparison keeps the earlier point on ties.
                if (state0 == null || state0.availableUnits < point.availableUnits)
                    state0 = point;
            }
            return state0 != null && UseSkill(state0.point.GetPosition());
        }
    }
    /// <summary>
    /// Strikes the enemy point holding the most units when it holds at least the average enemy
    /// units per enemy point.
    /// </summary>
    public class AISkillPlague : AISkillAssistantBase
    {
        public AISkillPlague(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }
        public override bool TryToUseSkill()
        {
            var points = Battle.current.gameplay.points;
            var owner = ai.GetOwner();
            var playerModule = Battle.current.players;
            PointInfo targetPoint = null;
            float bestMissingValue = float.NegativeInfinity;
            int pointsCount = 0;

            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                if (!playerModule.CompareMyRelations(owner, point.GetOwner(), PlayersModule.PlayersFilter.Enemies))
                    continue;
                // Every enemy point both counts toward the average and competes as the target.
                pointsCount++;
                var missingValue = point.baseModule.value;
                if (targetPoint == null || bestMissingValue < missingValue)
                {
                    targetPoint = point;
                    bestMissingValue = missingValue;
                }
            }
            // The pointsCount check also keeps the average below from dividing by zero.
            if (targetPoint == null||pointsCount==0) 
                return false;

            float averageCount = 0;
            // Sums the unit counts of every enemy player, whether or not those units sit in
            // points.
            foreach (var player in playerModule.players)
            {
                if (!playerModule.CompareMyRelations(owner, player, PlayersModule.PlayersFilter.Enemies))
                    continue;
                averageCount += player.GetUnitsCount();
            }

            var averageCountInPoint = averageCount / pointsCount;
            
            // Example: 120 enemy units over 4 enemy points average 30, so a strongest point
            // holding 35 is hit.
            return averageCountInPoint <= bestMissingValue && UseSkill(targetPoint.GetPosition());
        }
    }


    /// <summary>
    /// Places the skill where hostile groups and allied groups attacking non-allies overlap best,
    /// waiting for the weight to peak.
    /// </summary>
    public class AISkillRage : AISkillAssistantBase
    {
        private float heatmapValue;
        
        public AISkillRage(AIBase ai,SkillData skillData, int slotIndex) : base(ai,skillData,slotIndex) { }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null) 
                return false;
            
            var heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();
            var playerModule = Battle.current.players;
            var currentPlayer = ai.GetOwner();

            var groups = Battle.current.units.groups;
            var group = groups.first;
            
            while (group != null)
            {
                var linkedListNode = group;
                group = group.next;

                // Groups outside the AI's alliance are added with false. Allied groups are added
                // with true only when their target's owner is outside their own alliance.
                if (!playerModule.InAlliance(currentPlayer, linkedListNode.owner))
                {
                    heatmap.AddGroup(linkedListNode, false);
                    continue;
                }

                var targetOwner = linkedListNode.toPoint.GetOwner();
                if (playerModule.InAlliance(targetOwner, linkedListNode.owner))
                    continue;
                
                heatmap.AddGroup(linkedListNode, true);
            }

            Vector2 pos;
            var val = heatmap.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);
            
            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            // The cast fires on the first drop below the stored peak.
            if (heatmapValue <= val)
            {
                this.heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
        }

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0f;
        }
    }

    /// <summary>
    /// Uses the skill on the first own tower with non-negative fullDefense that an enemy unit with
    /// a valid id is attacking.
    /// </summary>
    public class AISkillReaver : AISkillAssistantBase
    {
        public AISkillReaver(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }

        public override bool TryToUseSkill()
        {
            var owner = ai.GetOwner();
            var state = ai.mapState;
            var playerModule = Battle.current.players;
            for (int i = 0; i < state.count; i++)
            {
                var statePoint = state[i];
                var point = statePoint.point;
                if (point.GetOwner()!=owner)
                    continue;
                if (point.baseModule.type!=PointInfo.Type.Tower)
                    continue;
                if (statePoint.fullDefense < 0)
                    continue;
                // The tower's attacking unit and its id are both checked; an id below zero skips
                // the tower even when a unit is set.
                var unit = point.towerModule.values.attackingUnit;
                if (unit == null)
                    continue;
                if (!playerModule.CompareMyRelations(unit.owner,owner,PlayersModule.PlayersFilter.Enemies)) 
                    continue;
                if(point.towerModule.values.attackingUnitId<0)
                    continue;

                if(!UseSkill(point.GetPosition()))
                    continue;
                return true;
            }
            return false;
        }
    }
    


    /// <summary>
    /// Targets hostile groups heading to the AI's own points, casting once their heatmap weight
    /// stops rising.
    /// </summary>
    public class AISkillReverse : AISkillAssistantBase
    {
        private float heatmapValue;
        
        public AISkillReverse(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) {}

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0;
        }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null) 
                return false;
            var groups = Battle.current.units.groups;
            var group = groups.first;
            
            var heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();

            var owner = ai.GetOwner();
            
            while (group != null)
            {
                var linkedListNode = group;
                group = group.next;

                var targetOwner = linkedListNode.toPoint.GetOwner();
                // Only groups aimed at points owned by the AI itself count, not points of its
                // allies.
                if(targetOwner!=owner) continue;

                if (Battle.current.players.CompareMyRelations(owner, linkedListNode.owner, PlayersModule.PlayersFilter.AlliesAndMe))
                    continue;

                heatmap.AddGroup(linkedListNode, true);
            }
            Vector2 pos;
            var val = heatmap.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);
            
            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            // As in the other area skills, an equal weight counts as no growth and triggers the
            // cast.
            if (val>this.heatmapValue)
            {
                this.heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
        }
    }
    
    

    /// <summary>
    /// Casts a global sabotage when splitting its units evenly over enemy points would beat the
    /// weakest one.
    /// </summary>
    public class AISkillSabotage : AISkillAssistantBase
    {
        /// <summary>
        /// Units the skill removes, read from the first PointsSabotage modificator; it stays 0 when
        /// none is found.
        /// </summary>
        private int sabotageUnits;
        public AISkillSabotage(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex) { InitSabotageUnits(); }
        
        void InitSabotageUnits()
        {
            var item = skillData.items.FirstOrDefault(x =>x.modificators.Any(y=>y is PointsSabotage)==true);
            if (item == null)
                return;
            var mod = item.modificators.OfType<PointsSabotage>().FirstOrDefault();
            if (mod == null)
                return;
            sabotageUnits = mod.unitsCount.Get();
        }

        public override bool TryToUseSkill()
        {
            var minDefense = float.PositiveInfinity;
            var enemyPointCount = 0;
            var points = Battle.current.gameplay.points;
            var owner = ai.GetOwner();
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                if (!Battle.current.players.CompareMyRelations(owner,point.GetOwner() ,PlayersModule.PlayersFilter.Enemies))
                    continue;
                enemyPointCount++;
                minDefense = Mathf.Min(minDefense, point.baseModule.value);
            }

            // The float cast keeps the share fractional. Example: 30 units over 3 points give 10,
            // so a weakest point holding 8 triggers the cast, while one holding 10 does not.
            var sabotageValue = (float) sabotageUnits / enemyPointCount;
            if (sabotageValue <= minDefense)
                return false;
            return UseSkill(Vector2.zero);
        }
    }

    /// <summary>
    /// Covers the spot where groups from owners outside AlliesAndMe are densest, casting after the
    /// weight stops growing.
    /// </summary>
    public class AISkillShield : AISkillAssistantBase
    {
        private float heatmapValue;

        
        public AISkillShield(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0;
        }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null) 
                return false;
            
            var groups = Battle.current.units.groups;
            var group = groups.first;
            var heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();
            
            var owner = ai.GetOwner();
            
            while (group != null)
            {
                var linkedListNode = group;
                group = group.next;
                
                // Group targets are ignored, so hostile groups count wherever they are heading.
                if (Battle.current.players.CompareMyRelations(owner, linkedListNode.owner, PlayersModule.PlayersFilter.AlliesAndMe))
                    continue;

                heatmap.AddGroup(linkedListNode, true);
            }
            Vector2 pos;
            var val = heatmap.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);

            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            if (val>this.heatmapValue)
            {
                this.heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
        }
    }
    /// <summary>
    /// Slows hostile groups attacking an own point that is expected to fall before its incoming
    /// defense arrives.
    /// </summary>
    public class AISkillSlowdown : AISkillAssistantBase
    {
        private float heatmapValue;
        
        public AISkillSlowdown(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }

        protected override void ResetTest()
        {
            base.ResetTest();
            this.heatmapValue = 0;
        }

        public override bool TryToUseSkill()
        {
            if (unitsFilter == null) 
                return false;
            
            var groups = Battle.current.units.groups;
            var group = groups.first;
            var heatmap = ai.GetUnitsHeatmap();
            heatmap.Clear();
            
            var owner = ai.GetOwner();

            var state = ai.mapState;
            
            
            while (group != null)
            {
                var linkedListNode = group;
                group = group.next;
                
                var targetPoint = linkedListNode.toPoint;
                var pointOwner = targetPoint.GetOwner();
                if(pointOwner != owner) continue;

                if (Battle.current.players.CompareMyRelations(owner, linkedListNode.owner, PlayersModule.PlayersFilter.AlliesAndMe))
                    continue;

                // The point's state is looked up by the target's index, so ai.mapState must be
                // indexed like the points themselves.
                var point = state[targetPoint.index];
                // A group is kept only when the attack on the way reaches the point's
                // defenseValue, some defense is on the way, and the attack arrives no later than
                // that defense.
                if (point.defenseValue > point.attackValueOnTheWay) continue;
                if (point.defenseValueOnTheWay <= 0) continue;
                if (point.minTimeToIncomeAttack > point.minTimeToIncomeDefense) continue;
                heatmap.AddGroup(linkedListNode, true);
            }
            
            Vector2 pos;
            var val = heatmap.FindBestPositionAndWeightForAreaSkill(maxUnitsRange, out pos);

            if (val <= 0)
            {
                ResetTest();
                return false;
            }
            
            // Strictly higher weights are stored, so an equal or lower weight resets and casts at
            // that call's position.
            if (val>this.heatmapValue)
            {
                this.heatmapValue = val;
                return false;    
            }
            
            ResetTest();
            return UseSkill(pos);
        }
    }
    public class AISkillSpy : AISkillAssistantBase
    {
        public AISkillSpy(AIBase ai,SkillData skillData,int slotIndex) : base(ai,skillData,slotIndex) { }
        public override bool TryToUseSkill() { return false; }
    }
}
