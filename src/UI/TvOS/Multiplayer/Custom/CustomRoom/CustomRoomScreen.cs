/*
 * Runs a custom multiplayer room screen on a console UI, either as host or as client. Parameters
 * are passed before showing: the one-argument overload sets the client type, and the two-argument
 * overload sets host with a player count and mode. On show, the host destroys any current room,
 * creates a new one and puts the local profile in slot 0, while a client attaches to the existing
 * room; both register UpdateAll for room updates. Each update rebuilds the slots from the room's
 * map, and the host adds bots one per update. Once every slot is ready, a hero chooser opens, and
 * its result decides between hiding, disconnecting or waiting for the match.
 */
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.MapChooserPopup.Components;
using BRINOLIO.Menu.MultiplayerCustomTab.Components;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Database.Managers;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.TvOS.HeroChooserFunction;
using System.Linq;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;

namespace BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom
{
    public class CustomRoomScreen : CustomRoomScreenBase, IConsoleSelector
    {
        MapsListComponent mapsList;
        private GoButtonComponent readyButton;

        private SlotsComponent playerSlots;

        /// <summary>
        /// Set when all slots are ready and the hero chooser opens. While true, CheckReadyStates
        /// will not open it again and OnHideBegin leaves the room and connection alone. OnShowBegin
        /// resets it to false.
        /// </summary>
        private bool closedByEvent;

        private ClientType clientType;
        private Matching.Parameters matchingParameters;
        /// <summary>
        /// Only the host overload sets this. The host passes it to SetMaps once the room exists.
        /// </summary>
        private int playersCount;
        private Mode mode;

        public CustomRoomScreen()
        {
        }

        public void OnParametersPass(ClientType clientType)
        {
            this.clientType = clientType;
        }

        public void OnParametersPass(int playersCount, Mode mode)
        {
            // The host overload always forces Host, whatever client type was passed earlier.
            this.clientType = ClientType.Host;
            this.playersCount = playersCount;
            this.mode = mode;
        }

        public override void OnInit()
        {
            base.OnInit();

            GetLayoutComponent(out this.mapsList);
            GetLayoutComponent(out this.playerSlots);
            GetLayoutComponent(out this.readyButton);

            this.readyButton.SetCallback(ToggleReady);
            this.events.backButtonBehaviour.SetCallback(this.OnBackButton);
        }

        public IWindowNavigation GetNavigationDefault()
        {
            return mapsList;
        }

        private void OnBackButton()
        {
            // The screen is hidden only after the disconnect callback runs. At that point
            // closedByEvent is still false, so OnHideBegin also runs DestroyAndDisconnect.
            MultiplayerManager.Disconnect(() =>
            {
                FlowHideCustomPlayersChooser();
            });
        }

        /// <summary>
        /// The -1 sentinel cannot equal any map's player count, because that is a list Count, which
        /// is never negative. So the first client update always rebuilds the map list.
        /// </summary>
        private int lastPlayersCount = -1;
        /// <summary>
        /// Counts UpdateAll calls since the last show. A value of 1 marks the first update.
        /// </summary>
        private int updateCounter = 0;
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.lastPlayersCount = -1;

            this.updateCounter = 0;
            this.closedByEvent = false;
            // Starts from rating-match defaults and sets the chosen mode. The host hands these
            // parameters to CreateRoom, and UpdateAll later replaces them with the room's own.
            matchingParameters = new Matching.Parameters().FillForRatingMatch();
            matchingParameters.SetMode(mode);

            matchingParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;

