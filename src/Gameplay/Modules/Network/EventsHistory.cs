/*
 * Stores network packages keyed by RPC header in a sorted C5 TreeDictionary, so they can be played
 * back per tick, discarded by tick range, and packed or unpacked for transfer. Add records the
 * oldest and newest tick among remote packages. The network module reads and resets the oldest
 * tick each tick to decide how far back to rewind. Range operations build keys from a tick with
 * the other header fields zero, which bound a tick's events as long as headers order by tick
 * first.
 */
using System;
using System.Linq;
using C5;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Network {
    public class EventsHistory {

        /// <summary>
        /// Marks that no remote package has arrived since the oldest tick was last reset.
        /// </summary>
        public const long INVALID_TICK = Int64.MaxValue;
        public const long OLDEST_TICK_THRESHOLD = 1;

        private long newestTick = 0;
        /// <summary>
        /// Sorted by header, so range lookups and removals by tick are possible without scanning
        /// every entry.
        /// </summary>
        private readonly TreeDictionary<RPCHeader, NetworkPackage> events = new TreeDictionary<RPCHeader, NetworkPackage>();
        private long oldestTick = INVALID_TICK;
        /// <summary>
        /// A single reusable key for the discard methods. Only its tick field is rewritten, and it
        /// is never stored in the dictionary.
        /// </summary>
        private readonly RPCHeader maxKeyToDiscart = new RPCHeader(0, 0, 0);

        public void Add(NetworkPackage package, bool isLocal = false) {

            // A header already present keeps its first package, so a redelivered package is not
            // played twice.
            if (this.events.Contains(package.header) == true) {
                return;
            }

            this.events.Add(package.header, package);

            // Local packages are stored but do not move the oldest or newest tick, so they never
            // trigger a rewind.
            if (isLocal == true) {
                return;
            }
            
            // In an offline battle, a remote package older than the oldest saved state is still
            // stored but leaves the tick markers unchanged, because no state exists to rewind to.
            if (Battle.current != null && Battle.current.isOffline == true) {
                long backBufferInterval = Battle.current.network.GetOldestEntryTick();
                if (package.header.tick < backBufferInterval) {
                    Debug.LogWarning($"package.header.tick = {package.header.tick}; old = {backBufferInterval}");
                    return;
                }
            }

            // Across several packages between resets, the earliest tick wins, so one rewind covers
            // them all.
            this.oldestTick = System.Math.Min(this.oldestTick, package.header.tick);
            this.newestTick = System.Math.Max(this.newestTick, package.header.tick);
        }

        /// <summary>
        /// A negative index packs every package. Otherwise only packages sent by that player index
        /// are packed.
        /// </summary>
        public byte[] PackAllPackages(int playerIndex = -1) {
            
            var packageForPlayer = new NetworkPackageRawData {
                networkPackges = playerIndex >= 0
                    ? this.events.Values.Where(x => x.header.playerIndex == playerIndex).ToArray()
                    : this.events.Values.ToArray()
            };
            return packageForPlayer.Pack();
        }

        /// <summary>
        /// Replaces the whole history. The tick markers are reset first, and each package's
        /// parameters are re-extracted before it is re-added as remote, so the oldest and newest
        /// ticks are rebuilt from the data.
        /// </summary>
        public void UnpackAllPackages(byte[] data) {

            var packageForPlayer = new NetworkPackageRawData();
            packageForPlayer.Unpack(data);
            this.events.Clear();
            this.oldestTick = INVALID_TICK;
            this.newestTick = 0;

            foreach (var package in packageForPlayer.networkPackges) {
                package.parameters = NetworkRPC.ExtractParametrs(package.parameters);
                this.Add(package, false);
            }
        }

        public long GetNewestTick() {
            return this.newestTick;
        }

        /// <summary>
        /// With a threshold of 1 every tick passes the modulo test, so each call returns the
        /// pending oldest tick and clears it. INVALID_TICK means nothing new arrived.
        /// </summary>
        public long GetAndResetOldestTick(long currentTick) {

            if (currentTick % OLDEST_TICK_THRESHOLD != 0) {
                return INVALID_TICK;
            }

            var result = this.oldestTick;
            this.oldestTick = INVALID_TICK;
            return result;
        }

        /// <summary>
        /// Only moves the marker earlier. A later tick is ignored.
        /// </summary>
        public void SetOldestEventTick(long tick) {
            if (this.oldestTick < tick) {
                return;
            }

            this.oldestTick = tick;
        }

        public void DiscardAll() {

            this.oldestTick = INVALID_TICK;
            this.newestTick = 0;

            this.events.Clear();
        }

        /// <summary>
        /// Keeps about the last 1200 ticks of events. Example: tick 2000 discards the events keyed
        /// before tick 800. Ticks of 1200 or less discard nothing.
        /// </summary>
        public void DiscardUntilActualTicks(long tick) {

            if (tick <= Module.STATE_HISTORY_DOUBLE_DEPTH_TICKS) {
                return;
            }

            this.DiscardUntilTick(tick - Module.STATE_HISTORY_DOUBLE_DEPTH_TICKS);
        }

        public void DiscardEventsFromTick(long tick) {
            this.maxKeyToDiscart.tick = tick;
            this.events.RemoveRangeFrom(this.maxKeyToDiscart);
        }
        
        public void DiscardUntilTick(long tick) {

            this.maxKeyToDiscart.tick = tick;
            this.events.RemoveRangeTo(this.maxKeyToDiscart);
        }

        /// <summary>
        /// Calls every package in the half-open key range from this tick to the next, in header
        /// order.
        /// </summary>
        public void PlayEventsForTick(long tick) {

            var minKey = new RPCHeader(tick, 0, 0);
            var maxKey = new RPCHeader(tick + 1, 0, 0);

            var items = this.events.RangeFromTo(minKey, maxKey);
            foreach (var kv in items) {
                kv.Value.Call();
            }
            
        } // PlayEventsForTick
        
        /// <summary>
        /// [DEBUG] Writes all the events in EventHistory to the text file EventsHistory.txt in the current working directory
        /// </summary>
        public void DumpEventsHistory()
        {
            var historyLog = new System.Text.StringBuilder();
            foreach (var val in this.events)
            {
                historyLog.Append(val.Value.ToString());
                historyLog.AppendLine();
            }
            // Overwrites the file on each call.
            System.IO.File.WriteAllText("EventsHistory.txt", historyLog.ToString());
        }

    } // EventsHistory

}
