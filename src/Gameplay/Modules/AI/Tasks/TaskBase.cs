/*
 * Base for AIBishop tasks that send units from several source points to one target point. Each
 * source gets a countdown derived from MoveUnitsData.timeToIncome so that all groups arrive
 * together. Every tick the countdowns drop, and due sources are sent through bot.MoveUnits if the
 * bot still owns them; due sources are removed either way. A task with no sources left reports
 * isEmpty, which TaskQueue uses to discard it. Reservations live in the bot's pointsData:
 * TaskQueue.AddTask adds to reservedCount and BreakTask subtracts.
 */
namespace BRINOLIO.Gameplay.Modules.AI.Tasks
{
    using UnityEngine;
    using Impl;
    using Modules.Gameplay;
    using System.Collections.Generic;
    using System.Linq;
    
    public abstract class TaskBase
    {
        public enum TaskType
        {
            Attack, Defense
        }

        public readonly AIBishop bot;
        public readonly List<SourceTimer> sources;
        public readonly PointInfo target;

        public class SourceTimer
        {
            public AIBishop.MoveUnitsData moveUnitsData;
            public float timer;
        }
        
        public abstract TaskType Type { get; }

        public TaskBase(AIBishop bot, IEnumerable<AIBishop.MoveUnitsData> sources, PointInfo target)
        {
            this.bot = bot;

            // Max throws on an empty sequence, which AddTask prevents with its Any check; e.g.
            // timeToIncome values of 4 and 1 give timers of 0 and 3, so the slower group leaves
            // first and the faster one 3 seconds later.
            float maxTime = sources.Max(x => x.timeToIncome);
            this.sources = sources.Select(x =>
            {
                var timer = new SourceTimer();
                timer.moveUnitsData = x;
                timer.timer = maxTime - x.timeToIncome;

                return timer;
            }).ToList();
            this.target = target;
        }

        public bool isEmpty => this.sources.Count == 0;
        
        public virtual void AdvanceTick(float deltaTime)
        {
            this.UpdateData(deltaTime);
        }

        private void UpdateData(float deltaTime)
        {
            for (int i = 0; i < this.sources.Count; ++i)
            {
                var source = this.sources[i];
                source.timer -= deltaTime;
                // A due source the bot has lost is dropped without sending anything.
                if (source.timer <= 0f && source.moveUnitsData.source.GetOwner() == this.bot.GetOwner())
                {
                    this.bot.MoveUnits(this.target, source.moveUnitsData);
                }
            }
            
            // Removal happens after the loop so the list is not changed while it is being indexed.
            this.sources.RemoveAll(x => x.timer <= 0f);
        }

        /// <summary>
        /// Returns the count of the first source that matches the point only, or 0 if the point is
        /// not a source of this task.
        /// </summary>
        public int GetReservedCount(PointInfo pointInfo)
        {
            for (int i = 0; i < this.sources.Count; ++i)
            {
                var x = this.sources[i];
                if (x.moveUnitsData.source != pointInfo)
                {
                    continue;
                }

                return x.moveUnitsData.count;
            }

            return 0;
        }

        public bool HasPoint(PointInfo pointInfo)
        {
            for (int i = 0; i < this.sources.Count; ++i)
            {
                var x = this.sources[i];
                if (x.moveUnitsData.source == pointInfo)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Releases the unit reservations made by AddTask and drops its sources, leaving the task
        /// in place.
        /// </summary>
        public void BreakTask()
        {
            for (int i = 0; i < this.sources.Count; ++i)
            {
                var source = this.sources[i];
                var data = source.moveUnitsData;
                for (int j = 0; j < this.bot.pointsData.Count; ++j)
                {
                    var x = this.bot.pointsData[j];
                    if (data.source != x.point)
                    {
                        continue;
                    }

                    // Subtracts from the first pointsData entry for that point and clamps at zero
                    // so reservedCount cannot go negative.
                    x.reservedCount = Mathf.Max(0, x.reservedCount - data.count);

                    break;
                }
            }

            this.sources.Clear();
        }

        /// <summary>
        /// Sums only the sources still waiting; sources already sent or dropped no longer count.
        /// </summary>
        public int GetCountForRatger()
        {
            int count = 0;
            for (int i = 0; i < this.sources.Count; ++i)
            {
                count += this.sources[i].moveUnitsData.count;
            }
            return count;
        }
    }
}
