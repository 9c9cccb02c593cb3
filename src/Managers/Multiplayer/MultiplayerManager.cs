/*
 * Runs the client's side of matchmaking and match play. It keeps one TCP connection, sends named
 * JSON messages (matching, custom rooms, spectating, loading progress, skills, pings, sync, battle
 * results) and routes each server reply through ProcessMessage to a stored callback field. Most
 * public calls are static and work on the singleton instance: each stores the caller's callback in
 * a field and then sends a request, so the callback must be set before its reply arrives. When the
 * last matching parameters mark an emulator match, the same calls are answered locally through
 * TestMatch, TestProgress and fake progress data. It also keeps a map of network objects keyed by
 * group and a per-group counter, and tracks receive timeouts, ping offsets and the latest matching
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using UnityEngine;

using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database.Map;
using Team = BRINOLIO.Database.MapInfo.Team;
using static BRINOLIO.Database.Map.MapPlayersModule;
using static BRINOLIO.Database.RaceInfo;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers.Network;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;

using Debug = UnityEngine.Debug;


namespace BRINOLIO.Managers.Multiplayer {
    public class MultiplayerManager : BaseManager<MultiplayerManager> {
        /// <summary>
        /// Unix epoch in UTC. Both timestamp converters count milliseconds from it.
        /// </summary>
        private static DateTime dtEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Last id handed out in each group. A group missing here starts from 0, so the first
        /// object registered in it gets id 1.
        /// </summary>
        private Dictionary<NetworkGroup, ushort> networkCounters = new Dictionary<NetworkGroup, ushort>();
        /// <summary>
        /// Registered objects, stored under the key that GetNetworkKey builds from group and id.
        /// </summary>
        private Dictionary<int, INetworkObject> networkMap = new Dictionary<int, INetworkObject>();

        /// <summary>
        /// Groups the data objects that matching, custom rooms and spectating serialize to the
        /// server as JSON or read back from it.
        /// </summary>
        public class Matching {

            /// <summary>
            /// Request body for Match, Custom.Create and Custom.Join, which serialize the whole
            /// object. It is also the local record of the last matching request, whose real and
            /// emulator flags IsRealMatch and IsEmulator read.
            /// </summary>
            [Serializable]
            public class Parameters {
                public bool restorable = true;
                public int mapId;
                public long roomId;
                public int mode;
                public int winMode;
                public int closedSlots;
                public int conditions;
                public bool real;
                public bool emulator;
                public string group;
                public string customInvitedUserId;
                public bool withoutGameplayTimeout;
                public bool withoutMatchingTimeout;
                /// <summary>
                /// These delegates travel with the parameters. CopyFrom assigns the same delegate
                /// references to the copy.
                /// </summary>
                public Action onDefeat;
                public Action<Action> onVictory;

                public int playersCount;

                public int heroClientId;

                public int heroSkinIndex;
                public int heroSkinBuildingIndex;

                /// <summary>
                /// Starts with one default entry, whose three fields are all zero.
                /// </summary>
                public List<HeroInfo> heroInfos = new List<HeroInfo>() {
                    new HeroInfo(),
                };

                /// <summary>
                /// Kept as a byte holding the enum value. SetAIComplexity and GetAIComplexity
                /// convert to and from AIComplexity.
                /// </summary>
                public byte aiComplexity = (byte)AIComplexity.Default;


                /// <summary>
                /// FillByDefault passes this as the local player's hero level. A value of 0 makes
                /// UserInfo take the level from the profile's hero item instead.
                /// </summary>
                public int heroLevel;

                public Map[] maps;

                public Parameters() { }

                /// <summary>
                /// Builds an independent copy through CopyFrom, so the two objects share only the
                /// delegates and the HeroInfo values.
                /// </summary>
                public Parameters(Parameters other) {
                    CopyFrom(other);
                }

                /// <summary>
                /// Replaces heroInfos with one entry for the profile. With the default heroId of
                /// -1, or any negative value, HeroInfo uses the profile's current hero.
                /// </summary>
                public void FillHeroFromProfile(IProfile profile, int heroId = -1) {
                    heroInfos = new List<HeroInfo>() {
                        new HeroInfo(profile, heroId),
                    };
                }

                /// <summary>
                /// Builds one entry per profile, in the order given, each for that profile's
                /// current hero. An empty sequence gives an empty list.
                /// </summary>
                public void FillHeroInfos(IEnumerable<ILocalProfile> profiles) {
                    heroInfos = profiles
                        .Select(x => new HeroInfo(x))
                        .ToList();
                }

                /// <summary>
                /// Copies field by field. heroInfos becomes a new list of copied structs, and each
                /// Map is cloned. When other.maps is null, this.maps keeps its current value.
                /// roomId, customInvitedUserId and heroLevel are left as they were.
                /// </summary>
                public void CopyFrom(Parameters other) {
                    this.mapId = other.mapId;
                    this.mode = other.mode;
                    this.winMode = other.winMode;
                    this.closedSlots = other.closedSlots;
                    this.conditions = other.conditions;
                    this.real = other.real;
                    this.emulator = other.emulator;
                    this.group = other.group;
                    this.withoutGameplayTimeout = other.withoutGameplayTimeout;
                    this.withoutMatchingTimeout = other.withoutMatchingTimeout;
                    this.onDefeat = other.onDefeat;
                    this.onVictory = other.onVictory;
                    this.heroClientId = other.heroClientId;
                    this.heroSkinIndex = other.heroSkinIndex;
                    this.heroSkinBuildingIndex = other.heroSkinBuildingIndex;
                    this.aiComplexity = other.aiComplexity;
                    this.playersCount = other.playersCount;
                    this.restorable = other.restorable;
                    this.heroInfos = other.heroInfos.ToList();
                    if (other.maps != null) {
                        this.maps = new Map[other.maps.Length];
                        for (var i = 0; i < this.maps.Length; i++) {
                            this.maps[i] = new Map(other.maps[i]);
                        }
                    }
                }

                public void SetAIComplexity(AIComplexity complexity) {
                    aiComplexity = (byte)complexity;
                }

                public AIComplexity GetAIComplexity() {
                    return (AIComplexity)aiComplexity;
                }


                /// <summary>
                /// Stored in an int field, but GetMode casts through byte, so only the low eight
                /// bits count.
                /// </summary>
                public void SetMode(Mode mode) {
                    this.mode = (byte)mode;
                }

                /// <summary>
                /// Clears only the given bits. For example, winMode 0b0111 with a type of 0b0100
                /// leaves 0b0011.
                /// </summary>
                public void RemoveWinMode(ModType modType) {
                    winMode &= ~(byte)modType;
                }

                /// <summary>
                /// Replaces every bit, unlike AddWinMode and RemoveWinMode.
                /// </summary>
                public void SetWinMode(ModType modType) {
                    winMode = (byte)modType;
                }

                /// <summary>
                /// Sets the given bits and keeps the others. For example, 0b0101 with 0b0010
                /// becomes 0b0111.
                /// </summary>
                public void AddWinMode(ModType modType) {
                    winMode |= (byte)modType;
                }

                public Mode GetMode() {
                    return (Mode)(byte)mode;
                }

                /// <summary>
                /// Only the low byte survives the cast, so a stored 0x1FF reads back as 0xFF.
                /// </summary>
                public ModType GetWinMode() {
                    return (ModType)(byte)winMode;
                }

                /// <summary>
                /// A map id paired with a checksum value. CopyFrom copies both fields, so the copy
                /// constructor gives an independent Map.
                /// </summary>
                public class Map {
                    public int id;
                    public long crc;

                    public Map() { }

                    public Map(Map other) {
                        CopyFrom(other);
                    }

                    public void CopyFrom(Map other) {
                        id = other.id;
                        crc = other.crc;
                    }
                }

                /// <summary>
                /// Hero choice for one player. default(HeroInfo) has all three fields at 0.
                /// </summary>
                public struct HeroInfo {
                    public int heroClientId;
                    public int heroSkinIndex;
                    public int heroSkinBuildingIndex;

                    /// <summary>
                    /// A negative heroId means the profile's current hero, and both skin indices
                    /// are then read for whichever id was chosen. Unlike UserInfo, which treats 0
                    /// as "use the profile's hero", this constructor takes 0 as a real hero id.
                    /// </summary>
                    public HeroInfo(IProfile profile, int heroId = -1) {
                        if (heroId < 0)
                            heroId = profile.heroClientId;
                        this.heroClientId = heroId;
                        this.heroSkinIndex = profile.GetSkinIndex(heroId);
                        this.heroSkinBuildingIndex = profile.GetSkinBuildingIndex(heroId);
                    }
                }

                /// <summary>
                /// Resets the object for a server-matched rated game: real is true, emulator is
                /// false, any mode and win mode, and the maps list comes from MapsManager.
                /// restorable, roomId, customInvitedUserId and heroLevel keep the values they held.
                /// Returns this so calls can be chained.
                /// </summary>
                public Parameters FillForRatingMatch() {
                    mapId = 0;
                    SetMode(Mode.Any);
                    SetWinMode(ModType.Any);
                    closedSlots = 0;
                    real = true;
                    emulator = false;
                    group = string.Empty;
                    withoutGameplayTimeout = false;
                    withoutMatchingTimeout = false;
                    onDefeat = null;
                    onVictory = null;
                    heroClientId = 0;
                    heroSkinIndex = 0;
                    heroSkinBuildingIndex = 0;
                    heroInfos = new List<HeroInfo>() { new HeroInfo() };
                    maps = MapsManager.GetMapsForMatching();
                    SetAIComplexity(AIComplexity.Any);
                    playersCount = 0;
                    conditions = 0;
                    return this;
                }

                /// <summary>
                /// Same reset as FillForRatingMatch, except real is false and emulator is true.
                /// IsEmulator then routes Match, Ready, progress and EndGame through the local test
                /// paths instead of the TCP connection.
                /// </summary>
                public Parameters FillForLocalMatch() {
                    mapId = 0;
                    SetMode(Mode.Any);
                    SetWinMode(ModType.Any);
                    closedSlots = 0;
                    real = false;
                    emulator = true;
                    group = string.Empty;
                    withoutGameplayTimeout = false;
                    withoutMatchingTimeout = false;
                    onDefeat = null;
                    onVictory = null;
                    heroClientId = 0;
                    heroSkinIndex = 0;
                    heroSkinBuildingIndex = 0;
                    heroInfos = new List<HeroInfo>() { new HeroInfo() };
                    maps = MapsManager.GetMapsForMatching();
                    SetAIComplexity(AIComplexity.Any);
                    playersCount = 0;
                    conditions = 0;
                    return this;
                }

                /// <summary>
                /// Emulator preset like FillForLocalMatch, but the mode is fixed to FFA and
                /// withoutMatchingTimeout is set.
                /// </summary>
                public Parameters FillForCampaign() {
                    mapId = 0;
                    SetMode(Mode.FFA);
                    SetWinMode(ModType.Any);
                    closedSlots = 0;
                    real = false;
                    emulator = true;
                    group = string.Empty;
                    withoutGameplayTimeout = false;
                    withoutMatchingTimeout = true;
                    onDefeat = null;
                    onVictory = null;
                    heroClientId = 0;
                    heroSkinIndex = 0;
                    heroSkinBuildingIndex = 0;
                    heroInfos = new List<HeroInfo>() { new HeroInfo() };
                    maps = MapsManager.GetMapsForMatching();
                    SetAIComplexity(AIComplexity.Any);
                    playersCount = 0;
                    conditions = 0;
                    return this;
                }
            }

            /// <summary>
            /// Outcome of matching, either sent by the server in Match.onUpdate and Match.onReady
            /// or built locally by TestMatchLoaded. The manager keeps the most recent one in
            /// lastResult.
            /// </summary>
            public class Result {
                public int mapId;
                public Mode mode;
                public ModType winMode;
                public int conditions;
                public int players;
                public long roomId;

                public PlayerConnectionInfo[] connectedPlayers;
                public SpectatorConnectionInfo[] spectators;
                public List<PlayersGroup> groups;

                public Result() { }

                /// <summary>
                /// Rebuilds a result from a history record, with one PlayerConnectionInfo per
                /// history player in the same order. spectators and groups stay null.
                /// </summary>
                public Result(HistoryListTO.HistoryItem historyItem) {
                    mapId = historyItem.mapId;
                    mode = (Mode)(byte)historyItem.mode;
                    winMode = (ModType)(byte)historyItem.winMode;
                    conditions = historyItem.conditions;
                    players = historyItem.players.Length;
                    roomId = historyItem.matchId;
                    connectedPlayers = new PlayerConnectionInfo[players];
                    for (int i = 0; i < players; i++) {
                        connectedPlayers[i] = new PlayerConnectionInfo(historyItem.players[i]);
                    }
                }

                public class SpectatorConnectionInfo {
                    public long id;
                    public string name;
                }

                /// <summary>
                /// One slot in a match: who fills it (user), its color and team (info), and
                /// custom-room state (custom).
                /// </summary>
                public class PlayerConnectionInfo {
                    public bool isBot;
                    public UserInfo user;
                    public PlayerInfo info;
                    public CustomInfo custom;

#region Initializers

                    public PlayerConnectionInfo() { }
                    /// <summary>
                    /// Entry for a human player built from a profile. UserInfo decides the hero and
                    /// level when heroId or heroLevel is 0.
                    /// </summary>
                    public PlayerConnectionInfo(IProfile profile, PlayerColor color, Team team, int heroId, int heroLevel, int skinIndex, int skinBuildingIndex) {
                        isBot = false;
                        user = new UserInfo(profile, heroId, heroLevel, skinIndex, skinBuildingIndex);
                        info = new PlayerInfo(color, team);
                    }
                    public PlayerConnectionInfo(HistoryListTO.HistoryItem.Player player) {
                        isBot = false;
                        user = new UserInfo(player);
                        info = player.playerInfo;
                    }

                    /// <summary>
                    /// Bot entry. The user data comes from a bot generated from botFriendInfo, and
                    /// UserInfo fills the hero level from that bot's hero item because 0 is passed.
                    /// The id is then replaced with the userId of the first BotFriendInfo whose
                    /// complexity matches; AIComplexity.Any accepts the first entry found. isBot
                    /// stays false here, and FillByDefault sets it afterwards.
                    /// </summary>
                    public PlayerConnectionInfo(PlayerColor color, Team team, AIComplexity aiComplexity, BotFriendInfo botFriendInfo) {
                        isBot = false;
                        var botFriendInfoWithAiComplexity = DatabaseManager.GetFilteredFirst<BotFriendInfo>(x => aiComplexity == AIComplexity.Any || aiComplexity == x.aiComplexity);
                        var botInfo = UsersManager.GetGeneratedBotInfo(botFriendInfo);
                        user = new UserInfo(botInfo, botInfo.heroClientId, 0, 0, 0);
                        user.id = botFriendInfoWithAiComplexity.data.userId;
                        info = new PlayerInfo(color, team);
                    }

                    public PlayerConnectionInfo(UserInfo userInfo, PlayerColor color, Team team) {
                        isBot = false;
                        user = userInfo;
                        info = new PlayerInfo(color, team);
                    }

#endregion Initializers

                    /// <summary>
                    /// For bots, finds the BotFriendInfo whose userId equals user.id, which is the
                    /// id the bot constructor stored. Non-bots report AIComplexity.Any.
                    /// </summary>
                    public AIComplexity GetAIComplexity() {
                        if (isBot) {
                            var botInfo = DatabaseManager.GetFilteredFirst<BotFriendInfo>(x => x.data.userId == user.id);
                            return botInfo.aiComplexity;
                        } else {
                            return AIComplexity.Any;
                        }
                    }

                    /// <summary>
                    /// Public identity and chosen hero of a player, carried inside Result and
                    /// SlotInvite.
                    /// </summary>
                    [Serializable]
                    public class UserInfo {
                        public long id;
                        public string platformId;
                        public string name;
                        public int avatarIndex;
                        public int avatarBorderIndex;
                        public ProfileResponseTO.HeroClientTO hero;

#region Initializers

                        public UserInfo() { }
                        /// <summary>
                        /// A heroId of 0 picks the profile's current hero, and a heroLevel of 0
                        /// takes that hero item's level. For example, heroId 0 with heroLevel 0
                        /// copies both from the profile. The skin indices are used as given.
                        /// </summary>
                        public UserInfo(IProfile profile, int heroId, int heroLevel, int skinIndex, int skinBuildingIndex) {
                            id = profile.serverUserId;
                            platformId = profile.id;
                            name = profile.userName;
                            avatarIndex = profile.avatarIndex;
                            avatarBorderIndex = profile.avatarBorderIndex;
                            if (heroId == 0)
                                heroId = profile.heroClientId;
                            var hero = profile.GetHeroItem(heroId);
                            if (heroLevel == 0)
                                heroLevel = hero.level;
                            this.hero = new ProfileResponseTO.HeroClientTO() {
                                clientId = hero.info.clientId,
                                skinIndex = skinIndex,
                                skinBuildingIndex = skinBuildingIndex,
                                level = heroLevel,
                            };
                        }

                        /// <summary>
                        /// Bot variant. The hero gets a fresh statistics object and skin indices of
                        /// 0, and platformId is not set.
                        /// </summary>
                        public UserInfo(IBotProfile botInfo, int heroId, int heroLevel) {
                            id = botInfo.serverUserId;
                            name = botInfo.userName;
                            avatarIndex = botInfo.avatarIndex;
                            avatarBorderIndex = botInfo.avatarBorderIndex;
                            this.hero = new ProfileResponseTO.HeroClientTO() {
                                clientId = heroId,
                                stat = new ProfileResponseTO.StatisticTO(),
                                skinIndex = 0,
                                skinBuildingIndex = 0,
                                level = heroLevel,
                            };
                        }

                        /// <summary>
                        /// When the history player has no userInfo, id, name and avatar fields keep
                        /// their defaults of 0 and null. The hero fields are always taken from the
                        /// record.
                        /// </summary>
                        public UserInfo(HistoryListTO.HistoryItem.Player player) {
                            if (player.userInfo != null) {
                                id = player.userInfo.userId;
                                name = player.userInfo.name;
                                avatarIndex = player.userInfo.avatarIndex;
                                avatarBorderIndex = player.userInfo.avatarBorderIndex;
                            }
                            this.hero = new ProfileResponseTO.HeroClientTO() {
                                clientId = player.heroClientId,
                                skinIndex = player.skinIndex,
                                skinBuildingIndex = player.skinBuildingIndex,
                                level = player.heroLevel,
                            };
                        }

#endregion Initializers


                        public void Update() {

                        }
                    }

                    /// <summary>
                    /// Color and team are stored as ints cast from their byte enum values, which
                    /// keeps them as plain numbers in JSON.
                    /// </summary>
                    public class PlayerInfo {
                        public int color;
                        public int team;

#region Initializers

                        public PlayerInfo() { }
                        public PlayerInfo(PlayerColor color, Team team) {
                            this.color = (byte)color;
                            this.team = (byte)team;
                        }

#endregion Initializers

                        /// <summary>
                        /// Reads back only the low byte, mirroring the constructor's byte cast.
                        /// </summary>
                        public PlayerColor GetColor() {
                            return (PlayerColor)(byte)color;
                        }
                    }

                    /// <summary>
                    /// Custom-room state of a slot: the invited user's identity plus ready and like
                    /// flags.
                    /// </summary>
                    public class CustomInfo {
                        public long invitedUserId;
                        public string invitedUsername;
                        public int invitedAvatarIndex;
                        public int invitedAvatarBorderIndex;
                        public bool isReady;
                        public bool isLike;

                        public CustomInfo() { }
                    }
                }
            }

            /// <summary>
            /// Body of the Spectate message, naming the room to watch.
            /// </summary>
            public class SpectateTO {
                public long roomId;

                public SpectateTO() { }
            }

            /// <summary>
            /// Server answer to a spectate request, delivered through onSpectateJoin, with an error
            /// text.
            /// </summary>
            public class SpectateJoinTO {
                public string error;

                public SpectateJoinTO() { }
            }

            public class CustomJoined {
                public string roomId;

                public CustomJoined() { }
            }

            /// <summary>
            /// Body sent by CustomUpdate. Each nested object describes one kind of room change: map
            /// choice, slot invite, slot drop, or swapping two slots by index.
            /// </summary>
            public class CustomUpdate {
                public Map map;
                public SlotInvite invite;
                public SlotDrop drop;
                public SlotSwap swap;

                public CustomUpdate() { }

                public class Map {
                    public int mapId;
                    public int mode;
                    public int winMode;

                    public Map() { }
                }

                /// <summary>
                /// Invite for slot idx, either of a user by id, name or custom id, or of a bot
                /// described by botInfo.
                /// </summary>
                public class SlotInvite {
                    public int idx;

                    public bool isBot;
                    public long invitedUserId;
                    public string invitedUsername;
                    public string invitedCustomUserId;
                    public Result.PlayerConnectionInfo.UserInfo botInfo;

                    public SlotInvite() { }
                }

                public class SlotDrop {
                    public int idx;

                    public SlotDrop() { }
                }

                public class SlotSwap {
                    public int idx1;
                    public int idx2;

                    public SlotSwap() { }
                }
            }
        }

        /// <summary>
        /// Shared timeout record that GetNetworkTimeout hands out. rtt is refreshed from the
        /// time-sync client on every call, and limit follows setReceiveTimeout.
        /// </summary>
        public class NetworkTimeout {
            public long rtt;    // Round trip time (ms)
            public long limit;
        }

        /// <summary>
        /// One instance for the manager's lifetime. Callers of GetNetworkTimeout receive this same
        /// object, so they see later changes.
        /// </summary>
        private NetworkTimeout netTimeout = new NetworkTimeout();

        /// <summary>
        /// Estimated offset between the server's clock and the sent timestamps, taken from the
        /// fastest ping seen. Being static, it and minPing survive ResetNetwork.
        /// </summary>
        private static long clientOffset = 0;
        /// <summary>
        /// Smallest round trip measured so far. The initial 10000 makes the first onPing reply
        /// under 10000 set both values.
        /// </summary>
        private static long minPing = 10000;

        private Action onDisconnectFromServer;
        private Action<long, long> onPing;
        private Action<long, long> onPingT;
        private Action onConnected;
        private Action<Matching.Result> onUpdate;
        private Action onReadyToCountdown;
        private Action<Matching.CustomJoined> onCustomJoin;
        private Action<IResponse> onCustomJoinFailed;
        private Action<Matching.Result> onReady;
        private Action<ProgressData> onProgressUpdate;
        private Action<LoadedTO> onProgressReady;
        private Action<long> onSetLoaded;
        /// <summary>
        /// Starts as a no-op handler. SetupNetwork replaces it with the RPC packet handler, and
        /// CleanUp sets it to null, which ProcessMessage checks before calling.
        /// </summary>
        private Action<byte[]> onNotifyGame = bytes => { /* Found empty callback! */ };
        private Action<Battle.BattleDropTO> onBattleDrop;
        private Action<HistoryListTO.HistoryItem> onEndGame;
        private Action onVictory;
        private Action onClose;
        private Action<int> onPlayerDisconnected;
        private Action<Player> onSkillUsed;
        private Action<Player> onSkillReverted;
        private Action<Matching.SpectateJoinTO> onSpectateJoin;
        private Action onSync;
        private Action<SyncComplete> onSyncComplete;

        /// <summary>
        /// Loading progress per player, sent in Match.onProgressUpdate or faked by
        /// GetTestProgressData.
        /// </summary>
        public class ProgressData {
            public Item[] items;

            public class Item {
                public long userId;
                public float value;
                public bool connected;
            }
        }

        /// <summary>
        /// Carries the game start time delivered when every player has loaded.
        /// </summary>
        public class LoadedTO {
            public long gameStartTime;

            public LoadedTO() { }

            public LoadedTO(long gameStartTime) {
                this.gameStartTime = gameStartTime;
            }
        }

        /// <summary>
        /// Reply to MatchReconnect. error reports a failed sync.
        /// </summary>
        public class SyncComplete {
            public string error;
        }

        private TcpConnector tcp;

        /// <summary>
        /// Set by Match, CustomCreate and CustomJoin before they branch. IsEmulator and IsRealMatch
        /// dereference it, so one of those calls, or EndGame, must run first.
        /// </summary>
        public Matching.Parameters lastMatchingParameters;
        /// <summary>
        /// Latest matching result. The update and ready wrappers, TestMatchLoaded and
        /// SetMatchingResult write it, and Ready and GetTestProgressData read it.
        /// </summary>
        private Matching.Result lastResult;
        private List<PlayersGroup> lastResultGroups;

        /// <summary>
        /// Adds the TCP component to this game object and installs logging ping handlers before
        /// base initialization continues. Ping, SetOnPingT and CleanUp later replace or clear these
        /// handlers.
        /// </summary>
        public override IEnumerator InitializeLate(Action callback) {
            tcp = gameObject.AddComponent<TcpConnector>();
            // s is the sent time and r is the server time, both in milliseconds. p is the round
            // trip and d is the offset estimate. Example: s 1000, r 1040, arrival 1100 give p 100
            // and d 1000 + 50 - 1040 = 10.
            onPing = (s, r) => {
                var now = DateTimeToJavaTimeStamp(DateTime.UtcNow);
                Debug.Log($"M {now}: {s}, {r} :p {now - s} :d {s + (now - s) / 2 - r}");
            };
            // Same arithmetic as onPing, but in DateTime ticks of 100 ns rather than milliseconds.
            onPingT = (s, r) => {
                var now = DateTime.UtcNow.Ticks;
                Debug.Log($"M {now}: {s}, {r} :p {now - s} :d {s + (now - s) / 2 - r}");
            };
            return base.InitializeLate(callback);
        }

        /// <summary>
        /// Routes onNotifyGame payloads to NetworkRPC. SubscribeProgressReceived calls this once
        /// all players are ready.
        /// </summary>
        public void SetupNetwork() {
            SetOnNotifyGame(data => NetworkRPC.OnRPCPacket(data));
        }

        /// <summary>
        /// Clears every registered network object and restarts id counting, so the next object in
        /// each group gets id 1 again. It also resets time sync. ping offsets and minPing are left
        /// as they are.
        /// </summary>
        public void ResetNetwork() {
            netTimeout.rtt = 0;
            networkMap.Clear();
            networkCounters.Clear();
            BaseManager<NetworkManager>.instance.timeSyncClient.Reset();
        }

        /// <summary>
        /// Hands out the next id in the group, stamps group and id on the object, and then adds it
        /// to the map. The ushort counter wraps from 65535 to 0. If an id still in use comes round
        /// again, Dictionary.Add throws on the duplicate key.
        /// </summary>
        public void RegisterNetworkObject(INetworkObject networkObject, NetworkGroup networkGroup) {
            ushort counter;
            if (networkCounters.TryGetValue(networkGroup, out counter)) {
                networkCounters[networkGroup] = ++counter;
            } else {
                networkCounters.Add(networkGroup, ++counter);
            }
            networkObject.networkGroup = networkGroup;
            networkObject.networkId = counter;
            AddNetworkObject(networkObject);
        }

        /// <summary>
        /// Removes by the group and id currently stored on the object, so these must not change
        /// between registering and unregistering.
        /// </summary>
        public void UnregisterNetworkObject(INetworkObject networkObject) {
            RemoveNetworkObject(networkObject);
        }

        private int GetNetworkKey(INetworkObject networkObject) {
            return GetNetworkKey(networkObject.networkGroup, networkObject.networkId);
        }

        /// <summary>
        /// The group byte goes above bit 16 and the id fills the low 16 bits. Example: group 2 with
        /// id 5 gives (2 &lt;&lt; 16) | 5 = 131077.
        /// </summary>
        private int GetNetworkKey(NetworkGroup networkGroup, ushort networkId) {
            return ((byte)networkGroup << 16) | (networkId & 0xFFFF);
        }

        private void AddNetworkObject(INetworkObject networkObject) {
            var key = GetNetworkKey(networkObject);
            networkMap.Add(key, networkObject);
        }

        private void RemoveNetworkObject(INetworkObject networkObject) {
            var key = GetNetworkKey(networkObject);
            networkMap.Remove(key);
        }

        /// <summary>
        /// Looks in the default group, whose value is 0, so the key equals the id itself.
        /// </summary>
        public INetworkObject FindNetworkObject(ushort networkId) {
            return FindNetworkObject(default(NetworkGroup), networkId);
        }

        /// <summary>
        /// Returns null when nothing is registered under the key.
        /// </summary>
        public INetworkObject FindNetworkObject(NetworkGroup networkGroup, ushort networkId) {
            var key = GetNetworkKey(networkGroup, networkId);
            INetworkObject networkObject;
            if (networkMap.TryGetValue(key, out networkObject)) {
                return networkObject;
            }
            return null;
        }

        /// <summary>
        /// Unity calls this on quit. It closes the TCP connector if one was added and logs whether
        /// it still reports a connection.
        /// </summary>
        public void OnApplicationQuit() {
            if (tcp != null) {
                tcp.Close();
                Debug.Log($"Closing tcp, isconnected: {tcp.IsConnected()}");
            } else {
                Debug.Log("tcp is null");
            }
        }

        /// <summary>
        /// False before the singleton exists or before InitializeLate has added the connector.
        /// </summary>
        public static bool IsConnected() {
            return instance != null && instance.tcp != null && instance.tcp.IsConnected();
        }

        public void Update() {
        }

        /// <summary>
        /// Forces a disconnect once the time-sync client reports a ping response delay of 8000 or
        /// more. It does nothing with no current battle, while a battle is restoring, or when
        /// already disconnected.
        /// </summary>
        private void UpdatePingResponseTimeout() {
            if (Battle.current == null || Battle.current.isRestoring) {
                return;
            }
            if (!IsConnected()) {
                return;
            }
            var timeSyncClient = BaseManager<NetworkManager>.instance.timeSyncClient;
            if (timeSyncClient.GetPingResponseDelay() < 8000) {
                return;
            }
            instance.tcp.Disconnect();
        }

        /// <summary>
        /// Converts milliseconds since the epoch to local time. 1000 gives one second past the
        /// epoch, shown in the local zone.
        /// </summary>
        public static DateTime JavaTimeStampToDateTime(long javaTimeStamp) {
            return dtEpoch.AddMilliseconds(javaTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// Converts to UTC first, then truncates ticks to whole milliseconds. One second after the
        /// epoch gives 1000, and 1.5 ms gives 1.
        /// </summary>
        public static long DateTimeToJavaTimeStamp(DateTime dateTime) {
            var ticks = dateTime.ToUniversalTime().Ticks - dtEpoch.Ticks;
            return ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Refreshes rtt from the last measured round trip and returns the shared record.
        /// </summary>
        public static NetworkTimeout GetNetworkTimeout() {
            instance.netTimeout.rtt = BaseManager<NetworkManager>.instance.timeSyncClient.GetLastRTT();
            return instance.netTimeout;
        }

        /// <summary>
        /// Keeps the limit in netTimeout in step with the value passed to the connector. The flow
        /// uses 60000 on Connect, 15000 after Match.onReady and 10000 after onSetLoaded.
        /// </summary>
        public void setReceiveTimeout(int timeout) {
            netTimeout.limit = timeout;
            tcp.setReceiveTimeout(timeout);
        }

        /// <summary>
        /// Host and port of the last Connect call, including emulator calls that open no socket.
        /// </summary>
        public static string lastConnectedHost {
            get;
            private set;
        }

        public static int lastConnectedPort {
            get;
            private set;
        }

        /// <summary>
        /// Uses the game host and port held by UsersManager.
        /// </summary>
        public static void Connect(Matching.Parameters parameters, Action onConnected, Action onDisconnectFromServer) {
            Connect(UsersManager.instance.GetGameHost(), UsersManager.instance.GetGamePort(), parameters, onConnected, onDisconnectFromServer);
        }

        /// <summary>
        /// Connects again after a 0.5 second delay in a coroutine. A Disconnect before then stops
        /// the pending attempt through StopAllCoroutines.
        /// </summary>
        public static void TryReconnect(string host, int port, Matching.Parameters parameters, Action onConnected, Action onDisconnectFromServer) {
            instance.StartCoroutine(instance.OnReconnect(host, port, parameters, onConnected, onDisconnectFromServer));
        }

        private IEnumerator OnReconnect(string host, int port, Matching.Parameters parameters, Action onConnected, Action onDisconnectFromServer) {
            yield return new WaitForSeconds(0.5f);
            Connect(host, port, parameters, onConnected, onDisconnectFromServer);
        }

        /// <summary>
        /// Records the address and the disconnect handler. In emulator mode onConnected runs at
        /// once and no socket is opened. Otherwise onConnected waits for the server's Connected
        /// message.
        /// </summary>
        public static void Connect(string host, int port, Matching.Parameters parameters, Action onConnected, Action onDisconnectFromServer) {
            Debug.Log("MM.Connecting");
            lastConnectedHost = host;
            lastConnectedPort = port;
            instance.onDisconnectFromServer = onDisconnectFromServer;
            if (parameters.emulator) {
                onConnected();
            } else {
                instance.onConnected = onConnected;
                instance.tcp.Connect(host, port);
                instance.setReceiveTimeout(60000);
            }
        }

        /// <summary>
        /// Stops every coroutine of this manager, including reconnect and test-progress loops,
        /// clears network state, closes the socket, and only then runs the callback.
        /// </summary>
        public static void Disconnect(Action onDisconnected) {
            instance.StopAllCoroutines();
            instance.ResetNetwork();
            instance.tcp.Close();
            Debug.Log("MM.Disconnected");
            onDisconnected();
        }

        /// <summary>
        /// Drops every handler, so replies that arrive later are ignored by the null checks in
        /// ProcessMessage. onSyncComplete and onSpectateJoin are not cleared here; the
        /// onSyncComplete handler clears itself after one reply.
        /// </summary>
        public static void CleanUp() {
            instance.onDisconnectFromServer = null;
            instance.onPlayerDisconnected = null;
            instance.onPing = null;
            instance.onPingT = null;
            instance.onConnected = null;
            instance.onUpdate = null;
            instance.onReadyToCountdown = null;
            instance.onCustomJoin = null;
            instance.onCustomJoinFailed = null;
            instance.onReady = null;
            instance.onProgressUpdate = null;
            instance.onProgressReady = null;
            instance.onSetLoaded = null;
            instance.onNotifyGame = null;
            instance.onBattleDrop = null;
            instance.onEndGame = null;
            instance.onVictory = null;
            instance.onClose = null;
            instance.onSync = null;
            instance.onSkillUsed = null;
            instance.onSkillReverted = null;
        }

        public static void RejoinRoom(Action<Matching.CustomJoined> onCustomJoin, Action<IResponse> onFailed, Action<Matching.Result> onUpdate) {
        }

        /// <summary>
        /// Creates a custom room. In emulator mode it answers at once with a fixed room id.
        /// Otherwise it stores the join handler and a wrapped update handler that records
        /// lastResult, then sends the parameters.
        /// </summary>
        public static void CustomCreate(Matching.Parameters parameters, Action<Matching.CustomJoined> onCustomJoin, Action<Matching.Result> onUpdate) {
            // Must be assigned before IsEmulator, which reads these parameters.
            instance.lastMatchingParameters = parameters;
            if (IsEmulator()) {
                onCustomJoin(new Matching.CustomJoined() {
                    roomId = "test",
                });
            } else {
                instance.onCustomJoin = onCustomJoin;
                instance.onUpdate = r => {
                    instance.lastResult = r;
                    onUpdate(r);
                };
                var matchMsg = JSON.Serialize(parameters);
                instance.tcp.SendData(new Message("Custom.Create", matchMsg));
            }
        }

        /// <summary>
        /// Like CustomCreate, but also registers a failure handler for Custom.onJoinFailed.
        /// </summary>
        public static void CustomJoin(Matching.Parameters parameters, Action<Matching.CustomJoined> onCustomJoin, Action<IResponse> onFailed, Action<Matching.Result> onUpdate) {
            instance.lastMatchingParameters = parameters;
            if (IsEmulator()) {
                onCustomJoin(new Matching.CustomJoined() {
                    roomId = "test",
                });
            } else {
                instance.onCustomJoinFailed = onFailed;
                // A successful join clears the failure handler, so a later failure message no
                // longer reaches the caller.
                instance.onCustomJoin = r => {
                    instance.onCustomJoinFailed = null;
                    onCustomJoin(r);
                };
                instance.onUpdate = r => {
                    instance.lastResult = r;
                    onUpdate(r);
                };
                var matchMsg = JSON.Serialize(parameters);
                instance.tcp.SendData(new Message("Custom.Join", matchMsg));
            }
        }

        /// <summary>
        /// Joins a room as a spectator. Update and ready results are recorded in lastResult.
        /// lastMatchingParameters is not touched.
        /// </summary>
        public static void Spectate(long roomId, Action<Matching.SpectateJoinTO> onSpectateJoin, Action<Matching.Result> onUpdate, Action<Matching.Result> onReady) {
            instance.onSpectateJoin = onSpectateJoin;
            instance.onUpdate = r => {
                instance.lastResult = r;
                onUpdate(r);
            };
            instance.onReady = r => {
                instance.lastResult = r;
                onReady(r);
            };

            // Empty handlers so that progress, end-game and close messages for the watched match
            // are consumed without effect.
            instance.onProgressUpdate = r => { /* Found empty callback! */ };
            instance.onProgressReady = r => { /* Found empty callback! */ };
            instance.onEndGame = r => { /* Found empty callback! */ };
            instance.onClose = () => { /* Found empty callback! */ };

            var matchMsg = JSON.Serialize(new Matching.SpectateTO {
                roomId = roomId,
            });
            instance.tcp.SendData(new Message("Spectate", matchMsg));
        }

        public static void InviteSpectator(SpectatorInviteTO to) {
            var matchMsg = JSON.Serialize(to);
            instance.tcp.SendData(new Message("InviteSpectator", matchMsg));
        }

        /// <summary>
        /// Sends a room change. Only the sender's request is made here; the resulting room state
        /// arrives later through the onUpdate handler.
        /// </summary>
        public static void CustomUpdate(Matching.CustomUpdate update) {
            var matchMsg = JSON.Serialize(update);
            instance.tcp.SendData(new Message("Custom.Update", matchMsg));
        }

        public static void CustomUpdateHero(int heroId) {
            var json = JSON.Serialize(heroId);
            instance.tcp.SendData(new Message("Custom.UpdateHero", json));
        }

        public static void CustomUpdateReady(bool value) {
            var json = JSON.Serialize(value);
            instance.tcp.SendData(new Message("Custom.UpdateReady", json));
        }

        /// <summary>
        /// Lets other code push a result through the current update handler. With the wrappers
        /// installed by matching calls, this also updates lastResult. It does nothing when no
        /// handler is set.
        /// </summary>
        public static void RaiseUpdate(Matching.Result result) {
            if (instance.onUpdate != null) {
                instance.onUpdate(result);
            }
        }

        /// <summary>
        /// Starts matching. The emulator path builds a result locally. Otherwise updates arrive in
        /// Match.onUpdate and the countdown signal in Match.onReadyToCountdown.
        /// </summary>
        public static void Match(Matching.Parameters parameters, Action<Matching.Result> onUpdate, Action onReadyToCountdown) {
            instance.lastMatchingParameters = parameters;
            if (IsEmulator()) {
                instance.TestMatch(parameters, onUpdate, onReadyToCountdown);
            } else {
                instance.onUpdate = r => {
                    instance.lastResult = r;
                    onUpdate(r);
                };
                instance.onReadyToCountdown = onReadyToCountdown;
                var matchMsg = JSON.Serialize(parameters);
                instance.tcp.SendData(new Message("Match", matchMsg));
            }
        }

        /// <summary>
        /// Sends reconnect data. The single reply goes to onSynced and is then cleared.
        /// </summary>
        public static void MatchReconnect(ReconnectTO reconnectTo, Action<SyncComplete> onSynced) {
            instance.onSyncComplete = onSynced;
            var matchMsg = JSON.Serialize(reconnectTo);
            instance.tcp.SendData(new Message("MatchReconnect", matchMsg));
        }

        public static bool IsRealMatch() {
            return instance.lastMatchingParameters.real;
        }

        public static bool IsEmulator() {
            return instance.lastMatchingParameters.emulator;
        }

        /// <summary>
        /// Uses the requested map when mapId is positive, otherwise a random multiplayer map. If
        /// loading fails, the disconnect handler set by Connect is called.
        /// </summary>
        private void TestMatch(Matching.Parameters parameters, Action<Matching.Result> onUpdate, Action onReadyToCountdown) {
            var mapId = parameters.mapId > 0 ? parameters.mapId : MapsManager.instance.GetRandomMultiplayerMapId();
            MapsManager.instance.LoadMap(mapId, mapInfo => {
                StartCoroutine(TestMatchLoaded(mapInfo, parameters, onUpdate, onReadyToCountdown));
            }, () => {
                instance.onDisconnectFromServer();
            });
        }

        /// <summary>
        /// Builds a local matching result for a loaded map. It then yields once, so that onUpdate
        /// and onReadyToCountdown run on a later frame of the coroutine.
        /// </summary>
        private IEnumerator<byte> TestMatchLoaded(MapBaseInfo mapInfo, Matching.Parameters parameters, Action<Matching.Result> onUpdate, Action onReadyToCountdown) {
            var allMapPlayers = mapInfo.GetPlayers();
            lastResult = new Matching.Result();
            lastResult.mapId = mapInfo.mapId;
            lastResult.players = allMapPlayers.Count;
            bool isFFA = ((ModeFlags)mapInfo.preferences.modes & ModeFlags.FFA) != 0;
            bool isCOOP = ((ModeFlags)mapInfo.preferences.modes & ModeFlags.COOP) != 0;
            // A map allowing both FFA and COOP picks one at random. Range(0, 2) returns 0 or 1,
            // giving a 50/50 split. A map allowing only one uses it, and one allowing neither
            // falls back to FFA.
            if(isFFA && isCOOP) {
                var ffa = UnityEngine.Random.Range(0, 2) == 0;
                lastResult.mode = ffa ? Mode.FFA : Mode.COOP;
            } else {
                lastResult.mode = isCOOP ? Mode.COOP : Mode.FFA;
            }
            var mode = (Battle.Mode)(byte)parameters.mode;
            // Lists the win types present both in the requested win mode bits and in the map's
            // game mode bits, excluding Any. The enum values are unboxed to byte here.
            var winModes = Enum.GetValues(typeof(ModType))
                .Cast<byte>()
                .Where(x => (x & parameters.winMode) != 0 && x != (byte)ModType.Any && (((byte)mapInfo.preferences.gameMode & x) != 0))
                .ToList();
            // Picks one of the allowed types at random. If none is allowed, for example when the
            // request and the map share no bits, it uses TowerDestroy.
            lastResult.winMode = (ModType)(winModes.Count == 0 ? (byte)ModType.TowerDestroy : winModes[UnityEngine.Random.Range(0, winModes.Count)]);

            UnityEngine.Debug.Log($"Mode choosed: {lastResult.mode}");
            UnityEngine.Debug.Log($"WinMode choosed: {lastResult.winMode}");

            UnityEngine.Debug.Log($"Skins choosed: {parameters.heroSkinIndex}, {parameters.heroSkinBuildingIndex}");
            for (int i = 0; i < parameters.heroInfos.Count; i++) {
                UnityEngine.Debug.Log($"Skins choosed: {parameters.heroInfos[i].heroSkinIndex}, {parameters.heroInfos[i].heroSkinBuildingIndex}");
            }
            
            lastResult.connectedPlayers = new Matching.Result.PlayerConnectionInfo[allMapPlayers.Count];

            // Fills the array allocated above and returns that same array.
            lastResult.connectedPlayers = FillByDefault(parameters, allMapPlayers, lastResult.connectedPlayers);

            // Shuffles the entries in emulator matches unless the requested mode has the Random or
            // Draw bit. Each entry keeps its own color and team.
            if (((byte)mode & (byte)Battle.Mode.Random) == 0 && parameters.emulator && ((byte)mode & (byte)Battle.Mode.Draw) == 0)
                lastResult.connectedPlayers.Shuffle();
            yield return 0;
            onUpdate(lastResult);
            onReadyToCountdown();
        }

        /// <summary>
        /// Fills one connection entry per map player slot, at the same indexes. The slot at
        /// playerIndex becomes the local profile with the hero chosen in parameters, and every
        /// other slot becomes a bot.
        /// </summary>
        public static Matching.Result.PlayerConnectionInfo[] FillByDefault(Matching.Parameters parameters, List<MapPlayersModule.PlayerInfo> mapPlayers, Matching.Result.PlayerConnectionInfo[] connectedPlayers) {
            int playerIndex = 0;
            // In a custom room the local player takes their own slot's index. Otherwise a random
            // slot not marked botOnly is chosen.
            if (CustomGameManager.IsInRoom()) {
                var room = CustomGameManager.GetRoom();
                playerIndex = room.GetSlotIndex(room.GetMySlot());
            } else {
                // If every slot is botOnly, Range(0, 0) returns 0 and indexing the empty list
                // throws.
                var playersWithNonZeroTeam = mapPlayers.Where(x => !x.botOnly).ToList();
                var randomPlayerWithNonZeroTeamIndex = UnityEngine.Random.Range(0, playersWithNonZeroTeam.Count);
                playerIndex = Array.IndexOf(mapPlayers.ToArray(), playersWithNonZeroTeam[randomPlayerWithNonZeroTeamIndex]);
            }

            for (int i = 0; i < mapPlayers.Count; i++) {
                var playerInfo = mapPlayers[i];
                var color = playerInfo.player.color;
                var team = playerInfo.team;
                var aiComplexity = parameters.GetAIComplexity();

                // In a room, a slot whose user id is negative overrides the requested AI
                // complexity with the one AIManager maps from that id.
                if (CustomGameManager.IsInRoom()) {
                    var room = CustomGameManager.GetRoom();
                    var slot = room.GetSlot(i);
                    if (slot.userInfo.id < 0) {
                        aiComplexity = AIManager.GetAIComplexityById(slot.userInfo.id);
                    }
                }

                if (playerIndex == i) {
                    connectedPlayers[i] = new Matching.Result.PlayerConnectionInfo(SocialUtils.GetActive().GetLocalProfile(), color, team, parameters.heroClientId, parameters.heroLevel, parameters.heroSkinIndex, parameters.heroSkinBuildingIndex);
                } else {
                    connectedPlayers[i] = new Matching.Result.PlayerConnectionInfo(color, team, aiComplexity, playerInfo.botInfo);
                    // The bot constructor sets isBot to false, so it is switched on here.
                    connectedPlayers[i].isBot = true;
                }
            }
            return connectedPlayers;
        }

        /// <summary>
        /// Signals readiness. The reply's result is stored in lastResult before reaching callback0.
        /// In emulator mode the callback runs at once with the current lastResult.
        /// </summary>
        public static void Ready(Action<Matching.Result> callback0) {
            Debug.Log(">Ready");
            Action<Matching.Result> callback = (r) => {
                Debug.Log("<Ready.onReady");
                instance.lastResult = r;
                callback0(r);
            };
            if (IsEmulator()) {
                callback(instance.lastResult);
            } else {
                instance.onReady = callback;
                instance.tcp.SendData(new Message("Match.Ready", string.Empty));
            }
        }

        /// <summary>
        /// In emulator mode it invokes onProgressUpdate without a null check, so
        /// SubscribeProgressReceived must run first. Passing completed as true also ends the
        /// TestProgress wait.
        /// </summary>
        public static void SetProgress(float value, bool completed = false) {
            if (IsEmulator()) {
                instance.onProgressUpdate(instance.GetTestProgressData(value));
                instance.completedTestProgress = completed;
            } else {
                var matchMsg = JSON.Serialize(new SetProgressData {
                    value = value,
                    completed = completed,
                });
                instance.tcp.SendData(new Message("Match.SetProgress", matchMsg));
            }
        }

        private class SetProgressData {
            public float value;
            public bool completed;
        }

        /// <summary>
        /// Emulator-only flag. TestProgress polls it each frame until SetProgress sets it.
        /// </summary>
        public bool completedTestProgress = false;

        /// <summary>
        /// Registers progress handlers. When all players are ready, the network RPC hook is
        /// installed, the start time goes to the SetLoaded callback, and then onPlayersReady0 runs.
        /// Without a SetLoaded callback, neither of those two runs.
        /// </summary>
        public static void SubscribeProgressReceived(Action<ProgressData> onUpdate0, Action<LoadedTO> onPlayersReady0) {
            Action<ProgressData> onUpdate = pd => onUpdate0(pd);
            Action<LoadedTO> onPlayersReady = to => {
                instance.SetupNetwork();
                if (instance.onSetLoaded != null) {
                    instance.onSetLoaded(to.gameStartTime);
                    onPlayersReady0(to);
                }
            };
            if (IsEmulator()) {
                instance.completedTestProgress = false;
                instance.onProgressUpdate = onUpdate;
                instance.StartCoroutine(instance.TestProgress(onUpdate, onPlayersReady));
            } else {
                instance.onProgressUpdate = onUpdate;
                instance.onProgressReady = onPlayersReady;
                instance.tcp.SendData(new Message("SubscribeProgressReceived", string.Empty));
            }
        }

        /// <summary>
        /// Waits one frame at a time until SetProgress reports completion. It then takes the start
        /// time from the current battle, with the gameplay timeout unless withoutGameplayTimeout is
        /// set.
        /// </summary>
        private IEnumerator<byte> TestProgress(Action<ProgressData> onUpdate, Action<LoadedTO> onPlayersReady) {
            while (!instance.completedTestProgress) {
                yield return 0;
            }
            onPlayersReady(new LoadedTO(Battle.current.GetTimeToMatchStart(!lastMatchingParameters.withoutGameplayTimeout)));
        }

        /// <summary>
        /// Reports the same progress value for every player in lastResult, all marked connected.
        /// </summary>
        private ProgressData GetTestProgressData(float progress) {
            var result = new ProgressData();
            result.items = new ProgressData.Item[lastResult.connectedPlayers.Length];
            for (int i = 0; i < result.items.Length; i++) {
                var user = lastResult.connectedPlayers[i].user;
                result.items[i] = new ProgressData.Item();
                result.items[i].userId = user.id;
                result.items[i].connected = true;
                result.items[i].value = progress;
            }
            return result;
        }

        /// <summary>
        /// Stores the start-time callback used by both the onSetLoaded message and the
        /// players-ready path of SubscribeProgressReceived.
        /// </summary>
        public static void SetLoaded(Action<long> callback) {
            instance.onSetLoaded = callback;
        }

        /// <summary>
        /// Sends battle results. The history item that comes back goes to onEndGame0. In emulator
        /// mode the item is built locally with battleType 0, and onBattleDrop is never called.
        /// </summary>
        public static void EndGame(Battle.Results results, Action<Battle.BattleDropTO> onBattleDrop, Action<HistoryListTO.HistoryItem> onEndGame0) {
            Debug.Log(">BattleResults");
            // Clears the disconnect handler before passing the results on, so a disconnect after
            // the game has ended is not reported.
            Action<HistoryListTO.HistoryItem> onEndGame = r => {
                instance.onDisconnectFromServer = null;
                Debug.Log("<onBattleResults");
                onEndGame0(r);
            };
            // Without prior matching parameters, a default object is used, which has emulator
            // false and so takes the server path.
            if (instance.lastMatchingParameters == null) {
                instance.lastMatchingParameters = new Matching.Parameters();
            }
            if (IsEmulator()) {
                var result = new HistoryListTO.HistoryItem(results);
                result.battleType = 0;
                onEndGame(result);
            } else {
                instance.onBattleDrop = onBattleDrop;
                instance.onEndGame = onEndGame;
                var matchMsg = JSON.Serialize<Battle.Results>(results);
                instance.tcp.SendData(new Message("BattleResults", matchMsg));
            }
        }

        public static void SetMatchingResult(Matching.Result result) {
            instance.lastResult = result;
        }

        public static Matching.Result GetMatchingResult() {
            return instance.lastResult;
        }

        /// <summary>
        /// Dispatches a server message by its func name. Each case deserializes the body as the
        /// type that message carries and calls the matching handler only if one is set. Unknown
        /// names are logged.
        /// </summary>
        public void ProcessMessage(Message msg) {
            if (BaseManager<NetworkManager>.instance.board.logTcp) {
                UnityEngine.Debug.Log("Process: " + msg.func + " " + msg.msg);
            }
            switch (msg.func) {
                case "onPing": {
                    if (onPing != null) {
                        // The body holds two longs: the sent time that was echoed back and the
                        // server's time.
                        var pingMsg = JSON.Deserialize<long[]>(msg.msg);
                        var t = BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime();
                        onPing(pingMsg[0], pingMsg[1]);
                        // The difference between debugTime and the echoed sent time is taken as
                        // the round trip. Only a new minimum updates the offset. Example: sent
                        // 1000, debugTime 1100, server 1040 give minPing 100 and clientOffset 1000
                        // + 50 - 1040 = 10.
                        if (minPing > msg.debugTime - pingMsg[0]) {
                            minPing = msg.debugTime - pingMsg[0];
                            clientOffset = pingMsg[0] + minPing / 2 - pingMsg[1];
                        }
                        if (BaseManager<NetworkManager>.instance.board.logTcp) {
                            UnityEngine.Debug.Log($"Ping: {t - pingMsg[0]}, {(msg.debugTime - pingMsg[0])}, {pingMsg[1] + clientOffset - pingMsg[0]}, {clientOffset}");
                        }
                    }
                    break;
                }
                case "onPingT": {
                    // Unlike onPing, the body is parsed even when no handler is set.
                    var pingTMsg = JSON.Deserialize<long[]>(msg.msg);
                    if (onPingT != null) {
                        onPingT(pingTMsg[0], pingTMsg[1]);
                    }
                    break;
                }
                case "Connected":
                    if (onConnected != null) {
                        onConnected();
                    }
                    break;
                case "Match.onUpdate": {
                    var updateMsg = JSON.Deserialize<Matching.Result>(msg.msg);
                    if (onUpdate != null) {
                        onUpdate(updateMsg);
                    }
                    break;
                }
                case "Match.onReadyToCountdown":
                    if (onReadyToCountdown != null) {
                        onReadyToCountdown();
                    }
                    break;
                case "Custom.onJoin": {
                    Debug.Log(msg.msg);
                    var joinMsg = JSON.Deserialize<Matching.CustomJoined>(msg.msg);
                    if (onCustomJoin != null) {
                        onCustomJoin(joinMsg);
                    }
                    break;
                }
                case "onSpectateJoin": {
                    Debug.Log(msg.msg);
                    var joinMsg = JSON.Deserialize<Matching.SpectateJoinTO>(msg.msg);
                    if (onSpectateJoin != null) {
                        onSpectateJoin(joinMsg);
                    }
                    break;
                }
                case "Custom.onJoinFailed": {
                    Debug.Log(msg.msg);
                    var joinMsg = JSON.Deserialize<ResponseData<ModelTO>>(msg.msg);
                    if (onCustomJoinFailed != null) {
                        onCustomJoinFailed(joinMsg);
                    }
                    break;
                }
                case "Match.onReady": {
                    var readyMsg = JSON.Deserialize<Matching.Result>(msg.msg);
                    // Set before the callback runs, so the shorter 15000 limit applies from here
                    // on.
                    setReceiveTimeout(15000);
                    if (onReady != null) {
                        onReady(readyMsg);
                    }
                    break;
                }
                case "Match.onProgressUpdate": {
                    var progressMsg = JSON.Deserialize<ProgressData>(msg.msg);
                    if (onProgressUpdate != null) {
                        onProgressUpdate(progressMsg);
                    }
                    break;
                }
                case "Match.onProgressReady": {
                    var progressReadyMsg = JSON.Deserialize<LoadedTO>(msg.msg);
                    if (onProgressReady != null) {
                        onProgressReady(progressReadyMsg);
                    }
                    break;
                }
                case "Int.onDisconnect":
                    Debug.Log("Int.onDisconnect");
                    if (onDisconnectFromServer != null) {
                        onDisconnectFromServer();
                    }
                    break;
                case "onSyncComplete": {
                    var to = JSON.Deserialize<SyncComplete>(msg.msg);
                    if (onSyncComplete != null) {
                        onSyncComplete(to);
                    }
                    // One-shot handler, cleared after each reply whether or not it was set.
                    onSyncComplete = null;
                    break;
                }
                case "onSetLoaded": {
                    var gameStartTime = JSON.Deserialize<long>(msg.msg);
                    // The limit drops to 10000 once loading is done.
                    setReceiveTimeout(10000);
                    if (onSetLoaded != null) {
                        onSetLoaded(gameStartTime);
                    }
                    break;
                }
                case "onNotifyGame": {
                    // Converts the string body back to bytes, the reverse of what NotifyGame does
                    // when sending.
                    var bytes = Message.StringToByteArray(msg.msg);
                    if (onNotifyGame != null) {
                        onNotifyGame(bytes);
                    }
                    break;
                }
                case "onBattleDrop": {
                    var to = JSON.Deserialize<Battle.BattleDropTO>(msg.msg);
                    if (onBattleDrop != null) {
                        onBattleDrop(to);
                    }
                    break;
                }
                case "onBattleResults": {
                    var to = JSON.Deserialize<HistoryListTO.HistoryItem>(msg.msg);
                    if (onEndGame != null) {
                        onEndGame(to);
                    }
                    break;
                }
                case "onPlayerDisconnected": {
                    var to = JSON.Deserialize<int>(msg.msg);
                    if (onPlayerDisconnected != null) {
                        onPlayerDisconnected(to);
                    }
                    break;
                }
                case "onVictory":
                    if (onVictory != null) {
                        onVictory();
                    }
                    break;
                case "onClose":
                    if (onClose != null) {
                        onClose();
                    }
                    break;
                case "onSync": {
                    var to = JSON.Deserialize<int[]>(msg.msg);
                    // Fires only while a sync is pending, meaning syncTick is above 0, and once
                    // the server's first value reaches it. Example: with syncTick 120, a value of
                    // 118 is ignored and 120 fires once.
                    if (onSync != null && syncTick > 0 && to[0] >= syncTick) {
                        // The handler is captured first because ResetSync nulls the field.
                        // Resetting before the call also lets the callback register a new sync
                        // without it being wiped.
                        var callback = onSync;
                        ResetSync();
                        callback();
                    }
                    break;
                }
                // Closes the connection through the connector's own Disconnect.
                case "Disconnected": {
                    UnityEngine.Debug.Log("Process: " + msg.func + " " + msg.msg);
                    if (instance.tcp != null) {
                        instance.tcp.Disconnect();
                    }
                    break;
                }
                default:
                    UnityEngine.Debug.Log("Unknown Message: " + msg.func);
                    break;
            }

        }

        /// <summary>
        /// Asks the time-sync client for its long-ping debug behavior.
        /// </summary>
        public static void DebugDisconnect() {
            BaseManager<NetworkManager>.instance.timeSyncClient.DebugLongPing();
        }

        public static void SetOnPingT(Action<long, long> onPingT) {
            instance.onPingT = onPingT;
        }

        public static void SetSkillCallbacks(Action<Player> onSkillUsed, Action<Player> onSkillReverted) {
            instance.onSkillUsed = onSkillUsed;
            instance.onSkillReverted = onSkillReverted;
        }

        /// <summary>
        /// Reports a skill use to the server with its tick and slot, then notifies the local
        /// listener with the owning player.
        /// </summary>
        public static void OnSkillUsed(Player owner, long tick, int slotIndex) {
            var msg = JSON.Serialize<SkillUseTO>(new SkillUseTO {
                slotIndex = slotIndex,
                tick = tick,
            });
            instance.tcp.SendData(new Message("SkillUsed", msg));
            if (instance.onSkillUsed != null) {
                instance.onSkillUsed(owner);
            }
        }

        /// <summary>
        /// Same as OnSkillUsed, but for reverting a skill use.
        /// </summary>
        public static void OnSkillReverted(Player owner, long tick, int slotIndex) {
            var msg = JSON.Serialize<SkillUseTO>(new SkillUseTO {
                slotIndex = slotIndex,
                tick = tick,
            });
            instance.tcp.SendData(new Message("SkillReverted", msg));
            if (instance.onSkillReverted != null) {
                instance.onSkillReverted(owner);
            }
        }

        /// <summary>
        /// Replaces the onPing handler with callback, so the onPing reply also updates minPing and
        /// clientOffset before any logging.
        /// </summary>
        public static void Ping(long currentMs, Action<long, long> callback) {
            instance.onPing = callback;
            var matchMsg = JSON.Serialize(currentMs);
            instance.tcp.SendData(new Message("Ping", matchMsg));
        }

        /// <summary>
        /// The reply comes back as onPingT and goes to whatever handler SetOnPingT installed.
        /// </summary>
        public static void PingT(long currentTicks) {
            Debug.Log(">PingT");
            var matchMsg = JSON.Serialize(currentTicks);
            instance.tcp.SendData(new Message("PingT", matchMsg));
        }

        /// <summary>
        /// The byte payload travels as a string through Message.ByteArrayToString.
        /// </summary>
        public static void NotifyGame(byte[] bytes) {
            var matchMsg = Message.ByteArrayToString(bytes);
            instance.tcp.SendData(new Message("NotifyGame", matchMsg));
        }

        public static void SetOnNotifyGame(Action<byte[]> onNotifyGame) {
            instance.onNotifyGame = onNotifyGame;
        }

        public static void SetOnDisconnectFromServer(Action callback) {
            instance.onDisconnectFromServer = callback;
        }

        /// <summary>
        /// The int from onPlayerDisconnected reaches callback0 after a log line.
        /// </summary>
        public static void SetOnPlayerDisconnected(Action<int> callback0) {
            Action<int> callback = color => {
                Debug.Log("<onPlayerDisconnected");
                callback0(color);
            };
            instance.onPlayerDisconnected = callback;
        }

        public static void ResetSetOnPlayerDisconnected() {
            instance.onPlayerDisconnected = null;
        }

        public static void SetOnVictory(Action onVictory0) {
            Action onVictory = () => {
                Debug.Log("<onVictory");
                onVictory0();
            };
            instance.onVictory = onVictory;
        }

        public static void SetOnGameClose(Action onClose0) {
            Action onClose = () => {
                Debug.Log("<onClose");
                onClose0();
            };
            instance.onClose = onClose;
        }

        /// <summary>
        /// Setting syncTick to 0 disables onSync handling until SetOnSync runs again.
        /// </summary>
        public static void ResetSync() {
            Debug.Log("~~~~ MultiplayerManager.ResetSync");
            instance.syncTick = 0;
            instance.onSync = null;
        }

        private int syncTick = 0;

        /// <summary>
        /// Waits for the server to reach syncTick. In emulator mode the callback runs at once.
        /// Otherwise the tick is sent in a Sync message, serialized with JSONT rather than JSON,
        /// and the onSync reply fires the callback.
        /// </summary>
        public static void SetOnSync(int syncTick, Action onSync0) {
            Debug.Log("~~~~ MultiplayerManager.SetOnSync");
            Action onSync = () => {
                Debug.Log("~~~~ Managers.Multiplayer.MultiplayerManager.SetOnSync.Callback1");
                Debug.Log("<onSync");
                onSync0();
            };
            if (IsEmulator()) {
                Debug.Log("~~~~ Managers.Multiplayer.MultiplayerManager.SetOnSync.Callback2");
                onSync();
            } else {
                instance.syncTick = syncTick;
                instance.onSync = onSync;
                var matchMsg = JSONT.Serialize(syncTick);
                instance.tcp.SendData(new Message("Sync", matchMsg));
            }
        }
    }
}