            if (clientType == ClientType.Client)
            {
                var room = CustomGameManager.GetRoom();
                room.RegisterUpdate(this.UpdateAll);
                room.RegisterDestroy(OnRoomDestroyed);

                // A client cannot change the map or the slots; it only mirrors the host's choices
                // through UpdateClientUI.
                mapsList.SetDisabled();
                playerSlots.SetDisabled();

                UpdateAll();
            }
            else if (clientType == ClientType.Host)
            {
                mapsList.SetEnabled();
                playerSlots.SetEnabled();

                // Any room left over is destroyed first, so the new room is the only current one.
                CustomGameManager.DestroyCurrentRoom(() =>
                {
                    CustomGameManager.CreateRoom(matchingParameters, () =>
                    {
                        // Room creation finishes asynchronously. If the screen already began
                        // hiding, OnHideBegin found no room to unregister from, so the new room is
                        // torn down here instead.
                        if (this.GetState() == WindowObjectState.Hiding || this.GetState() == WindowObjectState.Hidden)
                        {
                            DestroyAndDisconnect();
                            return;
                        }

                        var room = CustomGameManager.GetRoom();
                        room.RegisterUpdate(this.UpdateAll);
                        room.RegisterDestroy(OnRoomDestroyed);

                        var profile = SocialUtils.GetActive().GetLocalProfile();
                        // Slot 0 is the host's own entry, built from the local profile's hero,
                        // hero level and skin indices.
                        room.GetSlot(0).Fill(new Matching.Result.PlayerConnectionInfo.UserInfo(profile, profile.heroClientId, profile.GetHeroItem().level, profile.GetSkinIndex(profile.heroClientId), profile.GetSkinBuildingIndex(profile.heroClientId)));

                        SetMaps(this.playersCount);

                    }, null);
                });
            }

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                consoleKeys.Clear(true);
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() =>
                {
                    // The vertical selector is added only when console input is present, and it
                    // navigates the maps list.
                    consoleKeys.AddSelector(GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
                });
                consoleKeys.RegisterNoInput(() => { });
                consoleKeys.ChangeInput();
            }
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();

            var room = CustomGameManager.GetRoom();
            if (room != null)
            {
                // Unregistering stops room updates and destroy notices from reaching a hidden
                // screen.
                room.UnregisterUpdate(this.UpdateAll);
                room.UnregisterDestroy(this.OnRoomDestroyed);
            }

