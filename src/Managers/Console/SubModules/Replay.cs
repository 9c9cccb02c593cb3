/*
 * Console commands, aliased as r, for browsing server-side battle history and managing stored
 * replay files. List and Show print a waiting line, send a request through NetworkManager and
 * return at once. The results or errors arrive later in the response callback, and errors go to
 * ConsoleManager's not-found output. Show hands the fetched battle data to a WaitingScreen.
 * ClearLocalReplays and TestSave work on storages that ReplaysManager returns for a storage type,
 * and they report through storage callbacks.
 */
using System;
using System.Linq;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.Managers.Replays;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.Database;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Menu;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI.Windows;
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("r")]
    public class Replay : SubModuleBattle
    {
        [Executable]
        [Help("Show list of my replays")]
        public string List()
        {
            this.screen.AddLine("Waiting...");
            // History is requested for the local profile of the active social platform, identified
            // by its server user id.
            NetworkManager.GetBattlesHistory(SocialUtils.GetActive().GetLocalProfile().serverUserId, (response) =>
            {
                if (response.WithError() == true)
                {
                    ConsoleManager.instance.AddCommandNotFound("No replays found");
                    ConsoleManager.instance.AddCommandNotFound(response.error.text);
                }
                else
                {
                    foreach (var item in response.data.list)
                    {
                        this.screen.AddLine("-----------------------------------------");
                        this.screen.AddLine($"Replay #{item.matchId}");
                        // Player names are joined with commas, so two players named A and B print
                        // as Players: A, B.
                        var players = string.Join(", ", item.players.Select(x => x.userInfo.name).ToArray());
                        this.screen.AddLine($"Players: {players}");
                        this.screen.AddLine($"Map: {item.mapId}");
                        this.screen.AddLine($"Mode: {item.mode}");
                        this.screen.AddLine($"WinMode: {item.winMode}");
                    }
                }
            });
            return string.Empty;
        }

        [Executable]
        [Help("Show replay with specified id")]
        public string Show(long id)
        {
            this.screen.AddLine("Waiting...");
            NetworkManager.GetBattleHistory(id, (response) =>
            {
                if (response.WithError() == true)
                {
                    ConsoleManager.instance.AddCommandNotFound("No replay found");
                    ConsoleManager.instance.AddCommandNotFound(response.error.text);
                }
                else
                {
                    // The battle data is passed in the onShown callback, so the screen receives it
                    // only after it has been shown.
                    WindowSystem.Show<WaitingScreen>(null, onShown: (w) =>
                    {
                        w.OnParametersPass(response.data);
                    });
                }
            });
            return string.Empty;
        }

        [Executable]
        [Help("Clear replays from steam and local storage")]
        public string ClearLocalReplays()
        {
            // Both storage types are cleared independently, and a type for which ReplaysManager
            // returns no storage is skipped.
            var storageTypes = new ReplayStorageBase.StorageType[] {
                ReplayStorageBase.StorageType.Local,
                ReplayStorageBase.StorageType.Steam,
            };
             foreach (var storageType in storageTypes)
            {
                var storage = ReplaysManager.GetStorage(storageType);
                if (storage == null)
                {
                    continue;
                }
                storage.RemoveAllFiles(() =>
                {
                    // Each callback prints its own storage type because the foreach variable is a
                    // fresh variable on every iteration.
                    this.screen.AddLine($"Storage {storageType} is clear");
                }); 
            }

            return string.Empty;
        }

        [Executable]
        [Help("test save to local storage")]
        public string TestSave()
        {
            var storage = ReplaysManager.GetStorage(ReplayStorageBase.StorageType.Local);
            // The header and action bytes are the UTF-8 encoding of fixed strings. The replay is
            // saved with the current UTC time, and the callback prints the result it reports.
            byte[] header = System.Text.Encoding.UTF8.GetBytes("HeaderString");
            byte[] actions = System.Text.Encoding.UTF8.GetBytes("ActionsString");
            storage.SaveReplay(System.DateTime.UtcNow, header, actions, (done) =>
            {
                this.screen.AddLine($"Test save result: {done}");
            });

            return string.Empty;
        }
    }
}
