/*
 * Holds a player's chests built from a server ChestsTO: one free chest, one wins chest and one
 * SlotChest per server slot, kept in a single list in that order, plus the server's pending drops.
 * Callers tick every chest by elapsed time through SubtractTime, while SubtractOpeningChestTime
 * speeds up only the first started slot. OnStart and OnOpen find a chest by id, change its state
 * and then rebuild local push notifications, which RegisterPushNotifications derives from the
 * current timers. Free and wins chests stay in the list after opening, and slot chests are removed
 * when opened.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.Database;
    using BRINOLIO.ServerApi;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class ProfileChests : IProfileChests
    {
        /// <summary>
        /// Drops reported by the server with the chest data; they stay set until ClearDrops sets
        /// the field to null.
        /// </summary>
        public ChestDropResponseTO[] drops;
        /// <summary>
        /// Order matters for lookups: the free chest comes first, then the wins chest, then slot
        /// chests in server order. GetFreeChest and GetWinsChest take the first match of each type.
        /// </summary>
        public List<ChestBase> list = new List<ChestBase>();

        public ProfileChests(ChestsTO data)
        {
            FreeChest chest = new FreeChest(data.free);
            WinsChest chest2 = new WinsChest(data.wins);
            SlotChest[] chestArray = new SlotChest[data.slots.Length];
            for (int i = 0; i < chestArray.Length; i++)
            {
                chestArray[i] = new SlotChest(data.slots[i]);
            }
            this.list.Add(chest);
            this.list.Add(chest2);
            this.list.AddRange(chestArray);
            this.drops = data.drops;
            // Registration runs from the constructor so notifications match the freshly loaded
            // timers.
            this.RegisterPushNotifications();
        }

        private void RegisterPushNotifications()
        {
            Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~RegisterPushNotifications");
            // Each call clears all local notifications first and then registers from scratch, so
            // repeated calls after OnStart or OnOpen do not stack duplicates.
            SocialUtils.GetActive().ClearAllLocalPushNotifications();
            SlotChest[] slotChests = ((IProfileChests) this).GetSlotChests();
            for (int i = 0; i < slotChests.Length; i++)
            {
                // The number of text variants comes from a localized string parsed as an int, and
                // a value of 0 disables slot notifications. It is read again for each slot.
                int slotVariantsCount = int.Parse(LocalizationSystem.Get(Config.PushNotifications.CHESTS_SLOT_COUNT));
                if (slotVariantsCount > 0)
                {
                    SlotChest item = slotChests[i];
                    // Only slots whose timer is running get a notification; idle and finished
                    // slots are skipped.
                    if (item.started && (item.sec > 0f))
                    {
                        string keyHeader = Config.PushNotifications.CHESTS_SLOT_READY_HEADER;
                        string keyBody = Config.PushNotifications.CHESTS_SLOT_READY_BODY;
                        // Random.Range with int arguments excludes the upper bound, so with a
                        // count of 3 the index is 1, 2 or 3. That same index is formatted into
                        // both the header key and the body key, so both pick the same variant.
                        int randomIndex = UnityEngine.Random.Range(1, slotVariantsCount + 1);
                        LocalizationKey header = new LocalizationKey {
                            key = string.Format(keyHeader, randomIndex)
                        };
                        LocalizationKey body = new LocalizationKey {
                            key = string.Format(keyBody, randomIndex)
                        };
                        // The notification fires 30 seconds after the remaining time, truncated to
                        // whole seconds; with sec 119.8 it is scheduled 149 seconds ahead.
                        SocialUtils.GetActive().RegisterLocalPushNotification(((int) item.sec) + 30, header, body);
                    }
                }
            }
            int freeVariantsCount = int.Parse(LocalizationSystem.Get(Config.PushNotifications.CHESTS_FREE_COUNT));
            if (freeVariantsCount > 0)
            {
                FreeChest freeChest = ((IProfileChests) this).GetFreeChest();
                // Only the timer is checked here, not the charge count.
                if (freeChest.sec > 0f)
                {
                    string keyHeader = Config.PushNotifications.CHESTS_FREE_READY_HEADER;
                    string keyBody = Config.PushNotifications.CHESTS_FREE_READY_BODY;
                    int randomIndex = UnityEngine.Random.Range(1, freeVariantsCount + 1);
                    LocalizationKey header = new LocalizationKey {
                        key = string.Format(keyHeader, randomIndex)
                    };
                    LocalizationKey body = new LocalizationKey {
                        key = string.Format(keyBody, randomIndex)
                    };
                    SocialUtils.GetActive().RegisterLocalPushNotification(((int) freeChest.sec) + 30, header, body);
                }
            }
            int winsVariantsCount = int.Parse(LocalizationSystem.Get(Config.PushNotifications.CHESTS_WINS_COUNT));
            if (winsVariantsCount > 0)
            {
                WinsChest winsChest = ((IProfileChests) this).GetWinsChest();
                // The wins chest timer can be zero or negative, and in that case no notification
                // is set.
                if (winsChest.sec > 0f)
                {
                    string keyHeader = Config.PushNotifications.CHESTS_WINS_READY_HEADER;
                    string keyBody = Config.PushNotifications.CHESTS_WINS_READY_BODY;
                    int randomIndex = UnityEngine.Random.Range(1, winsVariantsCount + 1);
                    LocalizationKey header = new LocalizationKey {
                        key = string.Format(keyHeader, randomIndex)
                    };
                    LocalizationKey body = new LocalizationKey {
                        key = string.Format(keyBody, randomIndex)
                    };
                    SocialUtils.GetActive().RegisterLocalPushNotification(((int) winsChest.sec) + 30, header, body);
                }
            }
        }

        public void ClearDrops()
        {
            this.drops = null;
        }

        /// <summary>
        /// Only the first started slot chest in list order receives the time. The loop returns
        /// right after it, so other started slots are untouched.
        /// </summary>
        public void SubtractOpeningChestTime(float time)
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                SlotChest chest = this.list[i] as SlotChest;
                if ((chest != null) && chest.started)
                {
                    chest.SubtractTime(time);
                    return;
                }
            }
        }

        public bool SubtractTime(float time)
        {
            bool changed = false;
            // The loop does not stop at the first change, so every chest is ticked even after one
            // of them reports true.
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i].SubtractTime(time))
                {
                    changed = true;
                }
            }
            return changed;
        }

        public bool OnStart(int id)
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i].id == id)
                {
                    // Notifications are rebuilt even when the chest was already started and
                    // OnStart returned false. An unknown id returns false without rebuilding.
                    bool started = this.list[i].OnStart();
                    this.RegisterPushNotifications();
                    return started;
                }
            }
            return false;
        }

        public bool OnOpen(int id)
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i].id == id)
                {
                    this.list[i].OnOpen();
                    if (this.list[i].IsConsumable())
                    {
                        // Removing at i is fine here because the method returns right after,
                        // before the loop index could skip an element.
                        this.list.RemoveAt(i);
                    }
                    this.RegisterPushNotifications();
                    return true;
                }
            }
            return false;
        }

        ChestDropResponseTO[] IProfileChests.GetDrops() =>
            this.drops;

        bool IProfileChests.HasEmptySlots()
        {
            int filledSlots = 0;
            // A slot counts as filled only if ChestsManager finds an item for its slotId, not
            // merely because a SlotChest exists.
            foreach (SlotChest chest in ((IProfileChests) this).GetSlotChests())
            {
                if (chest != null)
                {
                    ChestInfo itemBySlotId = ChestsManager.GetItemBySlotId(chest.slotId);
                    if (itemBySlotId != null)
                    {
                        filledSlots++;
                    }
                }
            }
            Debug.Log($"HasEmptySlots: {filledSlots} != {3}");
            // The result compares against a fixed count of three filled slots, and any other count
            // reports empty slots.
            return (filledSlots != 3);
        }

        /// <summary>
        /// Passing null excludes no slot, so this is true when any slot chest is started.
        /// </summary>
        bool IProfileChests.IsAnySlotOpening() =>
            ((IProfileChests) this).IsOtherSlotOpening(null);

        bool IProfileChests.IsOtherSlotOpening(SlotChest chest)
        {
            foreach (SlotChest chest2 in ((IProfileChests) this).GetSlotChests())
            {
                // Slots are compared by slotId, so the given chest itself is skipped and only
                // other started slots count.
                if ((chest2 != null) && (((chest == null) || (chest2.slotId != chest.slotId)) && chest2.started))
                {
                    return true;
                }
            }
            return false;
        }

        List<ChestBase> IProfileChests.GetChests() =>
            this.list;

        FreeChest IProfileChests.GetFreeChest() =>
            (this.list.FirstOrDefault<ChestBase>(delegate (ChestBase x) {
                return x is FreeChest;
            }) as FreeChest);

        WinsChest IProfileChests.GetWinsChest() =>
            (this.list.FirstOrDefault<ChestBase>(delegate (ChestBase x) {
                return x is WinsChest;
            }) as WinsChest);

        /// <summary>
        /// Builds a new array on every call, in list order; slot chests removed by OnOpen no longer
        /// appear.
        /// </summary>
        SlotChest[] IProfileChests.GetSlotChests() =>
            this.list.Where<ChestBase>(delegate (ChestBase x) {
                return x is SlotChest;
            }).Select<ChestBase, SlotChest>(delegate (ChestBase x) {
                return x as SlotChest;
            }).ToArray<SlotChest>();

        SlotChest IProfileChests.GetSlotChest(int slotId)
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                SlotChest chest = this.list[i] as SlotChest;
                if ((chest != null) && (chest.slotId == slotId))
                {
                    return chest;
                }
            }
            return null;
        }

        /// <summary>
        /// Common base for all chest kinds. The id is what OnStart and OnOpen match against, and
        /// ready marks a chest that can be opened.
        /// </summary>
        public abstract class ChestBase
        {
            public int id;
            public bool ready;
            public int clientId;

            public ChestBase(ChestsTO.BaseTO data)
            {
                this.id = data.id;
                this.ready = data.ready;
                this.clientId = data.clientId;
            }

            public abstract bool IsConsumable();
            public abstract bool OnStart();
            public abstract void OnOpen();
            public abstract bool SubtractTime(float time);
        }

        public class FreeChest : ProfileChests.ChestBase
        {
            public int count;
            public int countMax;
            /// <summary>
            /// Seconds until the next charge; the timer restarts at secMax each time a charge is
            /// added.
            /// </summary>
            public float sec;
            public int secMax;

            public FreeChest(ChestsTO.FreeTO data) : base(data)
            {
                this.count = data.count;
                this.countMax = data.countMax;
                this.sec = data.sec;
                this.secMax = data.secMax;
            }

            public override bool SubtractTime(float time)
            {
                // The timer is frozen once all charges are stored, so a full chest returns false
                // and keeps sec unchanged.
                if ((this.sec <= 0.0) || (this.count >= this.countMax))
                {
                    return false;
                }
                this.sec -= time;
                // When the timer runs out, a charge is added and the timer restarts at secMax. Any
                // overshoot is dropped, so with sec 0.5 and time 2 the next period still starts at
                // full secMax.
                if ((this.sec <= 0.0) && (this.count < this.countMax))
                {
                    this.count++;
                    this.ready = true;
                    this.sec = this.secMax;
                }
                return true;
            }

            public override void OnOpen()
            {
                // Opening takes one charge. If the chest was full, its timer was frozen, so it is
                // restarted here; otherwise the running timer keeps its progress.
                bool wasFull = this.count == this.countMax;
                this.count--;
                this.ready = this.count > 0;
                if (wasFull)
                {
                    this.sec = this.secMax;
                }
            }

            public override bool OnStart() =>
                false;

            public override bool IsConsumable() =>
                false;
        }

        public class WinsChest : ProfileChests.ChestBase
        {
            public int count;
            public int countMax;
            public float sec;
            public int secMax;

            public WinsChest(ChestsTO.WinsTO data) : base(data)
            {
                this.count = data.count;
                this.countMax = data.countMax;
                this.sec = data.sec;
                this.secMax = data.secMax;
            }

            /// <summary>
            /// Returns false once the chest is ready. The timer keeps running while sec is
            /// above -secMax, so it can go negative.
            /// </summary>
            public override bool SubtractTime(float time)
            {
                // Once the chest is ready, the timer stops until OnOpen resets it.
                if (this.ready)
                {
                    return false;
                }
                if (this.sec > -this.secMax)
                {
                    this.sec -= time;
                }
                // Readiness needs both the timer to reach zero and count to reach countMax; an
                // elapsed timer alone is not enough.
                if ((this.sec <= 0.0) && (this.count >= this.countMax))
                {
                    this.ready = true;
                }
                return true;
            }

            public override void OnOpen()
            {
                // Adding secMax instead of setting it carries any negative time forward. With sec
                // -100 and secMax 300, the next timer starts at 200 rather than 300.
                this.sec += this.secMax;
                this.count = 0;
                this.ready = false;
            }

            public override bool OnStart() =>
                false;

            public override bool IsConsumable() =>
                false;
        }

        public class SlotChest : ProfileChests.ChestBase
        {
            public int slotId;
            public float sec;
            public int secMax;
            public bool started;

            public SlotChest(ChestsTO.SlotTO data) : base(data)
            {
                this.slotId = data.slotId;
                this.sec = data.sec;
                this.secMax = data.secMax;
                this.started = data.started;
            }

            /// <summary>
            /// Ticks only a started slot that is not yet ready and has time left. On expiry the
            /// slot becomes ready and stops, and sec is reset to secMax for display.
            /// </summary>
            public override bool SubtractTime(float time)
            {
                if (((this.sec <= 0.0) || this.ready) || !this.started)
                {
                    return false;
                }
                this.sec -= time;
                if (this.sec <= 0.0)
                {
                    this.sec = this.secMax;
                    this.started = false;
                    this.ready = true;
                }
                return true;
            }

            /// <summary>
            /// A slot chest has no state to change on opening. ProfileChests removes it from the
            /// list instead, since IsConsumable returns true.
            /// </summary>
            public override void OnOpen()
            {
            }

            public override bool OnStart()
            {
                // Starting an already started slot is refused and leaves its timer as it is. A new
                // start always begins at full secMax.
                if (!this.started)
                {
                    this.started = true;
                    this.sec = this.secMax;
                    return true;
                }
                return false;
            }

            public override bool IsConsumable() =>
                true;

            /// <summary>
            /// Returns the full duration when no time is left, and otherwise the remaining time
            /// truncated to whole seconds, such as 45 for 45.9.
            /// </summary>
            public int GetSeconds()
            {
                if (this.sec <= 0.0)
                {
                    return this.secMax;
                }
                return (int) this.sec;
            }
        }
    }
}