            if (this.closedByEvent == false)
                DestroyAndDisconnect();
        }

        private void DestroyAndDisconnect()
        {
            MultiplayerManager.Disconnect(delegate
            {
                CustomGameManager.DestroyCurrentRoom();
            });
        }

        private void OnRoomDestroyed()
        {
        }

        private void ToggleReady()
        {
            CustomGameManager.ToggleReadyState();
        }

        void OnMapModChanged(ModType modType)
        {
            // Stores the win mode. On the host, the room is also marked dirty so the change is
            // applied to the room.
            matchingParameters.SetWinMode(modType);

            if (clientType == ClientType.Host)
                CustomGameManager.SetDirty();
        }

        void SetMaps(int playersCount)
        {
            // A map passes if it is multiplayer, its player count equals playersCount, and it
            // supports the mode (or the mode is None). Its player count must also exceed the last
            // occupied slot index. For example, with playersCount 4 and slot index 2 occupied, a
            // 4-player map passes; if slot index 4 were occupied, it would not.
            mapsList.SetFilter((mapData) =>
            {
                var mapPlayers = mapData.GetPlayers();
                var mode = matchingParameters.GetMode();
                bool filteredByModes = mode == Mode.None || mapData.preferences.HasMode(mode);
                return mapData.preferences.multiplayer && mapPlayers.Count == playersCount && filteredByModes && mapPlayers.Count > CustomGameManager.GetLastOccupiedSlotIndex();
            });

            // The first callback resets the list and moves to its first entry. The second records
            // the selected map id, marking the room dirty on the host. The third handles win-mode
            // changes.
            mapsList.SetItems(() =>
            {
                mapsList.Reset();
                mapsList.MoveTo(0);
            }, (newMapInfo) =>
            {
                matchingParameters.mapId = newMapInfo.mapId;

                if (clientType == ClientType.Host)
                    CustomGameManager.SetDirty();
            }, OnMapModChanged);
        }

        void UpdateClientUI(int playersCount, MapBaseInfo mapInfo, Mode mode, ModType modType)
        {

            // The filtered list is rebuilt only when the room's player count changes. The shown
            // map and win mode are synced on every update.
            if (this.lastPlayersCount != playersCount)
            {
                lastPlayersCount = playersCount;
                SetMaps(playersCount);
            }

            mapsList.SetMap(mapInfo, modType);
        }

        public void UpdateAll()
        {
            this.updateCounter++;

            bool immediately = false;

            // Only the first update after showing passes immediately=true, so the ready button and
            // slots are shown once and the host's win mode starts as Conquest; later updates
            // animate normally.
            if (this.updateCounter == 1)
                immediately = true;

            // From here on, matchingParameters holds whatever the room returns, so the local copy
            // set in OnShowBegin is no longer used.
            this.matchingParameters = CustomGameManager.GetRoom().matchingParameters;

            if (immediately)
            {
                readyButton.Show();
                playerSlots.Show();
                if (clientType == ClientType.Host)
                    OnMapModChanged(ModType.Conquest);
            }

            CustomGameManager.GetMap((mapInfo) =>
            {
                if (this.clientType == ClientType.Client)
                    this.UpdateClientUI(mapInfo.GetPlayers().Count, mapInfo, matchingParameters.GetMode(), matchingParameters.GetWinMode());

                // The handlers are, in order: drop slot, invite, drop slot again, and switch
                // slots.
                playerSlots.Init(CustomGameManager.DropSlot, OnInvited, CustomGameManager.DropSlot, CustomGameManager.SwitchSlots);

                var gameMode = matchingParameters.GetMode();
                ConnectedGroup playersConnectedGroup = MapsManager.GetPlayersConnectedGroup(mapInfo, gameMode);
                playerSlots.SetInfo(playersConnectedGroup, immediately);

                playerSlots.SetDraggableState(true);
                playerSlots.UpdateReadyStates();

                var isPlayerSlotsFull = playerSlots.IsFull();

                // The ready button's state follows whether every slot is filled.
                this.readyButton.SetGoAnyway(true);
                this.readyButton.SetGoButtonState(isPlayerSlotsFull);

                // This can open the hero chooser on this same update if all slots are filled and
                // ready.
                this.CheckReadyStates();

                // On the host, each update fills at most one empty slot with a generated bot; the invite
                // triggers a further room update, which fills the next slot, until the slots are
                // full.
                if (clientType == ClientType.Host && playerSlots.IsFull() == false)
                {
                    int emptyIndex = playerSlots.GetFirstFreeIndex();

                    // A random bot profile is picked. First throws if the database has no
                    // BotFriendInfo entries.
                    var dummyBotProfile = DatabaseManager.GetFiltered<BotFriendInfo>().Shuffle().First();

                    var botInfo = UsersManager.GetGeneratedBotInfo(dummyBotProfile, 2);

                    OnInvited(botInfo, emptyIndex);
                }

            }, null);
        }

        private void CheckReadyStates()
        {
            // Runs only once per show, because closedByEvent is set before the chooser opens.
            if (!this.closedByEvent && this.playerSlots.IsAllReady())
            {
                this.closedByEvent = true;

                HeroChooserFunction.HeroChooser.HeroChooserScreen heroScreen = null;
                heroScreen = FlowHideFunctionHeroChooserFunction((routes) =>
                {
                    // Leaving the chooser hides this screen; closedByEvent is already true, so the
                    // room stays as it is. A back press or a disconnect instead disconnects and
                    // returns to the multiplayer type chooser. Any other result moves to waiting
                    // with the room's parameters and matching result.
                    if (heroScreen.result.goOut)
                    {
                        this.Hide();
                    }
                    else if (heroScreen.result.onBackButton || heroScreen.result.disconnected)
                    {
                        MultiplayerManager.Disconnect(() => { FlowHideMultiplayerTypeChooser(); });
                        heroScreen.Hide();
                    }
                    else
                    {
                        var matchData = CustomGameManager.GetRoom();
                        routes.FlowWaiting(matchData.matchingParameters, matchData.matchingResult);
                    }
                },
                HeroChooserFunction.HeroChooser.HeroChooserScreen.Type.Custom);
            }
        }

        private void OnInvited(IProfile friendInfo, int slotIndex, string customUserId = null)
        {
            // A negative server user id with no custom id is treated as a bot and invited
            // directly. Any other case is sent as a regular invite, which carries the custom id.
            if (friendInfo.serverUserId < 0 && string.IsNullOrEmpty(customUserId))
                CustomGameManager.InviteBot(friendInfo as IBotProfile, slotIndex);
            else
                CustomGameManager.SendInvite(friendInfo, slotIndex, customUserId);
        }
    }
}
