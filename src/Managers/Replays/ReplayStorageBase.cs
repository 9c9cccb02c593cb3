/*
 * Abstract base for replay storage backends, where every operation reports its result through a
 * callback. Zip and unzip work runs on new threads, which do not call back directly. They put
 * their callbacks into a locked queue, and that queue is drained when Update runs. ReplaysManager
 * calls Update on each registered storage from its own Update, so queued results arrive on that
 * caller's thread. Static helpers convert between history items and their UTF-8 JSON bytes, and
 * unpack raw network package data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using JetBrains.Annotations;
using ME.UAB;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Replays.Thread;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers.Replays
{

    public abstract class ReplayStorageBase
    {
        public enum StorageType : byte
        {
            Local = 0,
            Steam = 1,
            Server = 2
        }

        public abstract StorageType type { get; }
        /// <summary>
        /// Shared between worker threads, which enqueue through AddCallback, and Update, which
        /// dequeues; every access is under a lock on this queue.
        /// </summary>
        private readonly Queue<ICallback> callbacks = new Queue<ICallback>();

        public abstract void Initialize(Action<bool> callback);

        public abstract void SaveReplay(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback = null);

        // Do not use this function! Use LoadRawHeadersDataTO instead.
        protected abstract void LoadRawHeadersData(Action<List<IReplayHistoryData>> callback);

        // Do not use this function! Use LoadReplayPackages instead.
        protected abstract void LoadReplayData(string actionsFileName, Action<byte[]> callback);
        protected abstract void LoadReplayData(int matchId, Action<byte[]> callback);

        public virtual void LoadReplayPackages(long matchId, Action<NetworkPackage[]> callback)
        {
            // matchId is narrowed to int for the storage lookup. Null data from the backend
            // becomes a null result; otherwise the bytes are unpacked into packages.
            LoadReplayData((int)matchId, (data) =>
                {
                    if (data == null)
                    {
                        UseCallback(callback, null);
                        return;
                    }

                    var replayPackages = UnpackNetworkPackages(data);
                    UseCallback(callback, replayPackages);
                }
            );
        }

        /// <summary>
        /// Unpacks the raw bytes, then replaces each package's parameters in place with the form
        /// returned by NetworkRPC.ExtractParametrs. The returned array is the one held by the
        /// unpacked raw data object.
        /// </summary>
        public static NetworkPackage[] UnpackNetworkPackages(byte[] rawData)
        {
            var networkPackageRawData = new NetworkPackageRawData();

            networkPackageRawData.Unpack(rawData);

            var packages = networkPackageRawData.networkPackges;

            for (int i = 0; i < packages.Length; i++)
            {
                var package = packages[i];
                package.parameters = NetworkRPC.ExtractParametrs(package.parameters);
            }

            return packages;
        }

        public abstract void CheckAndFlushOldReplays(int minSizeRequired, Action<bool> callback = null);

        protected abstract void RefreshFiles(Action callback = null);

        public abstract void RemoveAllFiles(Action callback = null);

        /// <summary>
        /// Wraps the protected header loader: a null list yields a null result, otherwise the raw
        /// headers are turned into a HistoryListTO.
        /// </summary>
        public virtual void LoadRawHeadersDataTO(Action<HistoryListTO> callback)
        {
            LoadRawHeadersData((list) =>
            {
                if (list == null)
                {
                    UseCallback(callback, null);
                    return;
                }

                var historyListTO = DeserializeHistoryList(list);

                UseCallback(callback, historyListTO);
            });
        }

        public virtual void Update()
        {
            // Callbacks run while the lock is held. C# locks are reentrant, so a callback that
            // calls AddCallback on this thread adds to the same queue, and the loop runs it before
            // returning. Worker threads that try to enqueue wait until the drain finishes.
            lock(callbacks)
            {
                while (callbacks.Count > 0)
                {
                    var callback = callbacks.Dequeue();
                    callback.Invoke();
                }
            }
        }

        public static byte[] SerializeHistoryItem(HistoryListTO.HistoryItem historyItem)
        {
            // Writes the current client version into the caller's item before serializing, so the
            // passed object is changed too.
            historyItem.clientVersion = ProductInfo.VERSION.ToString();

            var json = JSON.Serialize(historyItem);
            var rawDataHeader = Encoding.UTF8.GetBytes(json);

            return rawDataHeader;
        }

        [CanBeNull]
        public static HistoryListTO.HistoryItem DeserializeHistoryItem(byte[] rawHeaderData)
        {
            var json = Encoding.UTF8.GetString(rawHeaderData);

            HistoryListTO.HistoryItem historyItem = null;

            // A JSON failure is logged and yields null rather than throwing; callers must handle
            // null.
            try
            {
                historyItem = JSON.Deserialize<HistoryListTO.HistoryItem>(json);
            }
            catch (Exception ex)
            {
                Debug.LogError("Can't deserialize history item from remote storage: " + ex.Message);
            }

            return historyItem;
        }

        public static HistoryListTO DeserializeHistoryList(List<IReplayHistoryData> historyData)
        {
            var historyListTO = new HistoryListTO();
            historyListTO.list = new List<HistoryListTO.HistoryItem>();

            // Walks the input from last to first, so the output is in reverse order. Each matchId
            // is the item's 1-based input position: with three entries the list holds matchIds 3,
            // 2, 1. An entry that fails to deserialize is skipped and leaves a gap in the numbers.
            for (int i = historyData.Count - 1; i >= 0; --i)
            {
                var historyItem = DeserializeHistoryItem(historyData[i].data);

                if (historyItem == null)
                    continue;

                historyItem.matchId = i + 1; // Local data

                historyListTO.list.Add(historyItem);
            }

            return historyListTO;
        }

        protected void ZipData(byte[] data, Action<byte[]> callback)
        {
            // The callback is not called on the worker thread; it is queued and runs during the
            // next Update.
            StartThread(() => ZipData_INTERNAL(data, callback));
        }

        private void ZipData_INTERNAL(byte[] data, Action<byte[]> callback)
        {
            var zippedData = Zipper.ZipBytes(data);

            AddCallback(callback, zippedData);
        }

        protected void UnZipData(byte[] data, Action<byte[]> callback)
        {
            StartThread(() => UnZipData_INTERNAL(data, callback));
        }

        private void UnZipData_INTERNAL(byte[] data, Action<byte[]> callback)
        {
           var unzipped = Zipper.UnzipBytes(data);

           AddCallback(callback, unzipped);
        }



        protected static void StartThread(Action callback)
        {
            // Starts a new thread for each call; there is no pooling or join.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                callback();
            });

            thread.Start();
        }

        /// <summary>
        /// Calls the callback at once on the current thread and ignores null, unlike AddCallback,
        /// which defers to Update.
        /// </summary>
        public static void UseCallback(Action callback)
        {
            if (callback == null) return;

            callback();
        }

        public static void UseCallback<T>(Action<T> callback, T value)
        {
            if (callback == null) return;

            callback(value);
        }

        /// <summary>
        /// The ICallback wrappers capture the callback with its arguments so it can be invoked
        /// later from Update without parameters.
        /// </summary>
        protected void AddCallback(ICallback callback)
        {
            lock (callbacks)
            {
                callbacks.Enqueue(callback);
            }
        }
        protected void AddCallback(Action callback)
        {
            var cb = new Callback(callback);

            AddCallback(cb);
        }
        protected void AddCallback<T>(Action<T> callback, T param)
        {
            var cb = new Callback<T>(callback,param);

            AddCallback(cb);
        }
        protected void AddCallback<T1,T2>(Action<T1,T2> callback, T1 param1, T2 param2)
        {
            var cb = new Callback<T1,T2>(callback, param1,param2);

            AddCallback(cb);
        }
    }
}
