using BRINOLIO.Gameplay;
using System;
using UnityEngine;

namespace BRINOLIO.Managers.Network {
    /// <summary>
    /// Estimates the offset between server and client clocks from a ring of the last 100 ping
    /// measurements. The offset is the average delta of the 10 measurements with the lowest RTT.
    /// </summary>
    public class TimeSyncCore {
        // UTC unix epoch.
        public static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private HistoryEntry[] history;
        private int historyCurrentIndex;
        private long clientToServerDelta; //in miliSeconds // client + delta = server
        /// <summary>
        /// The value -1 means not yet synchronized. Once synchronized, this holds the highest RTT
        /// among the 10 best measurements.
        /// </summary>
        private long precision; // of the resulting delta; represented in RTT
        private long lastReportedTime;
        private bool historyResetRequested;

        public TimeSyncCore() {
            this.history = new HistoryEntry[100];
            for (int i = 0; i < history.Length; i++) {
                history[i] = new HistoryEntry();
            }
            Reset();
        }

        /// <summary>
        /// Triggers full resync of the time by removing previously received time-sync measurements from this core's history.
        /// </summary>
        public void Reset() {
            for (int i = 0; i < history.Length; ++i) {
                history[i].delta = 0;
                history[i].rtt = 0;
            }
            historyCurrentIndex = -1;
            clientToServerDelta = 0;
            precision = -1;
            lastReportedTime = 0;
        }

        /// <summary>
        /// RoundTimeTrip (RTT) is diff round trip packet send time and reseive time to answer.
        /// This value is helter skelter.
        /// More low is better.
        /// </summary>
        /// <returns>time in milliseconds</returns>
        public long GetLastRTT() {
            return historyCurrentIndex >= 0 ? history[historyCurrentIndex].rtt : 0;
        }

        /// <summary>
        /// Adds a new time-sync measurement to this core's history to increase the precision of the time sync.
        /// </summary>
        /// <param name="oldClientTime">clientTime of the time-sync request</param>
        /// <param name="newClientTime">clientTime of the time-sync response</param>
        /// <param name="serverTime">serverTime of the time-sync response</param>
        public void AddMeasurement(long oldClientTime, long newClientTime, long serverTime) {
            // A reply stamped earlier than its request, for example after the system clock moved
            // back, is discarded.
            if (newClientTime < oldClientTime) {
                return;
            }
            // There is no care about synchronizing ticks;
            // Every calculation is valid up to the milliseconds;

            long rtt = newClientTime - oldClientTime; // duration it took to send the request to the time server and get the response;
            // This assumes the two directions take equal time. Example: sent at 1000, received at
            // 1100, server stamp 5000. Then rtt is 100, the server time at receipt is taken as
            // 5050, and the delta is 3950.
            long serverAbsoluteTime = serverTime + (rtt / 2); // the time the server made the response; (taking into account the time it took the response to arrive)
            long deltaToServer = serverAbsoluteTime - newClientTime; // diff between the client and the current server time	(taking into account the time it took the response to arrive)
            if (!historyResetRequested && precision != -1)
            {
                int nextIndex = (historyCurrentIndex + 1) % this.history.Length;
                HistoryEntry entry = this.history[nextIndex];
                bool overflow = false;
                // The top 10 only needs recomputing when the overwritten entry or the new one
                // could be among the best, meaning its RTT is at or below the current precision.
                // Otherwise the chosen set cannot change.
                if ((long)entry.rtt <= precision || rtt <= precision)
                {
                    overflow = true;
                }
                entry.rtt = rtt;
                entry.delta = deltaToServer;
                this.historyCurrentIndex = nextIndex;
                if (overflow) {
                    HistoryEntriesSortedByRTT history = new HistoryEntriesSortedByRTT(10); // Use the top HISTORY_MEASUREMENTS_PRECISION measurements for the time sync.
                    HistoryEntry historyEntry;
                    // Walks the ring from the oldest entry to the newest. With equal RTTs, a later
                    // entry is inserted ahead of earlier ones.
                    for (int i = this.historyCurrentIndex + 1; i < this.history.Length; ++i) {
                        historyEntry = this.history[i];
                        history.Update(historyEntry);
                    }
                    for (int i = 0; i <= this.historyCurrentIndex; ++i) {
                        historyEntry = this.history[i];
                        history.Update(historyEntry);
                    }
                    long newPrecision = history.GetHighestRTT();
                    long newDelta = history.GetAverageDelta();
                    this.precision = newPrecision;
                    this.clientToServerDelta = newDelta;
                }
            } else {
                historyResetRequested = false;
                for (int i = 0; i < this.history.Length; ++i) {
                    this.history[i].delta = deltaToServer;
                    this.history[i].rtt = rtt;
                }
                this.precision = rtt;
                this.clientToServerDelta = deltaToServer;
            }
        }
        /// <summary>
        /// TimeSync is well enough when RTT(roundTripTime) more than -1
        /// </summary>
        /// <returns></returns>
        public bool IsSynchronized() {
            bool result = this.precision != -1;
            return result;
        }
        /// This is not a very accurate value, but realy not important. It's valid to milliseconds.
        public long GetLocalTime() {
            long time = (long)((DateTime.UtcNow - Jan1st1970).TotalMilliseconds);
            return time;
        }
        // more actual name is GetPredictedServerTime
        public long GetServerTime() {
            // Editor mode runs without a server and uses the local clock.
            if (Battle.current.HasMode(Battle.Mode.Editor)) {
                return GetLocalTime();
            }
            long local = GetLocalTime();
            long serverTime = local + this.clientToServerDelta;
            // The reported server time never goes backwards, even when a new delta shifts the
            // estimate back. The value holds until the clock catches up.
            if (serverTime < lastReportedTime) {
                serverTime = lastReportedTime; // for dump result in order.
            }
            lastReportedTime = serverTime;
            return serverTime;
        }

