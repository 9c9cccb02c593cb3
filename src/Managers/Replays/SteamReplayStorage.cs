/*
 * Keeps replays in Steam Remote Storage as file pairs that share a date-based name: a header file
 * (.hdr) and an actions file (.act). Header bytes are cached in a dictionary keyed by header file
 * name. RefreshFiles rebuilds this cache, deletes files that no kept header references, and
 * re-reads the free quota. Saving first evicts the oldest pairs until the new data fits, then
 * writes both files and refreshes again. Initialize fails unless Steam is initialised. All work
 * runs synchronously, with callbacks chained one into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME.UAB;
using Steamworks;

namespace BRINOLIO.Managers.Replays
{
    public class SteamReplayStorage : ReplayStorageBase
    {
        /// <summary>
        /// A cached header entry. isUnchecked is a mark used only during RefreshFiles to find
        /// entries whose header file is gone.
        /// </summary>
        private class ReplayHistoryData : IReplayHistoryData
        {
            public byte[] data { get; private set; }
            public string referenceFileName { get; private set; }
            public readonly long timestamp;
            public bool isUnchecked = false;

            public ReplayHistoryData(byte[] data, string referenceFileName, long timestamp)
            {
                this.data = data;
                this.referenceFileName = referenceFileName;
                this.timestamp = timestamp;
            }
        }

        private const string FILE_EXT_DATA = ".hdr";
        private const string FILE_EXT_REFERENCE = ".act";

        /// <summary>
        /// Keyed by header file name. RefreshFiles replaces the whole dictionary with a filtered
        /// copy.
        /// </summary>
        private Dictionary<string, ReplayHistoryData> replayHeaders = new Dictionary<string, ReplayHistoryData>();
        /// <summary>
        /// Free bytes reported by GetQuota, updated after each refresh and each eviction.
        /// </summary>
        private int availableBytesCount;
        /// <summary>
        /// Set by the first refresh. Save and flush refresh first when it is still false, so the
        /// cache and quota are loaded before any space check.
        /// </summary>
        private bool isOnceRefreshed = false;


        public override StorageType type => StorageType.Steam;

        public override void Initialize(Action<bool> callback)
        {
            if (!AuthManager<SteamManager>.initialized)
            {
                UseCallback(callback, false);
                return;
            }

            RefreshFiles(() =>
            {
                UseCallback(callback, true);
            });
        }

        public override void SaveReplay(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback = null)
        {
            // The space needed is the sum of both files: a 200-byte header with 5000 bytes of
            // actions needs 5200 free bytes. The flush result is ignored because
            // SaveReplay_INTERNAL checks the space again.
            var requiredSize = historyItemData.Length + actionsData.Length;

            if (!isOnceRefreshed)
            {
                RefreshFiles(() =>
                {
                    CheckAndFlushOldReplays(requiredSize, (res) =>
                    {
                        SaveReplay_INTERNAL(date, historyItemData, actionsData, callback);
                    });
                });
            }
            else
            {
                CheckAndFlushOldReplays(requiredSize, (res) =>
                {
                    SaveReplay_INTERNAL(date, historyItemData, actionsData, callback);
                });
            }
        }

        public void SaveReplay_INTERNAL(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback)
        {
            // Checked again here because eviction can stop early or fall short.
            if (historyItemData.Length + actionsData.Length > availableBytesCount)
            {
                UseCallback(callback, false);
                return;
            }

            // Uses a 12-hour hour plus the current culture's AM/PM designator. Two saves in the
            // same second get the same names, and the second overwrites the first.
            var dateName = date.ToString("yyyy-MM-dd_hh-mm-ss-tt");
            var headerFileName = string.Format("replay-{0}{1}", dateName, FILE_EXT_DATA);
            var actionsFileName = string.Format("replay-{0}{1}", dateName, FILE_EXT_REFERENCE);

            if (!SteamRemoteStorage.FileWrite(headerFileName, historyItemData, historyItemData.Length))
            {
                UseCallback(callback, false);
                return;
            }

            if (!SteamRemoteStorage.FileWrite(actionsFileName, actionsData, actionsData.Length))
            {
                // The header is written first. If the actions write fails, the header is deleted
                // so no header is left without its actions file.
                SteamRemoteStorage.FileDelete(headerFileName);
                UseCallback(callback, false);
                return;
            }

            // Refreshes so the new header enters the cache and the free quota is current.
            RefreshFiles(() =>
            {
                UseCallback(callback, true);
            });
        }

        protected override void LoadRawHeadersData(Action<List<IReplayHistoryData>> callback)
        {
            RefreshFiles(() =>
            {
                LoadHeadersData_INTERNAL(callback);
            });
        }

        private void LoadHeadersData_INTERNAL(Action<List<IReplayHistoryData>> callback)
        {
            // The list follows the dictionary's enumeration order, the same order
            // LoadReplayData(int) indexes into.
            var list = replayHeaders.Values.OfType<IReplayHistoryData>().ToList();

            UseCallback(callback, list);
        }

        protected override void LoadReplayData(int matchId, Action<byte[]> callback)
        {
            var headers = replayHeaders.Values;

            // matchId is a zero-based position in the dictionary's enumeration, not an id stored
            // in the file; out-of-range values yield null.
            if (matchId < 0 || matchId >= headers.Count)
            {
                UseCallback(callback, null);
                return;
            }

            var header = headers.ElementAt(matchId);

            LoadReplayData(header.referenceFileName, callback);
        }

        protected override void LoadReplayData(string actionsFileName, Action<byte[]> callback)
        {
            // Reads the whole actions file; a size of zero or less yields null.
            var actionsFileSize = SteamRemoteStorage.GetFileSize(actionsFileName);

            if (actionsFileSize <= 0)
            {
                UseCallback(callback, null);
                return;
            }

            var actions = new byte[actionsFileSize];
            SteamRemoteStorage.FileRead(actionsFileName, actions, actionsFileSize);

            UseCallback(callback, actions);
        }

        public override void CheckAndFlushOldReplays(int minSizeRequired, Action<bool> callback = null)
        {
            if (!isOnceRefreshed)
            {
                RefreshFiles(() =>
                {
                    CheckAndFlushOldReplays_INTERNAL(minSizeRequired, callback);
                });
            }
            else
            {
                CheckAndFlushOldReplays_INTERNAL(minSizeRequired, callback);
            }
        }

        public void CheckAndFlushOldReplays_INTERNAL(int minSizeRequired, Action<bool> callback = null)
        {
            // Evicts one pair per pass until enough space is free or no headers remain. Each pass
            // picks the header with the smallest timestamp: with timestamps 100, 50 and 80, the
            // pair stamped 50 goes first.
            while (replayHeaders.Any() && minSizeRequired > availableBytesCount)
            {
                var fileName = string.Empty;
                var timestamp = long.MaxValue;

                foreach (KeyValuePair<string, ReplayHistoryData> kv in replayHeaders)
                {
                    // The empty-name check makes the first entry the starting candidate, whatever
                    // its timestamp.
                    if (string.IsNullOrEmpty(fileName) || kv.Value.timestamp < timestamp)
                    {
                        fileName = kv.Key;
                        timestamp = kv.Value.timestamp;
                    }
                }

                // Stops with false if the header cannot be deleted. The entry stays cached, so a
                // repeat call would pick the same file again.
                if (!SteamRemoteStorage.FileDelete(fileName))
                {
                    UseCallback(callback, false);
                    return;
                }

                var oldData = replayHeaders[fileName];
                SteamRemoteStorage.FileDelete(oldData.referenceFileName);

                replayHeaders.Remove(fileName);

                int totalBytes;
                // Re-reads the quota after each eviction so the loop condition uses the real free
                // space.
                SteamRemoteStorage.GetQuota(out totalBytes, out availableBytesCount);
            }

            // Reports false when every header has been evicted and the space is still too small.
            UseCallback(callback, minSizeRequired <= availableBytesCount);
        }

        protected override void RefreshFiles(Action callback = null)
        {
            // Works as a mark-and-sweep. Every cached header is marked, then each .hdr file found
            // is unmarked, and it is re-read if it is new or its size changed. Entries still
            // marked afterwards have no file and are dropped.
            var unlinkedFiles = new List<string>();

            foreach (var header in replayHeaders.Values)
            {
                header.isUnchecked = true;
            }

            var filesCount = SteamRemoteStorage.GetFileCount();

            for (var fileIndex = 0; fileIndex < filesCount; fileIndex++)
            {
                int fileSize;
                var fileName = SteamRemoteStorage.GetFileNameAndSize(fileIndex, out fileSize);

                // Any file without the header extension is collected here, .act files included.
                // Only those not referenced by a kept header are deleted below, so any other file
                // in this remote storage is removed too.
                if (!fileName.EndsWith(FILE_EXT_DATA))
                {
                    unlinkedFiles.Add(fileName);
                }
                else
                {
                    ReplayHistoryData data;

                    if (!replayHeaders.TryGetValue(fileName, out data) || data.data.Length != fileSize)
                    {
                        // Derives the actions name by swapping the extension, so replay-X.hdr maps
                        // to replay-X.act.
                        var referenceFileName = fileName.Substring(0, fileName.Length - FILE_EXT_DATA.Length) + FILE_EXT_REFERENCE;

                        var headerData = new byte[fileSize];
                        var timestamp = SteamRemoteStorage.GetFileTimestamp(fileName);

                        SteamRemoteStorage.FileRead(fileName, headerData, headerData.Length);
                        data = new ReplayHistoryData(headerData, referenceFileName, timestamp);

                        replayHeaders[fileName] = data;
                    }

                    data.isUnchecked = false;
                }
            }

            replayHeaders = replayHeaders.Where(x => !x.Value.isUnchecked)
                .ToDictionary(x => x.Key, x => x.Value);

            unlinkedFiles = unlinkedFiles.Where(x => replayHeaders.All(y => y.Value.referenceFileName != x)).ToList();

            for (var i = 0; i < unlinkedFiles.Count; i++)
            {
                SteamRemoteStorage.FileDelete(unlinkedFiles[i]);
            }

            int totalBytes;

            SteamRemoteStorage.GetQuota(out totalBytes, out availableBytesCount);

            isOnceRefreshed = true;

            UseCallback(callback);
        }

        public override void RemoveAllFiles(Action callback = null)
        {
            int fileIndex = SteamRemoteStorage.GetFileCount();

            var items = new List<string>();

            // All names are gathered before any deletion, so the file indices used with
            // GetFileNameAndSize do not shift while they are read.
            for (int i = 0; i < fileIndex; ++i)
            {
                int fileSize;
                var filename = SteamRemoteStorage.GetFileNameAndSize(i, out fileSize);
                items.Add(filename);
            }

            for (int i = 0; i < items.Count; ++i)
            {
                SteamRemoteStorage.FileDelete(items[i]);
            }

            // The refresh empties the cache and updates the quota after the deletions.
            RefreshFiles(() =>
            {
                UseCallback(callback);
            });
        }
    }
}
