/*
 * Keeps a running estimate of server time by pinging the server. Update is called repeatedly and
 * sends a ping through MultiplayerManager at most once per UPDATE_PERIOD of local time, but only
 * while connected and while the current Battle is neither offline nor paused after a focus loss.
 * OnPingResult records when the reply arrived and passes the request time, reply time and server
 * time to TimeSyncCore. TimeSyncCore keeps the measurement history and the averaged
 * client-to-server delta, and most public methods here just forward to it.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Multiplayer;

namespace BRINOLIO.Managers.Network {
    public class TimeSyncClient {
        private TimeSyncCore core;
        private long lastUpdateTime;

        /// <summary>
        /// Measured in milliseconds of the local UTC clock.
        /// </summary>
        private static readonly long UPDATE_PERIOD = 1000L;
        public long lastResponseTime;
        public TimeSyncClient() {
            this.core = new TimeSyncCore();
            this.lastUpdateTime = 0L;
        }
        /// <summary>
        /// LastRTT Round Trip Time.
        /// More low is better.
        /// </summary>
        /// <returns>time in milliseconds</returns>
        public long GetLastRTT() {
            return core.GetLastRTT();
        }
        /// <summary>
        /// Zeroing lastUpdateTime makes the next Update send a ping at once, because any current
        /// epoch time minus 0 exceeds 1000.
        /// </summary>
        public void Reset() {
            core.Reset();
            lastUpdateTime = 0L;
            lastResponseTime = 0L;
        }
        private void SendRequest() {
            long clientTime = GetLocalTime();
            MultiplayerManager.Ping(clientTime, OnPingResult);
        }
        /// <summary>
        /// The core takes newClientTime minus oldClientTime as the round trip time and ignores
        /// replies where that difference is negative.
        /// </summary>
        private void OnPingResult(long oldClientTime, long serverTime) {
            long newClientTime = GetLocalTime();
            this.lastResponseTime = newClientTime;
            core.AddMeasurement(oldClientTime, newClientTime, serverTime);
        }
        /// <summary>
        /// TimeSync is well enough when RTT(roundTripTime) is more than -1
        /// </summary>
        /// <returns></returns>
        public bool IsSynchronized() {
            // Becomes true after the first accepted reply since Reset, because the core then sets
            // its precision to that reply's RTT, which is 0 or more.
            var result = core.IsSynchronized();
            return result;
        }
        public long GetLocalTime() {
            var result = core.GetLocalTime();
            return result;
        }
        public long GetServerTime() {
            var result = core.GetServerTime();
            return result;
        }

        public void RequestHistoryReset() {
            // The next reply will overwrite all 100 history slots with itself instead of being
            // merged into the existing averages.
            core.RequestHistoryReset();
        }

        public void DebugDumpState() {
            core.DebugDumpState();
        }
        public long GetClientToServerDelta() {
            return core.GetClientToServerDelta();
        }

        public void Update() {
            //  do it independent from battle logic.
        if (!MultiplayerManager.IsConnected()) {
                return;
            }

            Battle battle = Battle.current;
            if (battle != null) {
                if (battle.noInternet || battle.lastTickAfterFocusLost >= 0) {
                    return;
                }
            }
            long time = GetLocalTime();
            // from time to time - sync timers
            if (time - lastUpdateTime > UPDATE_PERIOD) {
                SendRequest();
                lastUpdateTime = time;
            }
        }

        /// <summary>
        /// Example: a reply arrives at 11040 for a request sent at 11000, then a new request goes
        /// out at 12000 with no reply yet; this returns 960.
        /// </summary>
        public long GetPingResponseDelay() {
            if (lastResponseTime == 0) {
                return 0;
            }
            return lastUpdateTime - lastResponseTime;
        }

        public void DebugLongPing() {
            // Makes GetPingResponseDelay return 7800 until the next reply arrives.
            this.lastResponseTime = lastUpdateTime - 7800;
        }
    }
}
