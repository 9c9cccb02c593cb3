/*
 * Keeps the active tasks of one AIBishop bot and creates them. AddTask checks that every source
 * point has enough free units (value minus reservedCount) for its share and reserves them on the
 * bot's pointsData. It then replaces any task already aimed at the same target and queues the new
 * AttackPoint or DefensePoint. Each tick every task advances, and tasks left with no sources are
 * removed. The query methods sum reservations for a source point or the units heading to a target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Tasks
{
    using Impl;
    using Gameplay;

    public class TaskQueue
    {
        private readonly AIBishop bot;
        private readonly List<TaskBase> tasks = new List<TaskBase>();

        public TaskQueue(AIBishop bot)
        {
            this.bot = bot;
        }

        public void AdvanceTick(float deltaTime)
        {
            this.UpdateTasks(deltaTime);
        }

        private void UpdateTasks(float deltaTime)
        {
            for (int i = 0; i < this.tasks.Count; ++i)
            {
                this.tasks[i].AdvanceTick(deltaTime);
            }
            
            // Empty tasks are removed after all have ticked, including tasks emptied by
            // AttackPoint's test or BreakFirstTask.
            this.tasks.RemoveAll(x => x.isEmpty);
        }

        public int GetReservedCount(PointInfo pointInfo)
        {
            int count = 0;
            for (int i = 0; i < this.tasks.Count; ++i)
            {
                var task = this.tasks[i];
                // Sums the reservation for the point across every task, since one point can feed
                // several targets.
                count += task.GetReservedCount(pointInfo);
            }

            return count;
        }

        public int GetCountForRatger(PointInfo target)
        {
            var task = this.GetTaskWithTarget(target);
            // Looks only at the first task for the target; AddTask removes earlier tasks for a
            // target before adding, so that is the only one it creates.
            return task?.GetCountForRatger() ?? 0;
        }

        public bool BreakFirstTask(PointInfo pointInfo, TaskBase.TaskType taskType)
        {
            for (int i = 0; i < this.tasks.Count; ++i)
            {
                var task = this.tasks[i];
                if (task.Type != taskType)
                {
                    continue;
                }

                if (!task.HasPoint(pointInfo))
                {
                    continue;
                }

                // Stops at the first task of the given type that uses the point; the task stays
                // queued until the next UpdateTasks drops it as empty.
                task.BreakTask();
                return true;
            }
            
            return false;
        }

        public TaskBase GetTaskWithTarget(PointInfo target)
        {
            TaskBase taskBase;
            for (int i = 0; i < this.tasks.Count; i++)
            {
                 taskBase = this.tasks[i];
                if (taskBase.target == target)
                {
                    return taskBase;
                }
            }
            
            return null;            
        }

        public void RemoveTaskWithTarget(PointInfo target)
        {
            // Removes without calling BreakTask, so reservedCount on the removed tasks' sources is
            // left as it is.
            this.tasks.RemoveAll(x => x.target == target);
        }

        public TaskBase AddTask(IEnumerable<AIBishop.MoveUnitsData> sources, PointInfo target, TaskBase.TaskType taskType)
        {
            // An empty source set returns null before anything is reserved, which also keeps
            // TaskBase's Max from running on it.
            if (!sources.Any())
            {
                return null;
            }

            foreach (var moveUnitsData in sources)
            {
                var pointData = this.bot.pointsData.FirstOrDefault(x => x.point == moveUnitsData.source);

                // Every source is checked before any is reserved, so one failure leaves all
                // reservations unchanged; e.g. value 20, reservedCount 8 and a request of 15 give
                // -3 and reject the whole task.
                if (pointData == null || pointData.point.baseModule.value - pointData.reservedCount - moveUnitsData.count < 0)
                {
                    return null;
                }
            }

            foreach (var moveUnitsData in sources)
            {
                var pointData = this.bot.pointsData.FirstOrDefault(x => x.point == moveUnitsData.source);
                pointData.reservedCount += moveUnitsData.count;
            }

            TaskBase task = null;
            switch (taskType)
            {
                case TaskBase.TaskType.Attack:
                    this.RemoveTaskWithTarget(target);
                    task = new AttackPoint(this.bot, sources, target);
                    break;

                case TaskBase.TaskType.Defense:
                    this.RemoveTaskWithTarget(target);
                    task = new DefensePoint(this.bot, sources, target);
                    break;
            }

            if (task == null)
            {
                return null;
            }

            this.tasks.Add(task);

            return task;
        }
    }
}