        public long GetClientToServerDelta() {
            return clientToServerDelta;
        }

        /// <summary>
        /// Requests the complete reset of this core's time-sync history so that the core's next time-sync resychchronisation will not be bound by the previous history.
        /// </summary>
        public void RequestHistoryReset() {
            historyResetRequested = true;
        }

        public void DebugDumpState() {
            long localTime = this.GetLocalTime();
            long predictedServerTime = localTime + this.clientToServerDelta;
            // GetServerTime also moves lastReportedTime forward, so this dump changes state.
            long aproximateServerTime = this.GetServerTime();

            Debug.LogFormat("~~~~~~ Dumping TimeSyncCore state... ~~~~~");
            Debug.LogFormat("");
            Debug.LogFormat("Precision         : {0}", this.precision);
            Debug.LogFormat("Time delta        : {0}", this.clientToServerDelta);
            Debug.LogFormat("Local time        : {0}", localTime);
            Debug.LogFormat("Server time       : {0}", predictedServerTime);
            Debug.LogFormat("Last reported time: {0}", this.lastReportedTime);
            Debug.LogFormat("Reported srv time : {0}", aproximateServerTime);
            Debug.LogFormat("");
            Debug.LogFormat("History capacity: {0}", this.history.Length);
            Debug.LogFormat("Current history entry index: {0}", this.historyCurrentIndex);
            Debug.LogFormat("");
            Debug.LogFormat("--> Dumping history from the newest entry to the oldest... <--");
            Debug.LogFormat("");

            for (int i = this.historyCurrentIndex; i >= 0; i--) {
                var entry = this.history[i];
                Debug.LogFormat("[{0}]: RTT: {1}; Delta: {2}{3}", i.ToString().PadLeft(5), entry.rtt.ToString("D").PadLeft(10), entry.delta.ToString().PadLeft(22), entry.rtt > this.precision ? "" : "; LOW_RTT");
            }
            for (int i = this.history.Length - 1; i > this.historyCurrentIndex; i--) {
                var entry = this.history[i];
                Debug.LogFormat("[{0}]: RTT: {1}; Delta: {2}{3}", i.ToString().PadLeft(5), entry.rtt.ToString("D").PadLeft(10), entry.delta.ToString().PadLeft(22), entry.rtt > this.precision ? "" : "; LOW_RTT");
            }

            Debug.LogFormat("");
            Debug.LogFormat("~~~~~~ Done dumping SyncCore state... ~~~~~");
        }

        class HistoryEntry {
            public long delta;
            public long rtt;

            public HistoryEntry() {

            }
        }
        /// The highest quality measurement will be one with the lowest RTT.
        class HistoryEntriesSortedByRTT {
            private HistoryEntry[] entries;
            private int size;

            public HistoryEntriesSortedByRTT(uint capacity) {
                this.entries = new HistoryEntry[capacity];
                for (int i = 0; i < entries.Length; i++) {
                    this.entries[i] = new HistoryEntry();
                }

                this.size = 0;
            }
            /// Returns the worst RTT among the kept entries.
            public long GetHighestRTT() {
                // Requires at least one Update call first. With size 0 this index is -1.
                return this.entries[size - 1].rtt;
            }
            public long GetAverageDelta() {
                long totalDelta = 0;
                for (int i = 0; i < this.size; ++i) {
                    totalDelta += this.entries[i].delta;
                }
                // Integer division truncates. For example, deltas 3,4 give 3.
                long average = totalDelta / this.size;
                return average;
            }
            // keeps a limited number of entries with the lowest rtt, sorted ascending.
            public void Update(HistoryEntry entry) {
                // An entry is taken while the list has room, or when its RTT is no worse than the
                // current worst. When the list is full, inserting shifts the worst entry out.
                if (size < entries.Length || entry.rtt <= entries[size - 1].rtt) {
                    for (int i = 0; i < size; i++) {
                        HistoryEntry e = entries[i];
                        if (entry.rtt <= e.rtt) {
                            if (size < entries.Length) {
                                size++;
                            }
                            // Shifts the tail right by one, from position i up to size - 1. When
                            // the list is full, the last entry is overwritten.
                            for (int j = size - 1; j != i; j--) {
                                entries[j] = entries[j - 1];
                            }
                            entries[i] = entry;
                            return;
                        }
                    }
                    entries[size] = entry;
                    size++;
                }
            }
        }
    }
}
