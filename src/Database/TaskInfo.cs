using System;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using ME.Events;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database
{
    /// <summary>
    /// A task (quest) as the database describes it: the server's client id, the game event it
    /// counts and its texts. The player's progress on it is set from the profile the server sends
    /// and raised as the server confirms events; each change is announced, and completion too.
    /// </summary>
    public class TaskInfo : DatabaseItem<TaskInfo>
    {
        public int clientId;
        public TaskEvent taskEvent;

        [SerializeField] LocalizationKey title;
        [SerializeField] LocalizationKey body;

        [NonSerialized] public int needCount;
        [NonSerialized] public int currentCount;
        [NonSerialized] public int awardGold;
        [NonSerialized] public bool isDaily;
        /// <summary>
        /// When a daily task runs out, in the server's milliseconds since 1970 (UTC).
        /// </summary>
        [NonSerialized] public long deadlineTs;

        [NonSerialized] public readonly SimpleEvent onIterationComplete = new SimpleEvent();
        [NonSerialized] public readonly SimpleEvent onComplete = new SimpleEvent();

        public void SetData(ProfileResponseTO.TaskTO data, long dailyDeadlineTs)
        {
            this.needCount = data.needCount;
            this.currentCount = data.currentCount;
            this.awardGold = data.awardGold;
            this.isDaily = data.isDaily;
            this.deadlineTs = dailyDeadlineTs;
        }

        /// <summary>
        /// A new count is announced; reaching the needed count also announces completion.
        /// </summary>
        public void SetCount(int count)
        {
            if (this.currentCount == count)
                return;

            this.currentCount = count;
            this.onIterationComplete.Invoke();

            if (this.IsCompleted() == true)
                this.onComplete.Invoke();
        }

        public bool IsCompleted()
        {
            return this.currentCount >= this.needCount;
        }

        /// <summary>
        /// From 0 to 1; a task that needs nothing is done.
        /// </summary>
        public float GetProgress()
        {
            if (this.needCount <= 0)
                return 1f;

            return Mathf.Clamp01((float)this.currentCount / this.needCount);
        }

        /// <summary>
        /// Seconds left until a daily task runs out, never below zero.
        /// </summary>
        public double GetTime()
        {
            var left = TimeManager.JavaTimeStampToDateTime(this.deadlineTs) - DateTime.Now;
            return System.Math.Max(0d, left.TotalSeconds);
        }

        /// <summary>
        /// The title in the current language.
        /// </summary>
        public string GetTitle()
        {
            return LocalizationSystem.Get(this.title);
        }

        /// <summary>
        /// The description in the current language.
        /// </summary>
        public string GetBody()
        {
            return LocalizationSystem.Get(this.body);
        }
    }
}
