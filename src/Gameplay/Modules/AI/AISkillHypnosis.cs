/*
 * Casts hypnosis on the enemy point nearest the centre of the owner's points and, a short delay
 * later, moves part of that point's units away from it. TryToUseSkill picks the target and queues
 * a MoveUnitsTask. AdvancedUpdate ticks each queued task and drops those whose timer has run out.
 * The share of units moved comes from the skill's PointsHypnosis modificator, read once in the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using static BRINOLIO.Gameplay.Modules.Routes.Module;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillHypnosis : AISkillAssistantBase
    {
        /// <summary>
        /// One delayed order to send units out of a hypnotised point. It remembers the point's
        /// owner at creation, and acts only if that owner and a hypnosis modificator from the
        /// caster are still present.
        /// </summary>
        private class MoveUnitsTask
        {
            private readonly Player me;
            private readonly PointInfo sourcePoint;
            private readonly Player sourceOwner;
            private readonly float duration;
            private float timer;
            private readonly float percent;

            public MoveUnitsTask(Player me, PointInfo point, float percent, float awaitDuration)
            {
                this.me = me;
                this.sourceOwner = point.GetOwner();
                this.sourcePoint = point;
                this.duration = awaitDuration;
                this.timer = awaitDuration;
                this.percent = Mathf.Clamp01(percent);
            }

            /// <summary>
            /// True once the timer reaches zero; a task that found no destination rewinds its timer
            /// and so stays queued.
            /// </summary>
            public bool isUsed => this.timer <= 0f;

            public void Update(float deltaTime)
            {
                this.timer -= deltaTime;
                if (this.timer > 0)
                {
                    return;
                }
                
                Use();
            }

            private void Use()
            {
                // A change of owner since the cast cancels the order, and because the timer is
                // already spent, the task is then removed.
                if (this.sourceOwner != this.sourcePoint.GetOwner())
                {
                    return;
                }
                
                var m = this.sourcePoint.GetFirstOrDefaultModificator<PointsHypnosis.Modificator>(x => x.skillElement.owner == this.me);
                if (m == null)
                {
                    return;
                }

                var points = Battle.current.gameplay.points;
                
                // Minimum unit count the destination must hold: a value of 50 at 0.4 gives 20,
                // truncated toward zero.
                int sourceValue = (int) (this.sourcePoint.baseModule.value * this.percent);
                
                var playersModule = Battle.current.players;
                bool neutralMode = Battle.current.players.neutral == this.sourceOwner;

                for (int i = 0; i < points.Count; i++)
                {
                    var point = points[i];
                    if (point == this.sourcePoint)
                    {
                        continue;
                    }

                    var player = point.GetOwner();
                    // For a non-neutral source, the first point whose owner passes the Neutral
                    // filter against the source owner and holds at least sourceValue receives the
                    // units. For a neutral source, the first point owned by an enemy of the caster
                    // receives them.
                    if (!neutralMode)
                    {
                        if (playersModule.CompareMyRelations(sourceOwner, player, PlayersModule.PlayersFilter.Neutral))
                        {
                            if (point.baseModule.value < sourceValue)
                            {
                                continue;
                            }

                            Go(this.sourcePoint, point, this.percent);
                            return;
                        }
                    }
                    else if (playersModule.CompareMyRelations(me, player, PlayersModule.PlayersFilter.Enemies))
                    {
                        Go(this.sourcePoint, point, this.percent);
                        return;
                    }
                }

                // Fallback: the point of the source owner or an ally with the longest unlocked
                // route from the source, ignoring routes shorter than 200.
                PointInfo best = null;
                float bestMagnitude = float.NegativeInfinity;
                for (int i = 0; i < points.Count; i++)
                {
                    var point = points[i];
                    if (point == this.sourcePoint)
                    {
                        continue;
                    }

                    if (!playersModule.CompareMyRelations(sourceOwner, point.GetOwner(), PlayersModule.PlayersFilter.AlliesAndMe))
                    {
                        continue;
                    }
                    
                    bool isWest;
                    Route route = Battle.current.routes.FindUnlocked(this.sourcePoint, point, out isWest);
                    if (route == null)
                    {
                        continue;
                    }

                    float length = route.GetLength();
                    if (length < 200f)
                    {
                        continue;
                    }

                    if (best == null || bestMagnitude < length)
                    {
                        best = point;
                        bestMagnitude = length;
                    }
                }

                if (best == null)
                {
                    // With no destination the timer restarts at the full delay, so the task tries
                    // again that much later.
                    this.timer = this.duration;
                    return;
                }

                Go(this.sourcePoint, best, this.percent);
            }

            private static void Go(PointInfo from, PointInfo to, float percent)
            {
                from.Go(to, percent);
            }
        }

        /// <summary>
        /// Queued delayed moves; an entry leaves the list once its timer has run out without being
        /// rewound.
        /// </summary>
        private readonly List<MoveUnitsTask> moveTasks = new List<MoveUnitsTask>();
        private float percent;

        public AISkillHypnosis(AIBase ai, Database.EnergySkills.SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
            InitPercent();
        }

        private void InitPercent()
        {
            var itemWithModificator = skillData.items.FirstOrDefault (x => x.modificators.Any (m => m is PointsHypnosis));
            if (itemWithModificator == null)
            {
                return;
            }
            
            var modificator = itemWithModificator.modificators.OfType<PointsHypnosis>().FirstOrDefault();
            if (modificator == null)
            {
                return;
            }

            // Stored as a fraction: a modificator value of 40 gives 0.4. With no modificator it
            // stays 0, and TryToUseSkill returns false every time.
            this.percent = modificator.percent.Get() / 100f;
        }

        public override void AdvancedUpdate(float deltaTime)
        {
            base.AdvancedUpdate(deltaTime);
            
            for (int i = 0; i < moveTasks.Count; i++)
            {
                moveTasks[i].Update(deltaTime);
            }

            // Removal runs after all updates, so no task is skipped by the list shifting mid-loop.
            moveTasks.RemoveAll(x => x.isUsed == true);
        }

        public override bool TryToUseSkill()
        {
            if (percent <= 0f)
            {
                return false;
            }
            
            var mapState = ai.mapState;
            var playersModule = Battle.current.players;
            var me = ai.GetOwner();

            PointInfo bestSource = null;
            
            Vector2 mainSize = Vector2.zero;
            int size = 0;

            int highOccupance = 0;
            
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                if (state.point.GetOwner() != me)
                {
                    continue;
                }

                // Counts owned points whose attackValueOnTheWay is above zero.
                if (state.attackValueOnTheWay > 0f)
                {
                    highOccupance++;
                }
                
                mainSize += state.point.GetPosition();
                size++;
            }

            if (size == 0)
            {
                return false; // так не бывает
            }

            // The cast stops when more than 30% of owned points have such attacks: 4 of 10 gives
            // 0.4 and returns, while 3 of 10 gives exactly 0.3 and goes on.
            if (highOccupance / (float)size > 0.3f)
            {
                return false;
            }
            
            // mainSize becomes the average position of the owned points, which is the centre the
            // target distance is measured from.
            mainSize /= size;

            float bestSqrMagnitude = float.PositiveInfinity;
            for (int i = 0; i < mapState.count; i++)
            {
                var state = mapState[i];
                if (playersModule.CompareMyRelations(me, state.point.GetOwner(), PlayersModule.PlayersFilter.AlliesAndMe))
                {
                    continue;
                }

                // Candidates are points held by neither the owner nor an ally whose fullDefense is
                // not negative; the one nearest the centre wins.
                if (state.fullDefense < 0f)
                {
                    continue;
                }

                float sqrMagnitude = (state.point.GetPosition() - mainSize).SqrMagnitude();
                if (bestSource == null || bestSqrMagnitude > sqrMagnitude)
                {
                    bestSource = state.point;
                    bestSqrMagnitude = sqrMagnitude;
                }
            }

            if (bestSource == null)
            {
                return false;
            }

            if (!UseSkill(bestSource.GetPosition()))
            {
                return false;
            }

            // The task fires once 0.2 of accumulated deltaTime has passed through AdvancedUpdate.
            MoveUnitsTask task = new MoveUnitsTask(me, bestSource, percent, 0.2f);
            moveTasks.Add(task);

            return true;
        }
    }
}
