/*
 * A storage backed by the game server. The history list and replay RPCs are fetched through
 * NetworkManager, and each history item is tagged as coming from the server. Initialize, save,
 * flush, refresh and remove complete at once with success. The raw loaders return null, so data
 * comes only from LoadReplayPackages and LoadRawHeadersDataTO, which override the base paths.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BRINOLIO.Managers.Replays
{
    public class ServerReplayStorage : ReplayStorageBase
    {
        public override StorageType type => StorageType.Server;

        /// <summary>
        /// Needs no setup, so registration with ReplaysManager always succeeds.
        /// </summary>
        public override void Initialize(Action<bool> callback)
        {
            UseCallback(callback, true);
        }

        public override void SaveReplay(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback = null)
        {
            // Reports success at once without writing anything to this storage.
            UseCallback(callback, true);
        }

        protected override void LoadRawHeadersData(Action<List<IReplayHistoryData>> callback)
        {
            // Raw headers are never provided here; history comes from the server through the
            // overridden LoadRawHeadersDataTO.
            UseCallback<List<IReplayHistoryData>>(callback,null);
        }

        protected override void LoadReplayData(string actionsFileName, Action<byte[]> callback)
        {
            UseCallback<byte[]>(callback,null);
        }

        protected override void LoadReplayData(int matchId, Action<byte[]> callback)
        {
            UseCallback<byte[]>(callback, null);
        }

        /// <summary>
        /// Replaces the base raw-bytes path: each RPC from the server response is deserialized in
        /// order into the package array. A response with an error yields null.
        /// </summary>
        public override void LoadReplayPackages(long matchId, Action<NetworkPackage[]> callback)
        {
            NetworkManager.GetReplayRPCs(matchId, history =>
            {
                if (!history.WithError())
                {
                    var rpcs = history.GetData().listEx;
                    var packages = new NetworkPackage[rpcs.Count];

                    for (var i = 0; i < rpcs.Count; i++)
                    {
                        packages[i] = NetworkRPC.Deserialize(rpcs[i]);
                    }

                    UseCallback(callback, packages);
                    
                }
                else
                {
                    UseCallback(callback, null);
                }
            });
        }

        public override void CheckAndFlushOldReplays(int minSizeRequired, Action<bool> callback = null)
        {
            UseCallback(callback, true);
        }

        protected override void RefreshFiles(Action callback = null)
        {
            UseCallback(callback);
        }

        public override void RemoveAllFiles(Action callback = null)
        {
            UseCallback(callback);
        }

        public override void LoadRawHeadersDataTO(Action<HistoryListTO> callback)
        {
            // Uses the local profile at index 0 of the active social platform to choose whose
            // battle history to request.
            IPlatform socialManager = SocialUtils.GetActive();
            IProfile profile = socialManager.GetLocalProfile(0);
            NetworkManager.GetBattlesHistory(profile.serverUserId, response =>
            {
                if (!response.WithError())
                {
                    for (int i = 0; i < response.data.list.Count; i++)
                    {
                        // Tags every item with this storage's type in place, so callers can later
                        // route the item back here through ReplaysManager.GetStorage.
                        response.data.list[i].storageType = type;
                    }
                    UseCallback(callback, response.data);
                }
                else
                {
                    UseCallback(callback, null);
                }
            });
        }
    }
}
