/*
 * Defense task that zeroes every source timer when it is created, so TaskBase sends every source
 * the bot still owns on the first tick instead of staggering them.
 */
namespace BRINOLIO.Gameplay.Modules.AI.Tasks
{
    using System;
    using System.Collections.Generic;
    using Impl;
    using Modules.Gameplay;

    public class DefensePoint : TaskBase
    {
        public DefensePoint(AIBishop bot, IEnumerable<AIBishop.MoveUnitsData> sources, PointInfo target) : base(bot, sources, target)
        {
            for (int i = 0; i < this.sources.Count; i++)
            {
                this.sources[i].timer = 0f;
            }
        }

        public override TaskType Type => TaskType.Defense;
    }
}
