/*
 * Runs the custom multiplayer lobby screen. On show it either creates a fresh room as host or
 * attaches to the existing room as client or spectator, and registers UpdateAll and
 * OnRoomDestroyed as room callbacks. UpdateAll pulls the room's matching parameters and map, then
 * refreshes slots, spectators, player-count tabs and the ready button. CheckReadyStates hands off
 * to the hero screen once every slot is ready. The host's choices in the player-count tabs, map
 * list and mods component are written into matchingParameters and marked dirty, while non-hosts
 * mirror the room through UpdateClientUI. On hide the callbacks are removed and, unless the
 * hand-off already happened, the player disconnects and the room is destroyed.
 */
using System;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.MapChooserPopup.Components;
using BRINOLIO.Menu.MultiplayerCustomTab.Components;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Menu.MultiplayerCustomTabHero;
using BRINOLIO.UI.Menu.TopMenu;
using BRINOLIO.UI.Menu.TopMenu.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Menu.MultiplayerCustomTab
{
    public class MultiplayerCustomTabScreen : MultiplayerCustomTabScreenBase
    {
        public LocalizationKey keyQuitText;
        public LocalizationKey keyQuitYes;
        public LocalizationKey keyQuitNo;
        public LocalizationKey keyReady;
        public LocalizationKey keyDisconnectText;
        private ClientType clientType = ClientType.Host;
        private MapsListComponent mapsList;
        private TabsComponent prefPlayers;
        private SlotsComponent playerSlots;
        private GoButtonComponent readyButton;
        private SpectatorsComponent spectators;
        private ModsComponent modsComponent;
        private WindowLayoutElement content;
        private WindowLayoutElement loader;

        /// <summary>
        /// Starts at -1 so the first UpdateClientUI call after a show always rebuilds the map list,
        /// because a real map player count is never negative.
        /// </summary>
        private int lastPlayersCount = -1;

        /// <summary>
        /// A None type is treated as Host, so the screen is never shown without a role.
        /// </summary>
        public void OnParametersPass(ClientType clientType)
        {
            if (clientType == ClientType.None)
                clientType = ClientType.Host;

            this.clientType = clientType;
        }

        /// <summary>
        /// Opening without parameters resets the role to Host, so a role left over from an earlier
        /// show does not carry over.
        /// </summary>
        public override void OnEmptyPass()
        {
            base.OnEmptyPass();
            clientType = ClientType.Host;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.content = this.GetLayoutContainer(LayoutTag.Tag3);
            this.loader = this.GetLayoutContainer(LayoutTag.Tag4);
            
            this.GetLayoutComponent(out this.mapsList);
            this.GetLayoutComponent(out this.prefPlayers);
            this.GetLayoutComponent(out this.playerSlots);
            this.GetLayoutComponent(out this.readyButton);
            this.GetLayoutComponent(out this.spectators);

            this.readyButton.SetText(this.keyReady);
            // The ready button toggles this player's ready state through CustomGameManager.
            this.readyButton.SetCallback(this.ToggleReady);
            
            this.GetLayoutComponent(out this.modsComponent);
            
            // Selecting a player-count tab reaches OnPlayersChanged, which sets the mode and
            // refilters the maps.
            this.prefPlayers.SetCallback(this.OnPlayersChanged);
        }

        private MultiplayerManager.Matching.Parameters matchingParameters;

        /// <summary>
        /// Set once every slot is ready and the screen is swapped for the hero screen. It stops
        /// CheckReadyStates from firing twice, keeps OnHideBegin from disconnecting, and mutes the
        /// quit prompt.
        /// </summary>
        private bool closedByEvent;
        /// <summary>
        /// Counts UpdateAll calls since the last show; only the first call does the one-time setup
        /// and passes immediate display to the slots.
        /// </summary>
        private int updateCounter;

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            // Per-show state is cleared here because the same screen instance can be shown again.
            lastPlayersCount = -1;
            updateCounter = 0;
            modsInfoSet = false;
            closedByEvent = false;

            var module = this.GetModule<ConsoleKeys>();
            if (module != null)
            {
                // Adds horizontal console navigation, anchored on the first player-count tab.
                module.AddSelector(this.prefPlayers.tabs[0].main.linker as IWindowNavigation, ConsoleKeys.Axis.Horizontal);
            }

            // The content stays hidden behind the loader until the first map callback in UpdateAll
            // shows it.
            this.content.HideExcludeChilds(null, false);
            this.loader.Show();

            // The host creates its room from this object. Every UpdateAll replaces it with the
            // room's own parameters.
            this.matchingParameters = new MultiplayerManager.Matching.Parameters();
            
            this.spectators.SetInfo(0, this.OnAddSpectator);

            var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.RegisterOnAnyTabCheck(this.OnQuitCheck);
            
            // The spectator and client branches are the same except that spectators do not get the
            // spectators panel.
            if (this.clientType == ClientType.Spectator)
            {
                var room = CustomGameManager.GetRoom();
                room.SetClientType(this.clientType);
                
                room.RegisterUpdate(this.UpdateAll);
                room.RegisterDestroy(this.OnRoomDestroyed);
                // Marks the room dirty before the direct UpdateAll call below fills the screen
                // from the existing room.
                room.SetDirty();

                this.mapsList.SetDisabled();
                this.playerSlots.SetDisabled();
                this.prefPlayers.Hide();
                
                this.UpdateAll();
                this.playerSlots.UpdateReadyStates();
                this.spectators.Hide();
            }
            else if (this.clientType == ClientType.Client)
            {
                var room = CustomGameManager.GetRoom();
                room.SetClientType(this.clientType);
                
                room.RegisterUpdate(this.UpdateAll);
                room.RegisterDestroy(this.OnRoomDestroyed);
                room.SetDirty();

                this.mapsList.SetDisabled();
                this.playerSlots.SetDisabled();
                this.prefPlayers.Hide();
                
                this.UpdateAll();
                this.playerSlots.UpdateReadyStates();
                this.spectators.Show();
            }
            else if (this.clientType == ClientType.Host)
            {
                this.mapsList.SetEnabled();
                this.playerSlots.SetEnabled();
                this.prefPlayers.Show();
                
                // The host first tears down any current room and then creates a new one from
                // matchingParameters, so the old and new rooms never coexist.
                CustomGameManager.DestroyCurrentRoom(() =>
                {
                    Debug.Log("CustomGameManager.CreateRoom");
                    CustomGameManager.CreateRoom(this.matchingParameters, () =>
                    {
                        Debug.Log("onRoomCreated");
                        // If the screen started hiding while the room was being created, the new
                        // room is torn down instead of wired to a closing screen.
                        if (this.GetState() == WindowObjectState.Hiding || this.GetState() == WindowObjectState.Hidden)
                        {
                            this.DestroyAndDisconnect();
                            return;
                        }

                        var room = CustomGameManager.GetRoom();
                        room.SetClientType(this.clientType);
                        
                        room.RegisterUpdate(this.UpdateAll);
                        room.RegisterDestroy(this.OnRoomDestroyed);
                        room.SetMeAsHost();

                        var localProfile = SocialUtils.GetActive().GetLocalProfile();
                        // Slot 0 is filled with the local profile's hero, its level, and its skin
                        // and building skin indices.
                        room.GetSlot(0).Fill(new MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo(localProfile,
                            localProfile.heroClientId, localProfile.GetHeroItem().level, localProfile.GetSkinIndex(localProfile.heroClientId), 
                            localProfile.GetSkinBuildingIndex(localProfile.heroClientId)));

                        // With a count of 2, every tab index satisfies i >= 0, so every unselected
                        // tab stays enabled, and the list starts on two-player maps.
                        this.SetMinPlayers(2);
                        this.SetMaps(2);
                        this.playerSlots.UpdateReadyStates();
                        this.spectators.Show();
                    });
                });
            }
        }

        public override void OnShowEnd()
        {
            base.OnShowEnd();
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();
            var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            // Unregisters the quit check that OnShowBegin added, so the top menu stops consulting
            // this screen.
            topMenu.UnregisterOnAnyTabCheck(this.OnQuitCheck);

            var room = CustomGameManager.GetRoom();
            if (room != null)
            {
                room.UnregisterUpdate(this.UpdateAll);
                room.UnregisterDestroy(this.OnRoomDestroyed);
            }
            
            // After the hand-off to the hero screen the room must survive, so it is only torn down
            // when the user left by other means.
            if (!this.closedByEvent)
            {
                this.DestroyAndDisconnect();
            }
        }

        private void DestroyAndDisconnect()
        {
            // The room is destroyed only in the disconnect completion callback, so it is removed
            // after the session ends.
            MultiplayerManager.Disconnect(() =>
            {
                CustomGameManager.DestroyCurrentRoom();
            });
        }

        /// <summary>
        /// Rebuilds the console key bindings: Start toggles ready, Y is captioned with the ready
        /// text while A and B are hidden, and the ready button is shown but disabled.
        /// </summary>
        public void ResetConsoleKeys()
        {
            var keys = this.GetModule<ConsoleKeys>();
            if (keys != null)
            {
                keys.Clear(false);
                keys.AddDefaults();
                keys.AddBackButton();
                keys.AddAction();
                keys.AddSelector(ConsoleKeys.Axis.Horizontal);
                keys.Hide(Manager.InputKey.B);
                keys.Hide(Manager.InputKey.A);
                keys.SetStartDefault((_) =>
                {
                    this.ToggleReady();
                });
                keys.SetCaption(Manager.InputKey.Y, this.keyReady);
            }

            this.readyButton.Show();
            this.readyButton.SetDisabled();
        }

        private void OnRoomDestroyed()
        {
            // Shows an alert with keyDisconnectText. Dismissing it reselects the multiplayer
            // custom tab in the top menu.
            this.FlowFunctionInfoFunction((routes) =>
                {
                    var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
                    topMenu.OnTabSelect(topMenu.multiplayerCustomTabIndex, topMenu.multiplayerCustomTabSubIndex);
                }, 
                true, MessageType.Alert, this.keyDisconnectText);
        }

        private void ToggleReady()
        {
            CustomGameManager.ToggleReadyState();
        }

        /// <summary>
        /// Both the map list and the mods component report win-mode changes here. Only the host
        /// pushes the change to the room.
        /// </summary>
        private void OnMapModChanged(ModType modType)
        {
            this.matchingParameters.SetWinMode(modType);
            if (this.clientType == ClientType.Host) CustomGameManager.SetDirty();
        }

        private void SetMaps(int playersCount)
        {
            // A map passes if it is multiplayer and has exactly playersCount players. It must also
            // support the chosen mode, unless that mode is None, and have more player spots than
            // the last occupied slot index. For example, with slot 2 occupied, a two-player map
            // fails because 2 > 2 is false.
            this.mapsList.SetFilter(mapData =>
            {
                var mapPlayers = mapData.GetPlayers();
                var filterMode = this.matchingParameters.GetMode();
                var result = mapData.preferences.multiplayer && 
                             (mapPlayers.Count == playersCount && (filterMode == Database.Map.Mode.None || mapData.preferences.HasMode(filterMode))) &&
                             (mapPlayers.Count > CustomGameManager.GetLastOccupiedSlotIndex());
                return result;
            });

            // The first callback resets the list to its first item. The second runs on each map
            // selection: the host refreshes the mods panel, and every role stores the map id,
            // which is marked dirty only for the host.
            this.mapsList.SetItems(() =>
            {
                this.mapsList.Reset();
                this.mapsList.MoveTo(0);
            }, (newMapInfo) =>
            {
                if (this.clientType == ClientType.Host && this.modsComponent != null)
                {
                    this.modsComponent.SetInfo(this.clientType == ClientType.Host, newMapInfo, this.OnMapModChanged);
                }

                this.matchingParameters.mapId = newMapInfo.mapId;
                if (this.clientType == ClientType.Host) CustomGameManager.SetDirty();
            }, this.OnMapModChanged);
        }

        private ModType lastModType;
        private bool modsInfoSet;
        /// <summary>
        /// Non-host mirror of the room. The map list is rebuilt only when the map's player count
        /// changes, the mods panel is reset on the first call or when the win mode changes, and the
        /// shown map is set on every call.
        /// </summary>
        private void UpdateClientUI(int playersCount, Database.MapBaseInfo mapInfo, Database.Map.Mode mode, ModType modType)
        {
            if (lastPlayersCount != playersCount)
            {
                lastPlayersCount = playersCount;
                SetMaps(playersCount);
            }
            
            if (modsComponent != null && (!modsInfoSet || lastModType != modType))
            {
                modsInfoSet = true;
                lastModType = modType;
                modsComponent.SetInfo(false, mapInfo, OnMapModChanged);
                modsComponent.SelectModType(modType);
            }

            mapsList.SetMap(mapInfo, modType);
        }
        
        private void OnPlayersChanged(int index, int subIndex = -1)
        {
            // The mode is reset to FFA first, so leaving the coop tab clears COOP.
            this.matchingParameters.SetMode(Database.Map.Mode.FFA);
            
            var players = 0;
            // Tabs 0 to 2 give 2, 3 and 4 players in FFA, and tab 3 gives 4 players in COOP. Any
            // other index leaves the count at 0.
            switch (index)
            {
                case 0:
                    players = 2;
                    break;
                case 1:
                    players = 3;
                    break;
                case 2:
                    players = 4;
                    break;
                case 3:
                    players = 4;
                    this.matchingParameters.SetMode(Database.Map.Mode.COOP);
                    break;
            }

            this.SetMaps(players);
            CustomGameManager.SetDirty();
        }

        /// <summary>
        /// Room update callback, also called directly after a client or spectator attaches. It
        /// rebuilds the whole lobby view from the room's current state.
        /// </summary>
        public void UpdateAll()
        {
            this.updateCounter++;
            var immediately = false;
            if (this.updateCounter == 1)
            {
                immediately = true;
            }

            // The room's parameters become the local ones, so later host edits change the room's
            // own object.
            this.matchingParameters = CustomGameManager.GetRoom().matchingParameters;

            if (immediately)
            {
                this.readyButton.SetEnergyState(false);
                this.readyButton.Show();
                this.playerSlots.Show();
            }

            CustomGameManager.GetMap((mapInfo) =>
            {
                // The count comes from the highest occupied slot, not from the number of filled
                // slots. For example, with slots 0 and 2 filled it is 3.
                var playersCount = CustomGameManager.GetLastOccupiedSlotIndex() + 1;
                // Empty slots trigger invites or bot adds through OnInvited. Drag handlers drop or
                // swap occupants through CustomGameManager.
                this.playerSlots.Init(CustomGameManager.DropSlot, this.OnInvited, CustomGameManager.DropSlot, CustomGameManager.SwitchSlots);
                
                var mode = this.matchingParameters.GetMode();
                var info = MapsManager.GetPlayersConnectedGroup(mapInfo, mode);
                this.playerSlots.SetInfo(info, immediately);
                this.playerSlots.SetDraggableState(true);
                this.playerSlots.UpdateReadyStates();
                this.spectators.SetInfo(CustomGameManager.GetRoom().GetSpectatorsCount(), this.OnAddSpectator);
                this.SetMinPlayers(playersCount);

                // The Y key and the go button are enabled only when every slot is filled.
                var isSlotsFull = this.playerSlots.IsFull();

                var module = this.GetModule<ConsoleKeys>();
                if (module != null)
                {
                    if (isSlotsFull)
                    {
                        module.Show(Manager.InputKey.Y);
                    }
                    else
                    {
                        module.Hide(Manager.InputKey.Y);
                    }
                }
                
                this.readyButton.SetGoAnyway(true);
                this.readyButton.SetNoEnergyCheck(true);
                this.readyButton.SetEnergyState(false);
                this.readyButton.SetGoButtonState(isSlotsFull);
                this.CheckReadyStates();
            
                this.content.ShowExcludeChilds(null, true);
                this.loader.Hide();

                if (immediately)
                {
                    // The first update selects the two-player tab.
                    this.prefPlayers.Select(0);
                }
                
                if (this.clientType != ClientType.Host)
                {
                    // Non-hosts mirror the room's map, mode and win mode into their read-only
                    // controls.
                    this.UpdateClientUI(mapInfo.GetPlayers().Count, mapInfo, matchingParameters.GetMode(), matchingParameters.GetWinMode());
                }

            }, null);

        }

        private void CheckReadyStates()
        {
            
            // Fires once, when every slot reports ready. The hero screen replaces this tab in the
            // top menu, and closedByEvent keeps the room alive during the resulting hide.
            if (!this.closedByEvent && this.playerSlots.IsAllReady())
            {
                this.closedByEvent = true;
                
                var screen = this.FlowHideMultiplayerCustomTabHero();
                var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
                topMenu.ReplaceLastTab(screen);
            }
        }

        private void OnAddSpectator(IProfile friendInfo, string customUserId = null)
        {
            // An invite is sent only for a positive server user id or a non-empty custom id. Other
            // selections are ignored.
            if (friendInfo.serverUserId > 0 || !string.IsNullOrEmpty(customUserId))
            {
                CustomGameManager.SendSpectatorInvite(friendInfo, customUserId);
            }
        }

        private void OnInvited(IProfile friendInfo, int slotIndex, string customUserId = null)
        {
            // A negative server id with no custom id is treated as a bot and cast to IBotProfile.
            // Every other case, including id 0, sends a real invite for that slot.
            if (friendInfo.serverUserId < 0 && string.IsNullOrEmpty(customUserId))
            {
                CustomGameManager.InviteBot(friendInfo as IBotProfile, slotIndex);
            }
            else
            {
                CustomGameManager.SendInvite(friendInfo, slotIndex, customUserId);
            }
        }

        /// <summary>
        /// Top-menu guard that runs before any tab switch. After the hand-off, closedByEvent is set
        /// and the callback is not invoked here.
        /// </summary>
        private void OnQuitCheck(Action callback)
        {
            Debug.Log("OnQuitCheck0");
            if (!this.closedByEvent)
            {
                // Leaving a room that has players asks for confirmation and then destroys the
                // room. Leaving with no room or an empty room proceeds at once.
                if (CustomGameManager.IsInRoom() && !CustomGameManager.GetRoom().IsEmpty())
                {
                    this.FlowFunctionAreYouSureFunction((routes) =>
                    {
                        callback.Invoke();
                        
                        CustomGameManager.DestroyCurrentRoom();

                    }, keyQuitText, keyQuitYes, keyQuitNo);
                }
                else
                {
                    callback.Invoke();
                }
            }
        }

        private void SetMinPlayers(int playersCount)
        {
            // Tab i stands for at least i + 2 players, so for the host a tab stays enabled only if
            // it is unselected and i >= playersCount - 2. For example, with 3 players, tab 0 is
            // disabled and dimmed to 0.3 alpha, tabs 1 to 3 stay enabled, and the selected tab
            // keeps full alpha.
            for (var i = 0; i < this.prefPlayers.tabs.Length; i++)
            {
                if (this.clientType == ClientType.Host)
                {
                    var isSelected = this.prefPlayers.IsSelected(i, -1);
                    var isEnabled = !isSelected && i >= playersCount - 2;
                    this.prefPlayers.SetIndexState(i, -1, isEnabled, false);
                    this.prefPlayers.tabs[i].main.button.SetTextAlpha(isEnabled == false && isSelected == false ? 0.3f : 1f);
                }
                else
                {
                    // Non-hosts cannot change the player count, so every tab is disabled and
                    // dimmed.
                    this.prefPlayers.SetIndexState(i, -1, false, false);
                    this.prefPlayers.tabs[i].main.button.SetTextAlpha(0.3f);
                }
            }
        }
    }
}
