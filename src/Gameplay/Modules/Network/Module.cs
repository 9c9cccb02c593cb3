/*
 * Provides the rollback machinery for a fixed-step simulation with 33 ms ticks. UpdateTicks
 * derives the target tick from synchronized server time, or local time, since game start. When a
 * remote event arrived for a tick before the current one, it restores the closest saved battle
 * state so the simulation can run forward again. BeginTick saves a state every period in
 * multiplayer and then plays that tick's events. Replays load packages from storage and widen the
 * save period so roughly a fixed number of states are kept.
 */
using System;
using UnityEngine;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Network;
using BRINOLIO.ServerApi;
using BRINOLIO.Managers.Replays;

namespace BRINOLIO.Gameplay.Modules.Network {
    [Serializable]
    public class Module : ModuleBase {
        #region Constants

        /// <summary>
        /// 33 ms per tick, about 30 ticks per second. It must agree with ONE_TICK_TIME_MS, which
        /// the time-based tick math uses.
        /// </summary>
        public const float ONE_TICK_TIME = 33 / 1000f;

        public const int STATE_HISTORY_DEPTH_TICKS = 600;

        public const int STATE_HISTORY_DOUBLE_DEPTH_TICKS = 1200;

        public const long ONE_TICK_TIME_MS = 33;
        /// <summary>
        /// States are saved every 10th tick. 60 entries spaced 10 ticks apart span 600 ticks, the
        /// depth constant above.
        /// </summary>
        public const long STATE_HISTORY_UPDATE_PERIOD = 10;
        public const long STATE_HISTORY_ENTRIES_COUNT = 60;

        /// <summary>
        /// The replay length runs past the newest event by 151 ticks, about 5 seconds.
        /// </summary>
        public const long END_REPLAY_WAIT_DURATION = 151;

        // Maximal number of states, saved during a replay
        public const int STATE_HISTORY_MAX_REPLAY_COUNT = 40;
        #endregion

        private readonly StatesHistory statesHistory;
        private readonly EventsHistory eventsHistory;

        public string tmpTab = "";

        /// <summary>
        /// Starts at -1 so that tick 0 counts as newer. SetLoaded and restores set it explicitly.
        /// </summary>
        private long lastSavedStateTick = -1;
        private long stateHistoryUpdatePeriod = STATE_HISTORY_UPDATE_PERIOD;

        public Module(Battle battle, UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) {
            statesHistory = new StatesHistory(STATE_HISTORY_ENTRIES_COUNT);
            eventsHistory = new EventsHistory();
        }

        public float GetTickTime() {
            return ONE_TICK_TIME;
        }

        public long GetTickTimeMs() {
            return ONE_TICK_TIME_MS;
        }

        public static float GetTimeFromTick(long tick) {
            return tick * ONE_TICK_TIME;
        }

        public bool isRestoring { get; private set; }

        public void UpdateTicks(
            long gameStartTime,
            long tick,
            out long sourceTick,
            out long targetTick,
            bool noRestore
        ) {
            // Calculate targetTick from current time
            long elapsedTimeMs = 0;
            elapsedTimeMs = GetCurrentTime() - gameStartTime;
            // Example: 10,000 ms elapsed gives target tick 303, since the division floors 303.03.
            targetTick = (int)(elapsedTimeMs / ONE_TICK_TIME_MS);

            // Don't try to rewind if we have no new events to process
            long oldestEventTick = eventsHistory.GetAndResetOldestTick(tick);
            // There is no rewind when restore is off, when no remote event arrived, or when the
            // oldest event is not before the current tick. Events at or after the current tick are
            // played normally by BeginTick.
            if (noRestore || oldestEventTick == Int64.MaxValue || oldestEventTick >= tick) {
                sourceTick = tick;
                isRestoring = false;
                return;
            }

            BattleState restoredEntry = null;
            statesHistory.FindClosestEntry(oldestEventTick, out restoredEntry, out sourceTick);
            // Without a usable saved state the simulation stays on the current tick, and the local
            // player is defeated with the Disconnect status.
            if (restoredEntry == null) {
                Debug.LogWarningFormat(
                    "Missing history entry for tick [{0}], while current tick is [{1}] and oldest history tick is [{2}].",
                    oldestEventTick,
                    tick,
                    statesHistory.GetOldestEntryTick()
                );

                sourceTick = tick;
                targetTick = tick;

                battle.gameMod.ForceDefeat(battle.players.me, Battle.Results.DefeatStatus.Disconnect);
                return;
            }

            // Later saved states are invalidated because they will be re-simulated with the new
            // events. Resetting lastSavedStateTick lets BeginTick save again as those ticks are
            // passed.
            statesHistory.InvalidateEntriesAfterTick(sourceTick);
            lastSavedStateTick = sourceTick;

            isRestoring = true;

            // The saved state is copied into the existing current state object, which is then
            // applied to the battle.
            var state = Battle.current.currentState;
            state.CopyFrom(restoredEntry);

            state.RestoreState(Battle.current);
        } // UpdateTicks

        public void SetOldestEventTick(long tick) {
            eventsHistory.SetOldestEventTick(tick);
        }

        public long GetOldestEntryTick() {
            return statesHistory.GetOldestEntryTick();
        }

