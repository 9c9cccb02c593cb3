/*
 * Drives a custom multiplayer room panel. SetInfo either attaches to the existing room as
 * spectator or client, or, for a host, destroys the current room, creates a new one and seats the
 * local profile in slot 0. The room's update callback runs UpdateAll, which pushes room state into
 * the players, mode, map, slot and spectator sub-components; once the room reports everyone ready,
 * the panel hides and opens the hero chooser. User actions write into the room's matching
 * parameters and then call CustomGameManager.SetDirty. Chooser and slot callbacks are attached on
 * show and removed on hide or disconnect; the room's destroy callback swaps in an error button
 * that retries as host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Menu;
using MultiplayerCustomTab = BRINOLIO.UI.Menu.MultiplayerCustomTab;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser;
using BRINOLIO.UI.Mobile.Multiplayer.MapsChooser;

namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components
{
    public class CustomRoomComponent : WindowComponent
    {
        /// <summary>
        /// SetInfo shows the loading view, UpdateAll swaps to the content view, and OnRoomDestroyed
        /// hides both and shows the error button instead.
        /// </summary>
        public WindowComponent contentContainer;
        public WindowComponent loadingContainer;
        /// <summary>
        /// Shown only on the host path of UpdateMaps when at least one map fits; non-hosts get it
        /// hidden.
        /// </summary>
        public WindowComponent changeMapButtonContainer;

        [Space]
        public PlayersChooserComponent playersChooser;

        [Space]
        public ModeChooserComponent modeChooser;

        [Space]
        public PlayerSlotsComponent playerSlots;

        [Space]
        public LinkerComponent goBattleButtonLinker;


        /// <summary>
        /// Resolved from goBattleButtonLinker in OnInit, so it is null until OnInit has run.
        /// </summary>
        private ButtonComponent goBattleButton;

        [Space]
        public ButtonComponent changeMapButton;

        [Space]
        public ButtonComponent addSpectatorButton;

        [Space]
        public LinkerComponentProxy errorContainer;

        /// <summary>
        /// Both are kept so the error button's retry can call SetInfo again with the same
        /// callbacks.
        /// </summary>
        private System.Action onConnecting;
        private System.Action onConnected;

        private static System.Action ftl;

        public override void OnInit()
        {
            base.OnInit();

            // Must run before SetCallback below, which needs the resolved button.
            goBattleButtonLinker.Get(out goBattleButton);

            goBattleButton.SetCallback(DoBattle);

            changeMapButton.SetCallback(DoChangeMap);
            addSpectatorButton.SetCallback(DoAddSpectator);
        }

        public void Disconnect()
        {
            // Room update and destroy callbacks are removed first, so they stop reaching this
            // panel before the disconnect completes.
            this.UnregisterEvents();

            BRINOLIO.Managers.Multiplayer.MultiplayerManager.Disconnect(() =>
            {
                Debug.Log("Disconnected");
            });
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Only chooser and slot callbacks are attached here; the room's update and destroy
            // callbacks are attached in SetInfo.
            this.RegisterEvents();
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();

            this.UnregisterEvents();
        }

        /// <summary>
        /// onConnecting runs at once. onConnected runs after the room is attached, and on the host
        /// path it also runs when room creation fails. Both are invoked without null checks.
        /// </summary>
        public void SetInfo(MultiplayerCustomTab.ClientType clientType, System.Action onConnecting, System.Action onConnected)
        {
            this.onConnecting = onConnecting;
            this.onConnected = onConnected;

            onConnecting();

            this.contentContainer.Hide();
            this.loadingContainer.Show();

            this.errorContainer.Get<ButtonComponent>().Hide();

            Debug.Log("SetInfo: " + clientType);

            // The spectator and client branches do the same work. They take the current room,
            // which must exist, and mark it dirty. They also call UpdateAll directly, so the panel
            // draws without waiting for an update.
            if(clientType == MultiplayerCustomTab.ClientType.Spectator)
            {
                var room = CustomGameManager.GetRoom();

                room.SetClientType(clientType);
                room.RegisterUpdate(UpdateAll);
                room.RegisterDestroy(OnRoomDestroyed);
                room.SetDirty();

                onConnected();

                this.UpdateAll();
            } else
            if(clientType == MultiplayerCustomTab.ClientType.Client)
            {
                var room = CustomGameManager.GetRoom();

                room.SetClientType(clientType);
                room.RegisterUpdate(UpdateAll);
                room.RegisterDestroy(OnRoomDestroyed);
                room.SetDirty();

                onConnected();

                this.UpdateAll();
            } else
            if(clientType == MultiplayerCustomTab.ClientType.Host)
            {
                // The host path starts by tearing down any current room. A new room is created
                // only in the teardown callback, with FFA mode and Conquest as the starting win
                // mode.
                CustomGameManager.DestroyCurrentRoom(()=>
                {
                    this.contentContainer.Hide();
                    this.loadingContainer.Show();

                    this.errorContainer.Get<ButtonComponent>().Hide();

                    var matchingParameters = new BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters();
                    matchingParameters.SetMode(BRINOLIO.Database.Map.Mode.FFA);
                    matchingParameters.SetWinMode(BRINOLIO.Gameplay.Modules.Mods.ModType.Conquest);

                    CustomGameManager.CreateRoom(matchingParameters, 
                        ()=>
                        {
                            Debug.Log("New Room Created");

                            matchingParameters.FillForRatingMatch();

                            var room = CustomGameManager.GetRoom();

                            room.SetClientType(clientType);
                            room.RegisterUpdate(UpdateAll);
                            room.RegisterDestroy(OnRoomDestroyed);
                            // Called before slot 0 is filled and before the chooser clicks below.
                            // ModeChooserComponent.OnClick only forwards clicks when room.IsHost()
                            // is true.
                            room.SetMeAsHost();

                            var localProfile = SocialUtils.GetActive().GetLocalProfile(0);

                            // Seats the local profile in slot 0. It uses the profile's current
                            // hero, that hero item's level, and the skin and building-skin indices
                            // stored for that hero.
                            room.GetSlot(0).Fill
                            (
                                new BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo
                                (
                                    localProfile,
                                    localProfile.heroClientId,
                                    localProfile.GetHeroItem().level,
                                    localProfile.GetSkinIndex(localProfile.heroClientId),
                                    localProfile.GetSkinBuildingIndex(localProfile.heroClientId)
                                )
                            );

                            // Simulated clicks on the first entries. For the mode chooser, this
                            // reaches ApplyModeChanged through the registered callback, which
                            // writes the first mode item into the room and marks it dirty.
                            this.playersChooser.OnClick(0);
                            this.modeChooser.OnClick(0);

                            onConnected();
                        },
                        ()=>
                        {
                            // On creation failure the room is destroyed with no callback, and the
                            // error view with its retry button is shown.
                            CustomGameManager.DestroyCurrentRoom(null);
                            this.OnRoomDestroyed();

                            onConnected();
                        }
                    );
                });
            }
        }

        /// <summary>
        /// Registered as the room's update callback. It shows content and re-renders every
        /// sub-component from the current room.
        /// </summary>
        private void UpdateAll()
        {
            this.contentContainer.Show();
            this.loadingContainer.Hide();

            var room = CustomGameManager.GetRoom();
            this.SetInfo(room);

            Debug.Log("Update: " + room.matchingParameters.mapId);
        }

        /// <summary>
        /// The retry always restarts as Host, whatever client type the panel was first opened with.
        /// </summary>
        private void OnRoomDestroyed()
        {
            Debug.Log("OnRoomDestroyed");

            this.contentContainer.Hide();
            this.loadingContainer.Hide();
            this.errorContainer.Get<ButtonComponent>().Show();

            this.errorContainer.Get<ButtonComponent>().SetCallback(()=>
            {
                this.SetInfo(MultiplayerCustomTab.ClientType.Host, this.onConnecting, this.onConnected);
            });
        }

        public void RegisterEvents()
        {
            this.playersChooser.SetCallback(ApplyPlayersChanged);
            this.modeChooser.SetCallback(ApplyModeChanged);

            // The slot list reports taps on empty slots as invites, cancel taps as drops, and drag
            // releases as switches.
            playerSlots.SetCallbacks(DoInviteUser, ApplyDropSlot, ApplySwitchSlots);
        }

        public void UnregisterEvents()
        {
            this.playersChooser.SetCallback(null);
            this.modeChooser.SetCallback(null);

            playerSlots.SetCallbacks(null, null, null);

            // The room can already be gone here, for example after destruction, so room callbacks
            // are removed only when one exists.
            var room = CustomGameManager.GetRoom();
            if(room != null)
            {
                room.UnregisterUpdate(UpdateAll);
                room.UnregisterDestroy(OnRoomDestroyed);
            }
        }

        /// <summary>
        /// Nothing is redrawn locally; the panel changes only when UpdateAll runs again.
        /// </summary>
        public void ApplySwitchSlots(int fromSlotIndex, int toSlotIndex)
        {
            Debug.Log("ApplySwitchSlots: " + fromSlotIndex + " >> " + toSlotIndex);

            var room = CustomGameManager.GetRoom();
            room.SwitchSlots(fromSlotIndex, toSlotIndex);

            CustomGameManager.SetDirty();
        }

        public void ApplyDropSlot(int slotIndex)
        {
            Debug.Log("ApplyDropSlot: " + slotIndex);

            var room = CustomGameManager.GetRoom();

            room.DropSlot(slotIndex);

            CustomGameManager.SetDirty();
        }

        public void ApplyModeChanged(ModeChooserComponent.Item item)
        {
            Debug.Log("ApplyModeChanged: " + item.modType);

            var room = CustomGameManager.GetRoom();
            room.matchingParameters.SetWinMode(item.modType);

            CustomGameManager.SetDirty();
        }

        /// <summary>
        /// The map is reset to the first one that fits the new count and mode. This assumes at
        /// least one match exists, because First() throws on an empty sequence.
        /// </summary>
        public void ApplyPlayersChanged(PlayersChooserComponent.Item item)
        {
            Debug.Log("ApplyPlayersChanged: " + item.playersCount + ", " + item.mode);

            var room = CustomGameManager.GetRoom();
            room.matchingParameters.playersCount = item.playersCount;
            room.matchingParameters.SetMode(item.mode);
            room.matchingParameters.mapId = MapsManager.GetMapsForMatching(
                item.playersCount,
                item.mode
            ).First().id;

            CustomGameManager.SetDirty();
        }

        /// <summary>
        /// Reached from the map chooser popup opened by DoChangeMap.
        /// </summary>
        public void ApplyMapChanged(int mapId)
        {
            Debug.Log("ApplyMapChanged: " + mapId);

            var room = CustomGameManager.GetRoom();
            room.matchingParameters.mapId = mapId;

            CustomGameManager.SetDirty();
        }

        /// <summary>
        /// Sub-components are refreshed first, then the ready check runs. When the room reports all
        /// ready, events are removed before hiding, so later room updates no longer call back into
        /// this panel.
        /// </summary>
        public void SetInfo(CustomGameManager.Room room)
        {
            this.UpdatePlayersChooser(room);
            this.UpdateMode(room);
            this.UpdateMaps(room);
            this.UpdatePlayerSlots(room);
            this.UpdateSpectators(room);

            // Spectators cannot toggle ready, so the battle button is hidden for them.
            this.goBattleButton.ShowHide(room.localClientType != MultiplayerCustomTab.ClientType.Spectator);

            var allReady = CustomGameManager.GetRoom().IsAllReady();
            if(allReady)
            {
                UnregisterEvents();

                this.Hide();

                WindowSystem.Show<HeroChooserScreen>();
            }
        }

        public void UpdatePlayersChooser(CustomGameManager.Room room)
        {
            this.playersChooser.SetInfo(room);
        }

        public void UpdateMode(CustomGameManager.Room room)
        {
            this.modeChooser.SetInfo(room);
        }

        /// <summary>
        /// Nothing changes until the room has a matching result with a positive player count.
        /// </summary>
        public void UpdateMaps(CustomGameManager.Room room)
        {
            if (room.matchingResult != null && room.matchingResult.players > 0)
            {
                if (room.IsHost())
                {
                    Debug.Log("UpdateMaps for players: " + room.matchingResult.players + " :: " + room.matchingResult.mode);

                    var maps = MapsManager.instance.GetMaps(
                        x =>
                        {
                            var players = x.GetPlayers();

                            // A map qualifies when its player count equals the room's exactly and
                            // it supports the mode (or the mode is Default). It must also be
                            // flagged for multiplayer and have more spots than the last occupied
                            // slot index. For example, with slot 3 occupied, a map needs at least
                            // 4 players.
                            var result = 
                            (
                                players.Count == room.matchingResult.players
                                    && (room.matchingResult.mode == BRINOLIO.Database.Map.Mode.Default || x.preferences.HasMode(room.matchingResult.mode))
                                    && x.preferences.multiplayer
                                    && players.Count > CustomGameManager.GetLastOccupiedSlotIndex()
                            );
                            return result;
                        });

                    if (maps.Length > 0)
                    {
                        var mapId = room.matchingResult.mapId;
                        // A map id of 0 means none has been chosen, so the first qualifying map is
                        // shown.
                        if (mapId == 0)
                        {
                            mapId = maps[0].mapId;
                        }

                        var map = MapsManager.instance.LoadMap(mapId, complexity: AIComplexity.Any);
                        this.changeMapButton.SetImage(map.preferences.preview);
                        this.changeMapButton.SetText(map.title);
                        this.changeMapButton.SetEnabled();

                        changeMapButtonContainer.Show();
                    }
                }
                else
                {
                    // Non-hosts see the room's map as a disabled button and the change-map
                    // container hidden; a null map leaves the button as it was.
                    var map = MapsManager.instance.LoadMap(room.matchingResult.mapId, complexity: AIComplexity.Any);
                    if (map != null)
                    {
                        this.changeMapButton.SetImage(map.preferences.preview);
                        this.changeMapButton.SetText(map.title);
                        this.changeMapButton.SetDisabled();

                        changeMapButtonContainer.Hide();
                    }
                }
            }
        }

        public void UpdatePlayerSlots(CustomGameManager.Room room)
        {
            // Slots can be edited only when the local client is the host.
            this.playerSlots.SetInfo(room, room.localClientType == MultiplayerCustomTab.ClientType.Host);
        }

        public void UpdateSpectators(CustomGameManager.Room room)
        {
            this.addSpectatorButton.SetValue(room.GetSpectatorsCount());
        }

        /// <summary>
        /// Only flips this client's ready flag. The switch to the hero chooser happens in SetInfo
        /// once the room reports all ready.
        /// </summary>
        public void DoBattle()
        {
            Debug.Log("DoBattle");

            var room = CustomGameManager.GetRoom();

            room.ToggleReadyState();
        }

        public void DoChangeMap()
        {
            Debug.Log("DoChangeMap");

            var room = CustomGameManager.GetRoom();
            var maps = MapsManager.GetMapsForMatching(room.matchingParameters.playersCount, room.matchingParameters.GetMode());

            // Declared before Show, so the pick callback can capture it and hide the popup. The
            // variable is assigned by the time the user picks.
            WindowBase window = null;

            window = WindowSystem.Show<MapsChooserScreen>(popup =>
            {
                popup.OnParametersPass(maps, mapId =>
                {
                    window.Hide();

                    this.ApplyMapChanged(mapId);
                });
            });      
        }

        public void DoAddSpectator()
        {
            Debug.Log("DoAddSpectator");

            WindowBase window = null;

            window = WindowSystem.Show<Common.Friends.FriendsScreen>(popup =>
            {
                popup.OnParametersPass((profile, customUserId) =>
                {
                    window.Hide();

                    // Already-invited user ids are passed to the friends screen alongside the pick
                    // callback.
                    CustomGameManager.SendSpectatorInvite(profile, customUserId);
                }, CustomGameManager.GetRoom().GetInvitedUserIds());
            });    
        }

        /// <summary>
        /// The slot index is captured so the invite lands in the tapped slot.
        /// </summary>
        public void DoInviteUser(int slotIndex)
        {
            Debug.Log("DoInviteUser: " + slotIndex);

            WindowBase window = null;

            window = WindowSystem.Show<Common.Friends.FriendsScreen>(popup =>
            {
                popup.OnParametersPass((profile, customUserId) =>
                {
                    window.Hide();

                    CustomGameManager.SendInvite(profile, slotIndex, customUserId);
                }, CustomGameManager.GetRoom().GetInvitedUserIds());
            });            
        }
    }
}
