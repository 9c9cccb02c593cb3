/*
 * Attack task for an AIBishop bot. Each tick it first checks whether the attack is still worth
 * sending, then lets TaskBase count down the source timers and dispatch units. The check runs only
 * when the bot has enableAttackTesting set and some source would fire on this tick. It drops all
 * sources if the target now belongs to an ally, or if the damage from the bot's own sources falls
 * below the target's fullDefense. Either way the task becomes empty, so TaskQueue discards it.
 */
namespace BRINOLIO.Gameplay.Modules.AI.Tasks
{
    using Impl;
    using Modules.Gameplay;
    
    public class AttackPoint : TaskBase
    {
        public AttackPoint(AIBishop bot, System.Collections.Generic.IEnumerable<AIBishop.MoveUnitsData> sources, PointInfo target) : base(bot, sources, target)
        {
        }

        public override TaskType Type => TaskType.Attack;

        public override void AdvanceTick(float deltaTime)
        {
            // Testing comes before the base tick, so a cancelled attack sends no units on the tick
            // it would have fired.
            this.TestAttack(deltaTime);
            base.AdvanceTick(deltaTime);
        }

        /// <summary>
        /// Linear search by reference through the bot's pointsData; null when the point is not
        /// tracked.
        /// </summary>
        private AIBishop.PointData GetPointData(PointInfo point)
        {
            var datas = this.bot.pointsData;
            for (var i = 0; i < datas.Count; i++)
            {
                var d = datas[i];
                if (d.point == point)
                {
                    return d;
                }
            }
            return null;
        }

        private void TestAttack(float deltaTime)
        {
            if (!this.bot.enableAttackTesting) return;

            bool found = false;
            int i;
            for (i = 0; i < this.sources.Count; i++)
            {
                // Looks one tick ahead with timer - deltaTime, the same condition UpdateData
                // checks after subtracting, so the test runs only on a tick where a source is
                // about to leave.
                if (this.sources[i].timer - deltaTime <= 0f)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                return;
            }

            if(this.bot.InAlliance(this.target.GetOwner(), this.bot.GetOwner()))
            {
                this.sources.Clear();
                return;
            }
            
            var targetPointData = this.GetPointData(this.target);
            // A target with no tracked data keeps the task unchanged.
            if (targetPointData == null)
            {
                return;
            }

            float total = 0f;
            for (int j = 0; j < this.sources.Count; j++)
            {
                var timer = this.sources[j];
                // Sources the bot no longer owns are not counted, and UpdateData will not send
                // them either.
                if (timer.moveUnitsData.source.GetOwner() != this.bot.GetOwner())
                {
                    continue;
                }

                var data = this.GetPointData(timer.moveUnitsData.source);
                if (data != null)
                {
                    // A source with tracked fullDefense at or below zero is left out; a source
                    // with no tracked data still counts.
                    if (data.fullDefense <= 0f)
                    {
                        continue;
                    }
                }

                // The sum covers all remaining own sources, not only those firing now; e.g. two
                // sources of 10 units with a damage coefficient of 1.5 give 30, and a target
                // fullDefense of 35 cancels the attack.
                total += timer.moveUnitsData.count * timer.moveUnitsData.source.GetOwner().GetDamageCoefficient();
            }

            if (total < targetPointData.fullDefense)
            {
                this.sources.Clear();
            }
        }
    }
}
