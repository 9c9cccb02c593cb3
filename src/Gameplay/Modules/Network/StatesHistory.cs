using System.Collections.Generic;

namespace BRINOLIO.Gameplay.Modules.Network {
    /// <summary>
    /// Snapshots of the battle state for rollback, oldest first, at most capacity of them. Each
    /// entry keeps its own copy of the state, so the live state can change freely after a store.
    /// When full, a new snapshot takes the place of the oldest one, and that tick can no longer be
    /// rolled back to. Entries dropped by a rollback or a clear keep their state objects for reuse.
    /// </summary>
    public class StatesHistory {

        public const long INVALID_TICK = -1;

        private class Entry {
            public long tick;
            public BattleState state;
        }

        private readonly long capacity;
        private readonly List<Entry> entries = new List<Entry>();
        private readonly Stack<Entry> freeEntries = new Stack<Entry>();

        public StatesHistory(long capacity) {
            this.capacity = capacity;
        }

        /// <summary>
        /// Copies state in as the snapshot of tick. Snapshots at tick or later are replaced, since
        /// the battle has been run again from an earlier tick. Returns the tick of the snapshot
        /// pushed out to make room, or INVALID_TICK when none was.
        /// </summary>
        public long Store(long tick, BattleState state) {

            this.RemoveEntriesFrom(tick);

            var overwritedTick = INVALID_TICK;
            Entry entry;
            if (this.entries.Count >= this.capacity) {
                entry = this.entries[0];
                this.entries.RemoveAt(0);
                overwritedTick = entry.tick;
            } else {
                entry = this.freeEntries.Count > 0 ? this.freeEntries.Pop() : new Entry();
            }

            if (entry.state == null) {
                entry.state = new BattleState();
            }
            entry.state.CopyFrom(state);
            entry.tick = tick;
            this.entries.Add(entry);

            return overwritedTick;
        }

        /// <summary>
        /// The newest snapshot not later than tick. False, with a null state and INVALID_TICK, when
        /// every snapshot is later or there is none.
        /// </summary>
        public bool FindClosestEntry(long tick, out BattleState state, out long foundTick) {

            for (var i = this.entries.Count - 1; i >= 0; --i) {
                var entry = this.entries[i];
                if (entry.tick > tick) continue;

                state = entry.state;
                foundTick = entry.tick;
                return true;
            }

            state = null;
            foundTick = INVALID_TICK;
            return false;
        }

        /// <summary>
        /// INVALID_TICK when there is no snapshot.
        /// </summary>
        public long GetOldestEntryTick() {
            if (this.entries.Count == 0) {
                return INVALID_TICK;
            }
            return this.entries[0].tick;
        }

        /// <summary>
        /// Drops the snapshots later than tick; the battle is about to be run again from tick.
        /// </summary>
        public void InvalidateEntriesAfterTick(long tick) {
            this.RemoveEntriesFrom(tick + 1);
        }

        public void Clear() {
            this.RemoveEntriesFrom(long.MinValue);
        }

        /// <summary>
        /// Drops every snapshot and the kept state objects as well.
        /// </summary>
        public void DiscardAll() {
            this.entries.Clear();
            this.freeEntries.Clear();
        }

        private void RemoveEntriesFrom(long tick) {
            for (var i = this.entries.Count - 1; i >= 0; --i) {
                var entry = this.entries[i];
                if (entry.tick < tick) break;

                this.entries.RemoveAt(i);
                this.freeEntries.Push(entry);
            }
        }

        /// <summary>
        /// [DEBUG] Writes every snapshot, oldest first, to the text file StatesHistory.txt in the current working directory
        /// </summary>
        public void DumpStatesHistory() {
            var historyLog = new System.Text.StringBuilder();
            for (var i = 0; i < this.entries.Count; ++i) {
                historyLog.Append(this.entries[i].state.ToString());
                historyLog.AppendLine();
            }
            System.IO.File.WriteAllText("StatesHistory.txt", historyLog.ToString());
        }

    } // StatesHistory

}
