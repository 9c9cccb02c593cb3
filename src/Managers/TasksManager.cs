using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// The player's tasks (quests). Their descriptions come from the database, their progress from
    /// the profile the server sends after sign-in. Game events are counted per battle (a session)
    /// and reported to the server when the game ends, a campaign map at once; the server answers
    /// whether the task is complete and the gold it awards.
    /// </summary>
    public class TasksManager : BaseManager<TasksManager>
    {
        private class Item
        {
            public ProfileResponseTO.TaskTO data;
            public TaskInfo info;
            public int sessionCount;
        }

        private TaskInfo[] infos;
        private readonly List<Item> items = new List<Item>();
        private bool loaded;
        private bool loading;
        private Action onLoaded;

        public override IEnumerator InitializeLate(Action callback)
        {
            this.infos = DatabaseManager.GetFiltered<TaskInfo>();

            return base.InitializeLate(callback);
        }

        /// <summary>
        /// Asks for the tasks in the background; the phase does not wait for the answer.
        /// </summary>
        public override IEnumerator InitializeAfterAuth(Action callback)
        {
            this.loaded = false;
            this.Load();

            return base.InitializeAfterAuth(callback);
        }

        private void Load()
        {
            if (this.loading == true) return;

            this.loading = true;
            NetworkManager.GetProfile((response) =>
            {
                this.loading = false;
                if (response.WithError() == true)
                {
                    Debug.LogWarning("[ TasksManager ] Tasks not loaded: " + response.error.text);
                    return;
                }

                this.SetTasks(response.data.tasks, response.data.dailyTaskDeadlineTs);
            });
        }

        /// <summary>
        /// Keeps the tasks that the database describes and that are not locked.
        /// </summary>
        private void SetTasks(List<ProfileResponseTO.TaskTO> tasks, long dailyDeadlineTs)
        {
            this.items.Clear();
            if (tasks != null)
            {
                foreach (var data in tasks)
                {
                    if (data.locked == true) continue;

                    var info = this.infos.FirstOrDefault(x => x.clientId == data.clientId);
                    if (info == null) continue;

                    info.SetData(data, dailyDeadlineTs);
                    this.items.Add(new Item() { data = data, info = info });
                }
            }

            this.loaded = true;

            var callbacks = this.onLoaded;
            this.onLoaded = null;
            if (callbacks != null) callbacks();
        }

        /// <summary>
        /// The open tasks; before the server has answered, the callback waits for it.
        /// </summary>
        public static void GetList(Action<List<TaskInfo>> callback)
        {
            var manager = instance;
            Action send = () => callback(manager.items.Select(x => x.info).ToList());
            if (manager.loaded == true)
            {
                send();
                return;
            }

            manager.onLoaded += send;
            manager.Load();
        }

        /// <summary>
        /// A battle has begun: the counts of the last one are dropped.
        /// </summary>
        public static void StartSession()
        {
            foreach (var item in instance.items)
            {
                item.sessionCount = 0;
            }
        }

        public static void OnBuildingCatched(Player owner, Player newOwner, BuildingInfo buildingInfo)
        {
            if (TasksManager.IsMe(newOwner) == true) TasksManager.Count(TaskEvent.BuildingCatched, 1);
        }

        public static void OnBuildingConverted(Player owner, BuildingInfo from, BuildingInfo to)
        {
            if (TasksManager.IsMe(owner) == true) TasksManager.Count(TaskEvent.BuildingConverted, 1);
        }

        /// <summary>
        /// The game has ended: a played game counts, a won one too, and the counts of the battle
        /// are reported. A task that must be done within one battle is reported only when that
        /// battle reached its count.
        /// </summary>
        public static void OnGameEnd(HistoryListTO.HistoryItem historyItem)
        {
            var profile = SocialUtils.GetActive().GetLocalProfile();
            var me = historyItem.players == null ? null : historyItem.players.FirstOrDefault(x => x.userInfo != null && x.userInfo.userId == profile.serverUserId);

            TasksManager.Count(TaskEvent.GamePlayed, 1);
            if (me != null && me.win == true) TasksManager.Count(TaskEvent.GameWon, 1);

            foreach (var item in instance.items)
            {
                if (item.sessionCount <= 0) continue;
                if (item.data.inOneSession == true && item.sessionCount < item.data.needCount) continue;

                TasksManager.Send(item, item.sessionCount);
            }

            TasksManager.StartSession();
        }

        public static void OnCampaignMapCompleted(int groupId, MapBaseInfo mapInfo, AIComplexity complexity)
        {
            foreach (var item in instance.items)
            {
                if (TasksManager.IsCounted(item, TaskEvent.CampaignMapCompleted) == true) TasksManager.Send(item, 1);
            }
        }

        private static bool IsMe(Player player)
        {
            return player != null && Battle.current != null && Battle.current.players.me == player;
        }

        /// <summary>
        /// A task counts an event of its kind while it is open, the player has the experience it
        /// asks for and, where it names heroes, plays one of them.
        /// </summary>
        private static bool IsCounted(Item item, TaskEvent taskEvent)
        {
            if (item.info.taskEvent != taskEvent) return false;
            if (item.info.IsCompleted() == true) return false;

            var profile = SocialUtils.GetActive().GetLocalProfile();
            if (profile.experience < item.data.minExperience) return false;
            if (item.data.heroClientIds != null && item.data.heroClientIds.Length > 0 && item.data.heroClientIds.Contains(profile.heroClientId) == false) return false;

            return true;
        }

        private static void Count(TaskEvent taskEvent, int weight)
        {
            foreach (var item in instance.items)
            {
                if (TasksManager.IsCounted(item, taskEvent) == true) item.sessionCount += weight;
            }
        }

        /// <summary>
        /// Reports progress; on the server's answer the task moves on, and a completed task's gold
        /// is added to the profile.
        /// </summary>
        private static void Send(Item item, int weight)
        {
            NetworkManager.SendTaskEvent(item.data.clientId, weight, (response) =>
            {
                if (response.WithError() == true)
                {
                    Debug.LogWarning(string.Format("[ TasksManager ] Task #{0} event failed: {1}", item.data.clientId, response.error.text));
                    return;
                }

                if (response.data.complete == true)
                {
                    if (response.data.gold > 0)
                    {
                        SocialUtils.GetActive().GetLocalProfileForEdit().AddResources(new SocialPlatforms.CostResources() { gold = response.data.gold });
                    }

                    item.info.SetCount(item.data.needCount);
                }
                else
                {
                    item.info.SetCount(System.Math.Min(item.info.currentCount + weight, item.data.needCount));
                }
            });
        }
    }
}
