/*
 * Keeps the custom-match lobby the client is in and keeps it in step with the multiplayer layer.
 * Lobby actions such as invites, drops, swaps and map changes are recorded into the current room's
 * pending update, and the room is marked dirty. LateUpdate then flushes that batch once per frame,
 * either to MultiplayerManager or, in emulator mode, by applying it to the local slots and raising
 * a full result. Results handed to OnRoomUpdate go into Room.Fill, which overwrites the slots and
 * notifies subscribers. Rooms are created, joined or rejoined over a connection first, and a
 * destroyed room is kept as the previous room so RejoinRoom can restore it.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup;
using BRINOLIO.UI.Menu;
using MultiplayerCustomTab = BRINOLIO.UI.Menu.MultiplayerCustomTab;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers
{
    public class CustomGameManager :
         BaseManager<CustomGameManager>
    {
        /// <summary>
        /// Runs once per frame. It first ticks the room's slots, so an invitation that expires this
        /// frame queues its drop before the flush below. It then sends at most one batched update.
        /// Each queuing method replaces the matching field of the pending update, so if two invites
        /// are queued in the same frame, only the later one reaches the flush.
        /// </summary>
        public void LateUpdate()
        {
            if (currentRoom != null)
            {
                currentRoom.Update(Time.deltaTime);

                if (currentRoom.isDirty)
                {
                    // Captured before the reset at the end, so the batch sent is exactly what was
                    // queued since the last flush.
                    MultiplayerManager.Matching.CustomUpdate customUpdate = currentRoom.update;

                    // In emulator mode nothing else applies the change, so the batch is applied to
                    // the local slots here and echoed back as a full result.
                    if (MultiplayerManager.IsEmulator())
                    {
                        MultiplayerManager.Matching.Result updateData = new MultiplayerManager.Matching.Result();

                        MultiplayerManager.Matching.Parameters op = currentRoom.matchingParameters;

                        // Starts from the room's current map settings, then lets a queued map
                        // change override them.
                        updateData.mapId = op.mapId;
                        updateData.mode = (BRINOLIO.Database.Map.Mode) op.mode;
                        updateData.winMode = (ModType) op.winMode;

                        if (customUpdate.map != null)
                        {
                            updateData.mapId = customUpdate.map.mapId;
                            updateData.mode = (BRINOLIO.Database.Map.Mode) customUpdate.map.mode;
                            updateData.winMode = (ModType) customUpdate.map.winMode;
                        }

                        // A non-bot invite only marks the slot as pending. A bot invite places the
                        // bot in the slot at once, so a bot needs no acceptance.
                        if (customUpdate.invite != null)
                        {
                            if (!customUpdate.invite.isBot)
                            {
                                currentRoom.slots[customUpdate.invite.idx].Invite(customUpdate.invite.invitedUserId, customUpdate.invite.invitedUsername, 0, 0);
                            }
                            else
                            {
                                currentRoom.slots[customUpdate.invite.idx].OnInvited(customUpdate.invite.botInfo);
                            }
                        }

                        if (customUpdate.drop != null)
                        {
                            currentRoom.slots[customUpdate.drop.idx].Drop();
                        }

                        // The swap is applied after the invite and the drop, so their indices
                        // refer to positions before the swap. Example: an invite to slot 0 plus a
                        // swap of 0 and 2 in the same batch leaves the invited slot object at
                        // index 2.
                        if (customUpdate.swap != null)
                        {
                            int idx1 = customUpdate.swap.idx1;
                            int idx2 = customUpdate.swap.idx2;

                            Room.Slot s1 = currentRoom.slots[idx1];
                            Room.Slot s2 = currentRoom.slots[idx2];

                            currentRoom.slots[idx1] = s2;
                            currentRoom.slots[idx2] = s1;
                        }

                        Room.Slot[] slots = currentRoom.slots;

                        // One entry per slot, in slot order, so each array index in the echoed
                        // result matches a slot index.
                        updateData.connectedPlayers = new MultiplayerManager.Matching.Result.PlayerConnectionInfo[slots.Length];
                        for (int i = 0; i < slots.Length; i++)
                        {
                            updateData.connectedPlayers[i] = new MultiplayerManager.Matching.Result.PlayerConnectionInfo();
                            // A negative user id marks a bot, the same rule SetReadyState uses to
                            // keep bots ready.
                            updateData.connectedPlayers[i].isBot = slots[i].userInfo != null && slots[i].userInfo.id < 0;
                            updateData.connectedPlayers[i].user = slots[i].userInfo;
                            updateData.connectedPlayers[i].custom = new MultiplayerManager.Matching.Result.PlayerConnectionInfo.CustomInfo();
                            updateData.connectedPlayers[i].custom.invitedUserId = slots[i].invitedUserId;
                            updateData.connectedPlayers[i].custom.invitedUsername = slots[i].invitedUsername;
                        }

                        MultiplayerManager.RaiseUpdate(updateData);
                    }
                    else
                    {
                        // Outside emulator mode the batch is handed to MultiplayerManager
                        // unchanged, and the local slots are not touched here.
                        MultiplayerManager.CustomUpdate(customUpdate);
                    }

                    // A fresh empty update and a cleared flag start the next batch. Without this
                    // reset, the same changes would be sent again every frame.
                    currentRoom.update = new MultiplayerManager.Matching.CustomUpdate();
                    currentRoom.isDirty = false;
                }
            }
        }

        /// <summary>
        /// The room driven by LateUpdate, or null when not in a lobby. The static wrappers below
        /// check it through IsInRoom.
        /// </summary>
        private Room currentRoom;
        /// <summary>
        /// The last destroyed room, kept disabled but not disposed so RejoinRoom can make it
        /// current again. It is disposed when another destroyed room replaces it.
        /// </summary>
        private Room previousRoom;

        private MultiplayerManager.Matching.Result lastRoomUpdateData;

        /// <summary>
        /// Handed to MultiplayerManager as the update callback when creating, joining, spectating
        /// or rejoining. A result that arrives while there is no current room is dropped.
        /// </summary>
        public static void OnRoomUpdate(MultiplayerManager.Matching.Result result)
        {
            Room room = instance.currentRoom;
            if (room != null)
            {
                room.Fill(result);
            }
        }

        /// <summary>
        /// Asks the server whether the room may be joined or watched before connecting. Host and
        /// port start at the user's defaults and are replaced by the check's values when it
        /// supplies them. There are three outcomes. A positive check closes all windows, joins the
        /// room, then opens the custom lobby popup. A negative check fails with NOT_AVAILABLE. A
        /// request error is passed to onFailed unchanged.
        /// </summary>
        public static void AcceptForRequest(long userId, long roomId, MultiplayerCustomTab.ClientType clientType, System.Action onSuccess = null, System.Action<IResponse> onFailed = null)
        {
            string host = UsersManager.instance.GetGameHost();
            int port = UsersManager.instance.GetGamePort();

            // Read once before the check and reused inside the callback, so the check and the join
            // carry the same session id.
            string customInvitedUserId = SocialUtils.GetActive().GetCurrentGameSessionId();

            System.Action<ResponseData<GameCheckResponseTO>> onCheck = delegate (ResponseData<GameCheckResponseTO> result)
            {
                // host and port are locals captured by this closure, so overwriting them here
                // changes what JoinRoom receives below.
                if (!result.WithError() && result.data.isLike)
                {
                    if (result.data.host != null)
                    {
                        host = result.data.host;
                    }

                    if (result.data.port > 0)
                    {
                        port = result.data.port;
                    }

                    // The join starts only in CloseAll's callback, so no window is still open when
                    // the lobby popup is shown.
                    GameManager.CloseAll(delegate
                    {
                        JoinRoom(host, port, roomId, clientType, customInvitedUserId, delegate
                            {
                                WindowSystem.Show<CustomPopupScreen>(delegate (CustomPopupScreen x)
                                    {
                                        x.OnParametersPass(clientType);
                                    });

                                if (onSuccess != null)
                                {
                                    onSuccess();
                                }
                            },
                            onFailed
                        );
                    }, true);
                }
                else if (!result.WithError() && !result.data.isLike)
                {
                    if (onFailed != null) onFailed(new ResponseData<GameCheckResponseTO>()
                        {
                            error = new global::BRINOLIO.ServerApi.Error()
                            {
                                code = ErrorCode.NOT_AVAILABLE
                            }
                        }
                    );
                }
                else
                {
                    if (onFailed != null) onFailed(result);
                }
            };

            // Spectators use a separate availability check that takes no session id.
            if (clientType == MultiplayerCustomTab.ClientType.Spectator)
            {
                NetworkManager.CanSpectateMatch(roomId, onCheck);
            }
            else
            {
                NetworkManager.CanJoinCustom(roomId, customInvitedUserId, onCheck);
            }
        }
        public static void DeclineForRequest(long userId, long roomId, System.Action onSuccess = null, System.Action<IResponse> onFailed = null)
        {
            DeclineRoom(roomId, onSuccess, onFailed);
        }
        /// <summary>
        /// The decline request is sent and the social game session is ended at once, without
        /// waiting for the reply, so the session ends even if the decline fails.
        /// </summary>
        public static void DeclineRoom(long roomId, System.Action onSuccess, System.Action<global::BRINOLIO.ServerApi.IResponse> onFailed = null)
        {
            NetworkManager.DeclineRoomRequest(roomId, delegate (ResponseData<ModelTO> resp)
                {
                    if (!resp.WithError())
                    {
                        if (onSuccess != null) onSuccess();
                    }
                    else
                    {
                        if (onFailed != null) onFailed(resp);
                    }
                }
            );

            SocialUtils.GetActive().EndGameSession(roomId);
        }

        /// <summary>
        /// The room id is sent as the matching group string. Once connected, a Client joins and a
        /// Spectator starts watching. Any other client type connects without joining, so
        /// onRoomCreated is not called for it. The Room is created only after the join or spectate
        /// succeeds, so IsInRoom stays false until then.
        /// </summary>
        public static void JoinRoom(string host, int port, long roomId, MultiplayerCustomTab.ClientType clientType,
            string customInvitedUserId, System.Action onRoomCreated, System.Action<IResponse> onFailed = null)
        {
            MultiplayerManager.Matching.Parameters matchingParameters = new MultiplayerManager.Matching.Parameters();
            matchingParameters.group = roomId.ToString();
            matchingParameters.customInvitedUserId = customInvitedUserId;

            MultiplayerManager.Connect(host, port, matchingParameters, delegate
                {
                    if (clientType == MultiplayerCustomTab.ClientType.Client)
                    {
                        MultiplayerManager.CustomJoin(matchingParameters, delegate (MultiplayerManager.Matching.CustomJoined r)
                            {
                                instance.currentRoom = new Room(matchingParameters);
                                if (onRoomCreated != null)
                                {
                                    onRoomCreated();
                                }
                            },
                            onFailed, OnRoomUpdate
                        );
                    }
                    else if (clientType == MultiplayerCustomTab.ClientType.Spectator)
                    {
                        long matchRoomId = roomId;
                        MultiplayerManager.Spectate(matchRoomId, delegate (MultiplayerManager.Matching.SpectateJoinTO r)
                            {
                                // An empty error string means the spectate join succeeded. Any
                                // other text becomes the error key passed to onFailed.
                                if (string.IsNullOrEmpty(r.error))
                                {
                                    // The same parameters object is stored here and in the new
                                    // Room. Later Fill calls that change the room's parameters
                                    // therefore change this stored reference too.
                                    MultiplayerManager.instance.lastMatchingParameters = matchingParameters;

                                    instance.currentRoom = new Room(matchingParameters);
                                    if (onRoomCreated != null)
                                    {
                                        onRoomCreated();
                                    }
                                }
                                else
                                {
                                    if (onFailed != null)
                                    {
                                        onFailed(new ResponseData<ModelTO>()
                                        {
                                            error = new global::BRINOLIO.ServerApi.Error()
                                            {
                                                key = r.error
                                            }
                                        });
                                    }
                                }
                            },
                            OnRoomUpdate,
                            OnRoomUpdate
                        );
                    }
                },
                delegate
                {
                    // Runs when the connection is lost. The room is destroyed and onFailed gets
                    // UNKNOWN before GameManager.Restart runs, so callers see the failure before
                    // the restart.
                    Debug.LogError("Disconnected while JoinRoom!");
                    DestroyCurrentRoom();
                    if (onFailed != null)
                    {
                        onFailed(new ResponseData<ModelTO>()
                        {
                            error = new global::BRINOLIO.ServerApi.Error()
                            {
                                code = ErrorCode.UNKNOWN
                            }
                        });
                    }

                    GameManager.Restart();
                }
            );
        }
        /// <summary>
        /// Asks the server to choose a game server for these parameters. The user's default host
        /// and port are kept when the answer leaves them unset, that is, a null host or a port of
        /// zero or less. On a server error the current room is destroyed and onFailed is called.
        /// </summary>
        public static void CreateRoom(MultiplayerManager.Matching.Parameters matchingParameters,
            System.Action onRoomCreated, System.Action onFailed = null)
        {
            string host = UsersManager.instance.GetGameHost();
            int port = UsersManager.instance.GetGamePort();

            NetworkManager.ChooseGameServer(matchingParameters, delegate (ResponseData<ChooseGameServerResponseTO> result)
                {
                    if (!result.WithError())
                    {
                        if (result.data.host != null)
                        {
                            host = result.data.host;
                        }

                        if (result.data.port > 0)
                        {
                            port = result.data.port;
                        }

                        CreateRoom(host, port, matchingParameters,
                            onRoomCreated, onFailed
                        );
                    }
                    else
                    {
                        DestroyCurrentRoom();
                        if (onFailed != null)
                        {
                            onFailed();
                        }
                    }
                }
            );
        }
        /// <summary>
        /// Connects and then creates a room. The Room becomes current only after the create
        /// succeeds, with its id taken from the create reply. Unlike JoinRoom, a lost connection
        /// here destroys the room and calls onFailed without restarting the game.
        /// </summary>
        public static void CreateRoom(string host, int port, MultiplayerManager.Matching.Parameters matchingParameters,
            System.Action onRoomCreated, System.Action onFailed = null)
        {
            MultiplayerManager.Connect(host, port, matchingParameters,
                delegate
                {
                    Debug.Log("CGM.Connected");
                    MultiplayerManager.CustomCreate(matchingParameters, delegate (MultiplayerManager.Matching.CustomJoined r)
                        {
                            Debug.Log("CGM.Created");
                            // localClientType keeps its default value here. SetMeAsHost is what
                            // marks a room as hosted.
                            Room room = new Room(matchingParameters);
                            room.id = r.roomId;
                            instance.currentRoom = room;

                             if (onRoomCreated != null)
                             {
                                 onRoomCreated();
                             }
                        },
                        OnRoomUpdate
                    );
                },
                delegate
                {
                    DestroyCurrentRoom();
                    if (onFailed != null)
                    {
                        onFailed();
                    }
                }
            );
        }
        /// <summary>
        /// Once the multiplayer layer rejoins, restores the room kept by the last DestroyRoom and
        /// clears previousRoom so it cannot be restored twice. If no room had been destroyed,
        /// currentRoom becomes null even on success.
        /// </summary>
        public static void RejoinRoom(System.Action onRoomJoined, System.Action<IResponse> onFailed)
        {
            MultiplayerManager.RejoinRoom(delegate (MultiplayerManager.Matching.CustomJoined r)
                {
                    instance.currentRoom = instance.previousRoom;
                    instance.previousRoom = null;

                    if (onRoomJoined != null)
                    {
                        onRoomJoined();
                    }
                },
                onFailed, OnRoomUpdate
            );
        }

        public static Room GetPreviousRoom()
        {
            return instance.previousRoom;
        }

        /// <summary>
        /// Disables the room, which fires and then clears its destroy handlers, and keeps it as
        /// previousRoom. An older previousRoom is disposed at that point, so at most one destroyed
        /// room is kept. With a null room, only the callback runs.
        /// </summary>
        public static void DestroyRoom(Room room, System.Action callback = null)
        {
            if (room != null)
            {
                room.Disable();

                if (instance.previousRoom != null)
                {
                    instance.previousRoom.Dispose();
                }
                instance.previousRoom = room;
            }

            if (callback != null)
            {
                callback();
            }
        }
        /// <summary>
        /// currentRoom is cleared before DestroyRoom runs, so destroy handlers that call IsInRoom
        /// already see no room. All social game sessions are ended after the callback has run.
        /// </summary>
        public static void DestroyCurrentRoom(System.Action callback = null)
        {
            Debug.Log("Destroy Current Room");

            Room room = instance.currentRoom;
            instance.currentRoom = null;

            DestroyRoom(room, callback);
            SocialUtils.GetActive().EndAllGameSessions();
        }

        public static bool IsInRoom()
        {
            return (instance.currentRoom != null);
        }
        public static Room GetRoom()
        {
            return instance.currentRoom;
        }

        /// <summary>
        /// Ready state, hero choice and spectator invites go to MultiplayerManager at once. The
        /// slot changes below are only queued and sent by LateUpdate.
        /// </summary>
        public static void SetReady(bool state)
        {
            if (IsInRoom())
            {
                instance.currentRoom.SetReady(state);
            }
        }
        public static void ToggleReadyState()
        {
            if (IsInRoom())
            {
                instance.currentRoom.ToggleReadyState();
            }
        }
        /// <summary>
        /// Queues a swap. If several swaps are queued before the next LateUpdate, only the last one
        /// is sent.
        /// </summary>
        public static void SwitchSlots(int slotIndexFrom, int slotIndexTo)
        {
            if (IsInRoom())
            {
                instance.currentRoom.SwitchSlots(slotIndexFrom, slotIndexTo);
            }
        }
        public static void DropSlot(int slotIndex)
        {
            if (IsInRoom())
            {
                instance.currentRoom.DropSlot(slotIndex);
            }
        }

        public static void SendInvite(IProfile friendInfo, int slotIndex, string customUserId = null)
        {
            if (IsInRoom())
            {
                instance.currentRoom.SendInvite(friendInfo.serverUserId, friendInfo.userName, slotIndex, customUserId);
            }
        }
        public static void SendSpectatorInvite(IProfile friendInfo, string customUserId = null)
        {
            if (IsInRoom())
            {
                instance.currentRoom.SendSpectatorInvite(friendInfo.serverUserId, friendInfo.userName, customUserId);
            }
        }
        public static void InviteBot(IBotProfile botInfo, int slotIndex)
        {
            if (IsInRoom())
            {
                instance.currentRoom.InviteBot(botInfo, slotIndex);
            }
        }

        /// <summary>
        /// Besides marking the room dirty, this copies the room's map settings into the batch and
        /// clears ready states. Slot.Update calls it when an invitation expires.
        /// </summary>
        public static void SetDirty()
        {
            if (IsInRoom())
            {
                instance.currentRoom.SendDefaultData();
            }
        }
        public static void UpdateHero(int heroId)
        {
            if (IsInRoom())
            {
                instance.currentRoom.UpdateHero(heroId);
            }
        }

        /// <summary>
        /// Outside a room, a new default parameters object is returned. Inside a room, the room's
        /// own object is returned, so changing it alters the live room, and its map fields go out
        /// with the next SetDirty.
        /// </summary>
        public static MultiplayerManager.Matching.Parameters GetCurrentRoomParameters()
        {
            if (!IsInRoom())
            {
                return new MultiplayerManager.Matching.Parameters();
            }
            else
            {
                return instance.currentRoom.matchingParameters;
            }
        }

        public static bool IsInvitedAlready(long userId)
        {
            if (!IsInRoom())
            {
                return false;
            }
            return instance.currentRoom.IsInvitedAlready(userId);
        }

        /// <summary>
        /// Returns -1 when not in a room, the same value Room returns when no slot is occupied.
        /// </summary>
        public static int GetLastOccupiedSlotIndex()
        {
            if (!IsInRoom())
            {
                return -1;
            }
            return instance.currentRoom.GetLastOccupiedSlotIndex();
        }

        /// <summary>
        /// Without a room, onFailed is called at once and callback never runs.
        /// </summary>
        public static void GetMap(System.Action<MapBaseInfo> callback, System.Action onFailed = null)
        {
            if (!IsInRoom())
            {
                if (onFailed != null)
                {
                    onFailed();
                }
                return;
            }

            instance.currentRoom.GetMap(callback, onFailed);
        }

        /// <summary>
        /// A custom lobby of four slots plus a spectator list. Local edits go into update and
        /// isDirty, which CustomGameManager.LateUpdate flushes. Server results arrive through Fill,
        /// which overwrites the slots and raises onUpdate.
        /// </summary>
        public class Room
        {
            public string id;

            /// <summary>
            /// Set to four entries by the constructor; Dispose sets it to null.
            /// </summary>
            public Room.Slot[] slots;
            /// <summary>
            /// Starts empty and is replaced by whatever each Fill's result holds, so readers check
            /// it for null.
            /// </summary>
            public MultiplayerManager.Matching.Result.SpectatorConnectionInfo[] spectators;

            public MultiplayerManager.Matching.Parameters matchingParameters;
            /// <summary>
            /// Null until the first Fill; IsAllReady reads its player count.
            /// </summary>
            public MultiplayerManager.Matching.Result matchingResult;

            System.Action onUpdate;
            System.Action onDestroy;

            public long hostId;
            public MultiplayerCustomTab.ClientType localClientType;

            public bool isDirty
            {
                get; set;
            }
            /// <summary>
            /// The batch of pending changes. Each field holds one change, so a new invite, drop,
            /// swap or map change replaces an unflushed one of the same kind.
            /// </summary>
            public MultiplayerManager.Matching.CustomUpdate update;

            public Room(MultiplayerManager.Matching.Parameters matchingParameters)
            {
                this.matchingParameters = matchingParameters;
                update = new MultiplayerManager.Matching.CustomUpdate();

                slots = new Slot[]
                {
                    new Slot(null),
                    new Slot(null),
                    new Slot(null),
                    new Slot(null)
                };

                spectators = new MultiplayerManager.Matching.Result.SpectatorConnectionInfo[0];
            }

            /// <summary>
            /// For each slot, a pending invitation's user id is used in place of the occupant's id,
            /// and spectator ids follow. Example: slots holding an invite to 7, an occupant 3 and
            /// two empty slots, plus spectator 9, give [7, 3, 9]. Duplicates are not removed.
            /// </summary>
            public List<long> GetInvitedUserIds()
            {
                List<long> userIds = new List<long>();
                for (int i = 0; i < slots.Length; ++i)
                {
                    Slot s = slots[i];
                    if (s.invited)
                    {
                        userIds.Add(s.invitedUserId);
                    }
                    else
                    {
                        if (s.userInfo != null)
                        {
                            userIds.Add(s.userInfo.id);
                        }
                    }
                }

                if (spectators != null)
                {
                    for (int i = 0; i < spectators.Length; ++i)
                    {
                        userIds.Add(spectators[i].id);
                    }
                }

                return userIds;
            }

            /// <summary>
            /// Drops the references to slots and parameters, after which methods that read slots
            /// throw. DestroyRoom calls it on the previous room when a newer destroyed room
            /// replaces it.
            /// </summary>
            public void Dispose()
            {
                slots = null;
                matchingParameters = null;
                onUpdate = null;
            }

            /// <summary>
            /// Fires the destroy handlers, then clears both handler lists, so a disabled room
            /// raises nothing more even if Fill later runs on it.
            /// </summary>
            public void Disable()
            {
                if (onDestroy != null)
                {
                    onDestroy();
                }

                onUpdate = null;
                onDestroy = null;
            }

            public bool IsHost()
            {
                return (localClientType == MultiplayerCustomTab.ClientType.Host);
            }

            /// <summary>
            /// Only the first matchingResult.players slots have to be ready. Example: with players
            /// 2 and slots 0 and 1 ready, the result is true even if slot 2 is not ready. Before
            /// any Fill, the result is false.
            /// </summary>
            public bool IsAllReady()
            {
                if (matchingResult == null)
                {
                    return false;
                }

                bool allReady = true;
                for (int i = 0; i < matchingResult.players; ++i)
                {
                    if (!slots[i].isReady)
                    {
                        allReady = false;
                        break;
                    }
                }
                return allReady;
            }

            public int GetSpectatorsCount()
            {
                if (spectators != null)
                {
                    return spectators.Length;
                }
                return 0;
            }

            public void SetClientType(MultiplayerCustomTab.ClientType localClientType)
            {
                this.localClientType = localClientType;
            }
            /// <summary>
            /// Records the local profile's server id as hostId and sets the Host client type that
            /// IsHost checks.
            /// </summary>
            public void SetMeAsHost()
            {
                hostId = SocialUtils.GetActive().GetLocalProfile().serverUserId;
                SetClientType(MultiplayerCustomTab.ClientType.Host);
            }

            /// <summary>
            /// Negative ids (bots) never count, so the same bot can be invited again. A user counts
            /// when they hold a pending invitation or already occupy a slot.
            /// </summary>
            public bool IsInvitedAlready(long userId)
            {
                if (userId < 0)
                {
                    return false;
                }

                for (int i = 0; i < slots.Length; ++i)
                {
                    Slot s = slots[i];
                    if (s != null)
                    {
                        if ((s.invited && s.invitedUserId == userId)
                            || (s.userInfo != null && s.userInfo.id == userId))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// True when no slot holds anyone but the local user. Example: a room with only the
            /// local player in slot 0 is empty. A pending invitation to anyone, even with no
            /// occupant yet, makes the room non-empty.
            /// </summary>
            public bool IsEmpty()
            {
                for (int i = 0; i < slots.Length; ++i)
                {
                    Slot s = slots[i];
                    if (s != null)
                    {
                        if (s.invited || s.userInfo != null)
                        {
                            if (s.userInfo == null || s.userInfo.id != SocialUtils.GetActive().GetLocalProfile().serverUserId)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Reuses a queued map entry if there is one and overwrites it with the current
            /// parameters. Ready flags are cleared locally, but bots stay ready through
            /// SetReadyState.
            /// </summary>
            public void SendDefaultData()
            {
                if (update.map == null)
                {
                    update.map = new MultiplayerManager.Matching.CustomUpdate.Map();
                }

                update.map.mapId = matchingParameters.mapId;
                update.map.mode = matchingParameters.mode;
                update.map.winMode = matchingParameters.winMode;

                ResetReadyStates();

                SetDirty();
            }

            /// <summary>
            /// Sent immediately rather than through the dirty batch.
            /// </summary>
            public void UpdateHero(int heroId)
            {
                MultiplayerManager.CustomUpdateHero(heroId);
            }

            public void ResetReadyStates()
            {
                for (int i = 0; i < slots.Length; ++i)
                {
                    slots[i].SetReadyState(false);
                }
            }

            /// <summary>
            /// Sent immediately through MultiplayerManager. This does not change any local isReady
            /// flag itself.
            /// </summary>
            public void SetReady(bool state)
            {
                MultiplayerManager.CustomUpdateReady(state);
            }
            /// <summary>
            /// First throws if the local user occupies no slot, so the caller must already be
            /// seated. The flipped value is sent but not applied locally.
            /// </summary>
            public void ToggleReadyState()
            {
                Slot mySlot = slots.First(s => s.userInfo != null && s.userInfo.id == SocialUtils.GetActive().GetLocalProfile().serverUserId);
                MultiplayerManager.CustomUpdateReady(!mySlot.isReady);
            }
            
            public void SwitchSlots(int slotIndexFrom, int slotIndexTo)
            {
                update.swap = new MultiplayerManager.Matching.CustomUpdate.SlotSwap()
                {
                    idx1 = slotIndexFrom,
                    idx2 = slotIndexTo
                };
                SetDirty();
            }

            /// <summary>
            /// Starts the slot's 30-second countdown now. The invited flag itself is set later, by
            /// Fill or by the emulator flush. Slot.Update drops the slot when the countdown ends
            /// while it is still invited.
            /// </summary>
            public void SendInvite(long userId, string username, int slotIndex, string customUserId = null)
            {
                UnityEngine.Debug.Log("Invited UserId: " + userId + " Name: " + username + " to: " + slotIndex + ", customUserId: " + customUserId);
                slots[slotIndex].invitationLifetime = 30.0f;
                update.invite = new MultiplayerManager.Matching.CustomUpdate.SlotInvite()
                {
                    idx = slotIndex,
                    invitedUserId = userId,
                    invitedUsername = username,
                    invitedCustomUserId = customUserId
                };
                SetDirty();
            }
            /// <summary>
            /// Spectator invites bypass the batch. Only the user id is sent, so username and
            /// customUserId appear only in the log.
            /// </summary>
            public void SendSpectatorInvite(long userId, string username, string customUserId = null)
            {
                UnityEngine.Debug.Log("Invited UserId: " + userId + " Name: " + username + ", customUserId: " + customUserId);

                MultiplayerManager.InviteSpectator(new SpectatorInviteTO(){ userId = userId});
            }

            public void DropSlot(int slotIndex)
            {
                update.drop = new MultiplayerManager.Matching.CustomUpdate.SlotDrop()
                {
                    idx = slotIndex
                };
                SetDirty();
            }
            /// <summary>
            /// The bot gets a random hero and skin index 1. Its generated profile travels in the
            /// invite, so the slot can be filled without acceptance.
            /// </summary>
            public void InviteBot(IBotProfile botFriendInfo, int slotIndex)
            {
                HeroesManager.HeroItem heroForBot = HeroesManager.GetRandomItem();

                int heroClientId = heroForBot.info.clientId;
                int heroSkinIndex = 1;

                MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo botInfo = UsersManager.GetGeneratedBotInfo(botFriendInfo, heroClientId, heroSkinIndex);

                update.invite = new MultiplayerManager.Matching.CustomUpdate.SlotInvite()
                {
                    idx = slotIndex,
                    isBot = true,
                    invitedUserId = botFriendInfo.serverUserId,
                    invitedUsername = botFriendInfo.userName,
                    botInfo = botInfo
                };

                SetDirty();
            }

            /// <summary>
            /// Returns the first slot held by the active local profile, or null if there is none.
            /// GetMySlots instead matches every profile returned by GetLocalProfiles.
            /// </summary>
            public Room.Slot GetMySlot()
            {
                return slots.FirstOrDefault(x => x.userInfo != null && x.userInfo.id == SocialUtils.GetActive().GetLocalProfile().serverUserId);
            }

            public Room.Slot[] GetMySlots()
            {
                return slots.Where(x => (x.userInfo != null) && SocialUtils.GetActive().GetLocalProfiles().Any(y => y.serverUserId == x.userInfo.id) == true).ToArray();
            }

            public Room.Slot[] GetSlots()
            {
                return slots;
            }
            public Room.Slot GetSlot(int index)
            {
                return slots[index];
            }
            /// <summary>
            /// Returns -1 when the slot is not in this room's array.
            /// </summary>
            public int GetSlotIndex(Room.Slot slot)
            {
                return System.Array.IndexOf(slots, slot);
            }
            /// <summary>
            /// LastOrDefault gives null when no slot is occupied or invited, and IndexOf then
            /// returns -1. Example: slots [occupied, empty, invited, empty] give 2.
            /// </summary>
            public int GetLastOccupiedSlotIndex()
            {
                if (slots == null)
                {
                    return -1;
                }
                Slot lastSlot = slots.LastOrDefault(s => !s.IsEmpty());
                return System.Array.IndexOf(slots, lastSlot);
            }

            /// <summary>
            /// Loads by the room's map id with fixed AIComplexity.Any and Mode.Default, not with
            /// the room's own mode.
            /// </summary>
            public void GetMap(System.Action<MapBaseInfo> callback, System.Action onFailed = null)
            {
                MapsManager.instance.LoadMap(matchingParameters.mapId, callback, onFailed, AIComplexity.Any, Mode.Default);
            }

            /// <summary>
            /// Replaces local state with the server result. Slots beyond connectedPlayers are
            /// dropped. The invite state comes from whether invitedUsername is null or empty, and emulator
            /// is cleared because this is now a live room.
            /// </summary>
            public void Fill(MultiplayerManager.Matching.Result result)
            {
                Debug.LogWarning("FILL: " + result.players + " :: " + result.mapId + " :: " + result.mode);

                // Kept for IsAllReady, which reads its players count.
                matchingResult = result;

                // These writes change the shared parameters object in place. Anything holding the
                // same reference sees the new values, such as MultiplayerManager's last parameters
                // after a spectate join.
                matchingParameters.mapId = result.mapId;
                matchingParameters.roomId = result.roomId;
                matchingParameters.mode = (byte)result.mode;
                matchingParameters.winMode = (byte)result.winMode;
                matchingParameters.real = true;
                matchingParameters.emulator = false;

                // Loops over the room's slots, not over connectedPlayers, so result entries beyond
                // the slot count are ignored.
                for (int i = 0; i < slots.Length; ++i)
                {
                    if (i >= result.connectedPlayers.Length)
                    {
                        slots[i].Drop();
                    }
                    else
                    {
                        var playerConnectionInfo = result.connectedPlayers[i];
                        var user = playerConnectionInfo.user;
                        if (user != null)
                        {
                            Debug.LogWarning("FILL " + i + ": " + user.id + " :: " + user.avatarIndex + " :: " + user.name + " ::  :: " + result.winMode);
                        }
                        // Slot.Fill also calls Update on the user object it stores.
                        slots[i].Fill(user);
                        // Drop sets the name to an empty string, not null, so an empty name also
                        // counts as not invited.
                        slots[i].invited = !string.IsNullOrEmpty(playerConnectionInfo.custom.invitedUsername);
                        slots[i].invitedUserId = playerConnectionInfo.custom.invitedUserId;
                        slots[i].invitedUsername = playerConnectionInfo.custom.invitedUsername;
                        slots[i].invitedAvatarIndex = playerConnectionInfo.custom.invitedAvatarIndex;
                        slots[i].invitedAvatarBorderIndex = playerConnectionInfo.custom.invitedAvatarBorderIndex;
                        // Goes through SetReadyState, so a bot arrives ready even when the result
                        // says it is not ready.
                        slots[i].SetReadyState(playerConnectionInfo.custom.isReady);
                    }
                }

                spectators = result.spectators;

                // Subscribers run after all slots and spectators are written, so they see the
                // whole new state.
                RaiseUpdate();
            }

            /// <summary>
            /// Uses delegate combination. Registering the same handler twice calls it twice, and
            /// each unregister removes one copy.
            /// </summary>
            public void RegisterUpdate(System.Action onUpdate)
            {
                this.onUpdate = this.onUpdate + onUpdate;
            }
            public void UnregisterUpdate(System.Action onUpdate)
            {
                this.onUpdate = this.onUpdate - onUpdate;
            }
            public void RegisterDestroy(System.Action onDestroy)
            {
                this.onDestroy = this.onDestroy + onDestroy;
            }
            public void UnregisterDestroy(System.Action onDestroy)
            {
                this.onDestroy = this.onDestroy - onDestroy;
            }

            public void SetDirty()
            {
                isDirty = true;
            }

            public void RaiseUpdate()
            {
                if (onUpdate != null)
                {
                    onUpdate();
                }
            }

            /// <summary>
            /// Ticks each slot with its own index, so an expired invitation queues a drop for the
            /// right position.
            /// </summary>
            public void Update(float deltaTime)
            {
                for (int i = 0; i < slots.Length; ++i)
                {
                    Slot slot = slots[i];
                    if (slot != null)
                    {
                        slot.Update(i, deltaTime);
                    }
                }
            }

            /// <summary>
            /// One lobby position. Fill sets invited and userInfo independently, so both can hold
            /// at once. In that case the slot is neither empty nor inviting.
            /// </summary>
            public class Slot
            {
                public bool invited;
                public long invitedUserId;
                public string invitedUsername;
                public int invitedAvatarIndex;
                public int invitedAvatarBorderIndex;
                /// <summary>
                /// Seconds left before an invited slot is dropped. It is decremented every frame,
                /// even with no pending invitation, and Drop does not reset it.
                /// </summary>
                public float invitationLifetime;

                public MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo userInfo;

                public bool isReady;

                public Slot(MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo userInfo)
                {
                    Fill(userInfo);
                }

                public void Fill(MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo userInfo)
                {
                    this.userInfo = userInfo;
                    if (this.userInfo != null)
                    {
                        this.userInfo.Update();
                    }
                }

                public bool IsEmpty()
                {
                    return (userInfo == null) && !invited;
                }
                public bool IsInviting()
                {
                    return (userInfo == null) && (invited == true);
                }

                /// <summary>
                /// Clears the occupant, the invitation and the ready flag; the avatar fields and
                /// the lifetime keep their values.
                /// </summary>
                public void Drop()
                {
                    invited = false;
                    invitedUserId = 0;
                    invitedUsername = string.Empty;
                    userInfo = null;
                    isReady = false;
                }

                public void ToggleReady()
                {
                    isReady = !isReady;
                }

                /// <summary>
                /// Requires userInfo and its hero to be non-null. Only the local slot object
                /// changes.
                /// </summary>
                public void SetHero(int heroClientId, int heroSkinIndex, int heroSkinBuildingIndex)
                {
                    userInfo.hero.clientId = heroClientId;
                    userInfo.hero.skinIndex = heroSkinIndex;
                    userInfo.hero.skinBuildingIndex = heroSkinBuildingIndex;
                }

                /// <summary>
                /// A negative id marks a bot, and a bot is never left unready: a request for false
                /// recurses once with true. Example: a bot with id -4 and state false ends with
                /// isReady true.
                /// </summary>
                public void SetReadyState(bool state)
                {
                    isReady = state;
                    if (!state && userInfo != null && userInfo.id < 0)
                    {
                        SetReadyState(true);
                    }
                }

                /// <summary>
                /// The local form of a pending invitation, used by the emulator flush. It removes
                /// any occupant and restarts the 30-second countdown.
                /// </summary>
                public void Invite(long userId, string username, int invitedAvatarIndex, int invitedAvatarBorderIndex)
                {
                    invited = true;
                    invitedUserId = userId;
                    invitedUsername = username;
                    this.invitedAvatarIndex = invitedAvatarIndex;
                    this.invitedAvatarBorderIndex = invitedAvatarBorderIndex;
                    invitationLifetime = 30.0f;

                    userInfo = null;

                    SetReadyState(false);
                }

                /// <summary>
                /// Seats the profile at once and clears any invitation, as the emulator flush does
                /// for bots. SetReadyState then leaves the slot ready if the profile's id is
                /// negative.
                /// </summary>
                public void OnInvited(MultiplayerManager.Matching.Result.PlayerConnectionInfo.UserInfo userInfo)
                {
                    invited = false;
                    invitedUserId = 0;
                    invitedUsername = string.Empty;

                    this.userInfo = userInfo;

                    SetReadyState(false);
                }

                /// <summary>
                /// Once an invited slot's time is up, a drop is queued and the room is marked
                /// dirty. invited stays true until a flush or Fill clears it, so the drop is queued
                /// again each frame until then. GetRoom is the outer class's static, so the drop
                /// always goes to the current room.
                /// </summary>
                public void Update(int slotIndex, float deltaTime)
                {
                    invitationLifetime -= deltaTime;
                    if (invited && (invitationLifetime <= 0.0f))
                    {
                        Room room = GetRoom();
                        room.DropSlot(slotIndex);
                        CustomGameManager.SetDirty();
                    }
                }
            }
        }
    }
}