        public long GetMaxTick() {
            return eventsHistory.GetNewestTick();
        }

        public long GetMaxReplayTick() {
            return GetMaxTick() + END_REPLAY_WAIT_DURATION;
        }

        /// <summary>
        /// Jumps to the saved state closest to the requested tick. gameStartTime moves forward by
        /// the ticks skipped × 33 ms, so UpdateTicks' time-based target matches the rewound
        /// position. Example: current tick 900 and a rewind to 300 add 19,800 ms.
        /// </summary>
        public void RewindTo(long tick) {
            long foundTick;
            BattleState currentState;

            if (statesHistory.FindClosestEntry(tick, out currentState, out foundTick)) {
                var tickDiff = Battle.current.GetTick() - tick;
                Battle.current.SetTick(foundTick);
                Battle.current.gameStartTime += tickDiff * ONE_TICK_TIME_MS;

                var state = Battle.current.currentState;
                state.CopyFrom(currentState);
                state.RestoreState(Battle.current);
            }
        }

        public long GetCurrentTime() {
            var tm = BRINOLIO.Managers.BaseManager<BRINOLIO.Managers.NetworkManager>
                .instance
                .timeSyncClient;

            return tm.IsSynchronized()
                ? tm.GetServerTime()
                : tm.GetLocalTime();
        }

        public void SetLoaded(BattleState state) {
            statesHistory.Store(0, state);
            lastSavedStateTick = 0L;
        }

        public void ClearHistory() {
            statesHistory.Clear();
        }

        /// <summary>
        /// The tick is stamped into the state even without a current battle. The state is saved
        /// before this tick's events are played, so restoring it and running forward re-applies
        /// them. In single-player nothing is stored, but lastSavedStateTick still advances.
        /// </summary>
        public void BeginTick(long tick, BattleState state) {
            state.tick = tick;

            if (Battle.current == null) {
                return;
            }

            if (tick > lastSavedStateTick
                && tick % stateHistoryUpdatePeriod == 0) {
                if (Battle.current.parameters.common.isMultiplayer) {
                    long overwritedTick = statesHistory.Store(tick, state);
                    Battle.current.SetLastOverwritedHistoryTick(overwritedTick);
                }

                lastSavedStateTick = tick;
            }

            if (battle.status == Battle.Status.Started) {
                eventsHistory.PlayEventsForTick(tick);
            }
            
        }

        /// <summary>
        /// Spreads about 40 saved states over the replay, with at least 10 ticks between them.
        /// Example: max replay tick 10,000 gives a period of 250, and 300 gives 10 because 300 / 40
        /// is 7.
        /// </summary>
        public void SetupStateHistoryUpdatePeriodForReplay() {
            var period = GetMaxReplayTick() / STATE_HISTORY_MAX_REPLAY_COUNT;
            stateHistoryUpdatePeriod = period > STATE_HISTORY_UPDATE_PERIOD ? period : STATE_HISTORY_UPDATE_PERIOD;
        }

        /// <summary>
        /// The callback runs only after packages load. When the storage or the package list is
        /// null, an error is logged and the callback is never called.
        /// </summary>
        public void LoadHistory(ServerApi.HistoryListTO.HistoryItem historyItem, Action callback) {
            var storage = ReplaysManager.GetStorage(historyItem.storageType);

            Debug.Log($"StorageType: {historyItem.storageType}");

            if (storage != null) {
                storage.LoadReplayPackages(historyItem.matchId, (packages) => {
                    if (packages == null) {
                        ShowLoadHistoryError(historyItem.matchId);
                    } else {
                        for (var i = 0; i < packages.Length; i++) {
                            AddNetworkPackage(packages[i]);
                        }

                        Debug.Log($"[Replay] Loaded: {packages.Length}");
                        callback();
                    }
                });
            } else {
                ShowLoadHistoryError(historyItem.matchId);
            }
        }

        private void ShowLoadHistoryError(long matchId) {
            Debug.LogError($"[Replay] Error loading history for matchId: {matchId}!");
        }

        public void AddNetworkPackage(NetworkPackage package, bool isLocal = false) {
            eventsHistory.Add(package, isLocal);
        }

        public void DiscardUntilActualTicks(long tick) {
            eventsHistory.DiscardUntilActualTicks(tick);
        }

        public void Clear() {
            eventsHistory.DiscardAll();
        }

        public void DumpEventsHistory() {
            eventsHistory.DumpEventsHistory();
        }

        public void DumpStatesHistory() {
            statesHistory.DumpStatesHistory();
        }

        public byte[] SerializeAllNetworkPackages(int playerIndex = -1) {
            return eventsHistory.PackAllPackages(playerIndex);
        }

        public void DeserializeAllNetworkPackages(byte[] bytes) {
            eventsHistory.UnpackAllPackages(bytes);
        }

        /// <summary>
        /// Both histories are emptied before the base unload runs.
        /// </summary>
        public override void OnUnload(Action callback) {
            eventsHistory.DiscardAll();
            statesHistory.DiscardAll();
            base.OnUnload(callback);
        }

        public void DiscardEventsFromTick(long tick) {
            eventsHistory.DiscardEventsFromTick(tick);
        }

        public void DiscardAllEvents() {
            eventsHistory.DiscardAll();
        }
    }
}
