/*
 * Owns the list of registered replay storages. Local and Server storages are registered when the
 * manager initialises. Update is forwarded to every storage so their queued callbacks run. Lookup
 * by type falls back to the Local storage when the requested one is not registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRINOLIO.Managers.Replays;
using UnityEngine;
using System.Linq;
using JetBrains.Annotations;

namespace BRINOLIO.Managers
{

    public class ReplaysManager: BaseManager<ReplaysManager>
    {
        private readonly List<ReplayStorageBase> storages = new List<ReplayStorageBase>();
        public override IEnumerator Initialize(Action callback)
        {
            RegisterStorage(ReplayStorageBase.StorageType.Local);
            RegisterStorage(ReplayStorageBase.StorageType.Server);

            return base.Initialize(callback);
        }

        private void Update()
        {
            // Drives each storage's Update, so callbacks queued by worker threads run here.
            for (int i = 0; i < storages.Count; i++)
            {
                storages[i].Update();
            }
        }

        [CanBeNull]
        public static ReplayStorageBase GetStorage(ReplayStorageBase.StorageType storageType)
        {
            // Returns null only when neither the requested type nor Local is registered. For
            // example, a Steam request gets the Local storage unless Steam was registered.
            return instance.GetStorage_INTERNAL(storageType) ?? instance.GetStorage_INTERNAL(ReplayStorageBase.StorageType.Local);
        }

        public static void RegisterStorage(ReplayStorageBase.StorageType storageType, Action<ReplayStorageBase> callback = null)
        {
            instance.RegisterStorage_INTERNAL(storageType, callback);
        }

        [CanBeNull]
        private ReplayStorageBase GetStorage_INTERNAL(ReplayStorageBase.StorageType storageType)
        {
            return storages.FirstOrDefault(x => x.type == storageType);
        }

        private void RegisterStorage_INTERNAL(ReplayStorageBase.StorageType storageType, Action<ReplayStorageBase> callback = null)
        {
            var storage = GetStorage(storageType);
            // GetStorage can return the Local fallback, so the type check tells whether the
            // requested storage itself already exists; if so it is reused instead of created
            // again.
            if (storage != null && storage.type == storageType)
            {
                ReplayStorageBase.UseCallback(callback, storage);
                return;
            }

            switch (storageType)
            {
                case ReplayStorageBase.StorageType.Local:
                    storage = new LocalReplayStorage();
                    break;
                case ReplayStorageBase.StorageType.Steam:
                    storage = new SteamReplayStorage();
                    break;
                case ReplayStorageBase.StorageType.Server:
                    storage = new ServerReplayStorage();
                    break;
            }

            // Reached only for a value outside the three known types.
            if (storage == null)
            {
                ReplayStorageBase.UseCallback(callback, null);
                return;
            }


            // Added before Initialize completes and removed again if it fails. A Steam storage is
            // removed this way when Steam is not initialised, and the callback receives null.
            storages.Add(storage);

            storage.Initialize((res) =>
            {
                if (res)
                    ReplayStorageBase.UseCallback(callback, storage);
                else
                {
                    storages.Remove(storage);
                    ReplayStorageBase.UseCallback(callback, null);
                }
            });
        }
    };
}
