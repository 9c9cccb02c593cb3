// Server stand-in: the TCP game server. Frames of two length-prefixed strings (the game's Message class):
// Connect, Ping, matchmaking with bots, custom rooms (their hero choice: ready again), spectators, NotifyGame relayed
// in order, Sync, MatchReconnect, skill uses (a hero's charges), BattleResults, and each match kept with its packages as
// history for replays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using static ServerStandIn.State;
using Mode = BRINOLIO.Database.Map.Mode;
using ModType = BRINOLIO.Gameplay.Modules.Mods.ModType;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Multiplayer;
using Matching = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;
using Connection = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result.PlayerConnectionInfo;

namespace ServerStandIn
{
    public class GameSession
    {
        public TcpClient tcp;
        public Stream stream;
        public User user;
        public Match match;
        public bool spectator;
        public Matching.Parameters parameters;
        public long waitingSince;
        public int syncTick;
        /// <summary>A spectator that has the match's start and its packages (it gets the relayed ones from then on).</summary>
        public bool fed;

        public void Send(string func, string msg = "")
        {
            var ms = new MemoryStream();
            new Message(func, msg ?? "").WriteToStream(new BinaryWriter(ms));
            try { lock (this) { ms.WriteTo(stream); stream.Flush(); } }
            catch (Exception) { }
            if (Program.settings.logCalls && func != "onPing" && func != "onNotifyGame") Program.Log(string.Format("game > {0} {1} ({2} bytes): {3}", user?.id, func, ms.Length, msg != null && msg.Length > 200 ? msg.Substring(0, 200) + "..." : msg));
        }

        public void Send<T>(string func, T value) => Send(func, Json.Write(value));
    }

    /// <summary>One slot of a match or room.</summary>
    public class Slot
    {
        public Connection info;
        public GameSession session;
        public bool ready;
        public float progress;
        public bool loaded;
        /// <summary>Null until the player sends its BattleResults.</summary>
        public bool? win;
        public bool left;
        public long Id => info.user?.id ?? 0;
        public bool Human => info.user != null && !info.isBot && info.user.id > 0;
    }

    /// <summary>A match in the making, a custom room, or a match being played (the same object all along).</summary>
    public class Match
    {
        public long id;
        public bool custom;
        public GameSession host;
        public int mapId;
        public Mode mode;
        public ModType winMode;
        public int conditions;
        public bool real;
        public string group;
        public bool noBots;
        public List<Slot> slots = new List<Slot>();
        public List<GameSession> spectators = new List<GameSession>();
        public HashSet<long> spectatorInvites = new HashSet<long>();
        public bool countdown, readySent, started, over;
        /// <summary>A room whose seats were all ready: its players choose their heroes and get ready again.</summary>
        public bool heroChoice;
        public MatchRecord record;

        public IEnumerable<GameSession> Sessions => slots.Where(s => s.session != null).Select(s => s.session).Concat(spectators);
        public IEnumerable<Slot> Humans => slots.Where(s => s.Human);
    }

    public class GameServer
    {
        static readonly List<Match> matches = new List<Match>();

        public void Start()
        {
            var listener = new TcpListener(IPAddress.Parse(Program.settings.host), Program.settings.gamePort);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var tcp = listener.AcceptTcpClient();
                    tcp.NoDelay = true;
                    new Thread(() => Read(new GameSession { tcp = tcp, stream = tcp.GetStream() })) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "game" }.Start();
            new Thread(() =>
            {
                while (true) { Thread.Sleep(500); lock (Gate) FillWithBots(); }
            }) { IsBackground = true, Name = "game-bots" }.Start();
        }

        void Read(GameSession s)
        {
            var reader = new BinaryReader(s.stream);
            try
            {
                while (true)
                {
                    var msg = Message.ReadFromStream(reader);
                    if (Program.settings.logCalls && msg.func != "Ping" && msg.func != "NotifyGame") Program.Log(string.Format("game < {0} {1}: {2}", s.user?.id, msg.func, msg.msg));
                    lock (Gate) Handle(s, msg.func, msg.msg);
                }
            }
            catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException) { }
            catch (Exception e) { Program.Log("game: " + e); }
            lock (Gate) Left(s);
            s.tcp.Close();
        }

        // ---------------------------------------------------------------- rooms asked by the HTTP API

        static Match Find(long id) => matches.FirstOrDefault(m => m.id == id && !m.over);

        public static bool CanSpectate(long roomId)
        {
            var m = Find(roomId);
            return m != null && m.custom;
        }

        public static bool IsInvited(long roomId, long userId)
        {
            var m = Find(roomId);
            return m != null && m.custom && !m.started && m.slots.Any(s => s.info.custom.invitedUserId == userId && s.info.user == null);
        }

        public static bool Decline(long roomId, long userId)
        {
            var m = Find(roomId);
            var slot = m?.slots.FirstOrDefault(s => s.info.custom.invitedUserId == userId && s.info.user == null);
            if (slot == null) return false;
            slot.info = Empty(slot.info.info);
            ChatServer.Forget(userId, n => n is BRINOLIO.ServerApi.Chat.NotifyGameRequestTO g && g.roomId == roomId);
            Update(m);
            return true;
        }

        // ---------------------------------------------------------------- messages

        void Handle(GameSession s, string func, string msg)
        {
            if (func == "Connect")
            {
                s.user = ByToken(msg);
                if (s.user == null) { s.Send("Disconnected"); s.tcp.Close(); return; }
                s.Send("Connected");
                return;
            }
            if (func == "Ping") { s.Send("onPing", new[] { ReadLong(msg), Now }); return; }
            if (func == "PingT") { s.Send("onPingT", new[] { ReadLong(msg), DateTime.UtcNow.Ticks }); return; }
            if (s.user == null) { s.Send("Disconnected"); return; }
            var m = s.match;
            switch (func)
            {
                case "Match": Matchmake(s, Json.Read<Matching.Parameters>(msg)); break;
                case "Custom.Create": CreateRoom(s, Json.Read<Matching.Parameters>(msg)); break;
                case "Custom.Join": JoinRoom(s, Json.Read<Matching.Parameters>(msg)); break;
                case "Custom.Update": if (m != null && m.host == s && !m.started) RoomUpdate(m, Json.Read<Matching.CustomUpdate>(msg)); break;
                case "Custom.UpdateHero": if (m != null && !m.started) RoomHero(s, m, (int)ReadLong(msg)); break;
                case "Custom.UpdateReady":
                    var slot = m?.slots.FirstOrDefault(x => x.session == s);
                    if (slot != null && !m.started) { slot.info.custom.isReady = msg.Trim() == "true"; Update(m); }
                    break;
                case "InviteSpectator":
                    var to = Json.Read<SpectatorInviteTO>(msg);
                    if (m != null && m.custom && to != null && Get(to.userId) != null)
                    {
                        m.spectatorInvites.Add(to.userId);
                        ChatServer.Notify(to.userId, new BRINOLIO.ServerApi.Chat.NotifySpectatorInviteTO { senderId = s.user.id, senderName = s.user.name, roomId = m.id });
                    }
                    break;
                case "Spectate": Spectate(s, Json.Read<Matching.SpectateTO>(msg)); break;
                case "Match.Ready": Ready(s); break;
                case "SubscribeProgressReceived": if (m != null) { BeginRoom(s); Progress(m); } break;
                case "Match.SetProgress": SetProgress(s, Json.Parse(msg)); break;
                case "NotifyGame": Relay(s, msg); break;
                case "SkillUsed": Charge(s, -1); break;
                case "SkillReverted": Charge(s, 1); break;
                case "Sync": Sync(s, (int)ReadLong(msg)); break;
                case "MatchReconnect": Reconnect(s, Json.Read<ReconnectTO>(msg)); break;
                case "BattleResults": Results(s, Json.Read<Battle.Results>(msg)); break;
                default: Program.Log("game: unknown message " + func); break;
            }
        }

        static long ReadLong(string msg) => long.TryParse((msg ?? "").Trim().Trim('"'), out var v) ? v : 0;

        // ---------------------------------------------------------------- match making

        static Connection Empty(Connection.PlayerInfo info) => new Connection { info = info, custom = new Connection.CustomInfo() };

        static Connection.UserInfo UserInfo(User u, int heroId, int skin, int skinBuilding)
        {
            var h = u.Hero(heroId == 0 ? u.heroClientId : heroId) ?? u.Hero(u.heroClientId);
            var hero = HeroTO(h);
            hero.skinIndex = skin;
            hero.skinBuildingIndex = skinBuilding;
            return new Connection.UserInfo { id = u.id, name = u.name, avatarIndex = u.avatarIndex, avatarBorderIndex = u.avatarBorderIndex, hero = hero };
        }

        static Connection.UserInfo UserInfo(User u, Matching.Parameters p) => UserInfo(u, p?.heroClientId ?? 0, p?.heroSkinIndex ?? 0, p?.heroSkinBuildingIndex ?? 0);

        static bool Playable(User u, int heroId)
        {
            var h = u.Hero(heroId == 0 ? u.heroClientId : heroId);
            return h != null && (h.level > 0 || D.heroes.Any(x => x.clientId == h.clientId && x.free));
        }

        static List<MapData> MapsFor(Matching.Parameters p) =>
            D.maps.Where(map => (p.mapId > 0 ? map.mapId == p.mapId : p.maps == null || p.maps.Any(x => x.id == map.mapId))
                && (p.mode == 0 || ((int)map.modes & p.mode) != 0)
                && (p.winMode == 0 || ((int)map.winModes & p.winMode) != 0)).ToList();

        static bool Fits(Match m, Matching.Parameters p, User u) =>
            !m.custom && !m.slots.Any(x => x.Id == u.id) && !m.countdown && m.group == (p.group ?? "") && m.conditions == p.conditions && m.real == p.real
            && MapsFor(p).Any(x => x.mapId == m.mapId) && ((int)m.mode & (p.mode == 0 ? 0xff : p.mode)) != 0
            && ((int)m.winMode & (p.winMode == 0 ? 0xff : p.winMode)) != 0 && m.slots.Any(x => x.info.user == null);

        static T Pick<T>(IList<T> list) => list[Rand(0, list.Count - 1)];

        static T PickFlag<T>(int allowed) where T : Enum
        {
            var flags = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32).Where(v => v != 0 && (v & (v - 1)) == 0 && (v & allowed) != 0).ToList();
            return (T)Enum.ToObject(typeof(T), flags.Count == 0 ? 0 : Pick(flags));
        }

        void Matchmake(GameSession s, Matching.Parameters p)
        {
            if (p == null) return;
            Leave(s);
            if (!Playable(s.user, p.heroClientId)) { s.Send("Disconnected"); return; }
            var m = matches.FirstOrDefault(x => Fits(x, p, s.user));
            if (m == null)
            {
                var maps = MapsFor(p);
                if (maps.Count == 0) { Program.Log("game: no map fits " + Json.Write(p)); s.Send("Disconnected"); return; }
                var map = Pick(maps);
                m = new Match
                {
                    id = ++nextRoomId, mapId = map.mapId, conditions = p.conditions, real = p.real, group = p.group ?? "", noBots = p.withoutMatchingTimeout,
                    mode = PickFlag<Mode>((int)map.modes & (p.mode == 0 ? 0xff : p.mode)),
                    winMode = PickFlag<ModType>((int)map.winModes & (p.winMode == 0 ? 0xff : p.winMode)),
                };
                m.slots = map.players.Select(pi => new Slot { info = Empty(pi) }).ToList();
                matches.Add(m);
            }
            var free = m.slots.Where(x => x.info.user == null).ToList();
            var slot = Pick(free);
            slot.info.user = UserInfo(s.user, p);
            slot.session = s;
            s.match = m;
            s.parameters = p;
            s.waitingSince = Now;
            Update(m);
            if (m.slots.All(x => x.info.user != null)) Countdown(m);
        }

        /// <summary>A match whose players have waited long enough gets bots in its free slots.</summary>
        void FillWithBots()
        {
            foreach (var m in matches.Where(x => !x.custom && !x.countdown && !x.noBots && !x.over).ToList())
            {
                var waited = m.Humans.Where(x => x.session != null).Select(x => x.session.waitingSince).DefaultIfEmpty(Now).Min();
                if (Now - waited < Program.settings.botFillSeconds * 1000L) continue;
                var complexity = m.Humans.Select(x => x.session?.parameters?.aiComplexity ?? 0).FirstOrDefault();
                var bots = D.bots.Where(b => complexity == 0 || b.aiComplexity == complexity).ToList();
                if (bots.Count == 0) bots = D.bots;
                foreach (var slot in m.slots.Where(x => x.info.user == null))
                {
                    var bot = Pick(bots.Where(b => !m.slots.Any(x => x.Id == b.userId)).DefaultIfEmpty(bots[0]).ToList());
                    var hero = Pick(D.heroes);
                    slot.info.isBot = true;
                    slot.info.user = new Connection.UserInfo
                    {
                        id = bot.userId, name = bot.name, avatarIndex = bot.avatarIndex,
                        hero = new ProfileResponseTO.HeroClientTO { clientId = hero.clientId, level = bot.heroLevel, stat = new ProfileResponseTO.StatisticTO(), cards = new int[hero.skills], charges = new ProfileResponseTO.ChargesTO() },
                    };
                    slot.ready = slot.loaded = true;
                    slot.progress = 1;
                }
                Update(m);
                Countdown(m);
            }
        }

        static Matching.Result Result(Match m) => new Matching.Result
        {
            mapId = m.mapId, mode = m.mode, winMode = m.winMode, conditions = m.conditions, players = m.slots.Count, roomId = m.id,
            connectedPlayers = m.slots.Select(x => x.info).ToArray(),
            spectators = m.spectators.Select(x => new Matching.Result.SpectatorConnectionInfo { id = x.user.id, name = x.user.name }).ToArray(),
        };

        static void Update(Match m)
        {
            var json = Json.Write(Result(m));
            foreach (var s in m.Sessions) s.Send("Match.onUpdate", json);
            // A room sent with every seat ready goes on to the hero choice (HeroChooserScreen): the ready states start over.
            if (m.custom && !m.heroChoice && m.slots.All(x => x.info.user != null && (x.info.custom.isReady || x.info.isBot)))
            {
                m.heroChoice = true;
                foreach (var x in m.slots) x.info.custom.isReady = x.info.isBot;
            }
        }

        static void Countdown(Match m)
        {
            if (m.countdown) return;
            m.countdown = true;
            foreach (var s in m.slots.Where(x => x.session != null)) s.session.Send("Match.onReadyToCountdown");
        }

        // ---------------------------------------------------------------- custom rooms

        void CreateRoom(GameSession s, Matching.Parameters p)
        {
            if (p == null) return;
            Leave(s);
            var map = D.maps.FirstOrDefault(x => x.mapId == p.mapId);
            var m = new Match
            {
                id = ++nextRoomId, custom = true, host = s, mapId = p.mapId, real = true, group = "", conditions = p.conditions,
                mode = (Mode)(p.mode == 0 ? (int)Mode.FFA : p.mode), winMode = (ModType)p.winMode,
            };
            m.slots = Seats(map, p.playersCount);
            m.slots[0].info.user = UserInfo(s.user, p);
            m.slots[0].session = s;
            s.match = m;
            s.parameters = p;
            matches.Add(m);
            s.Send("Custom.onJoin", new Matching.CustomJoined { roomId = m.id.ToString() });
            Update(m);
        }

        /// <summary>The seats of a room: the map's players where the server knows the map, else colours 1.. for the count asked (2 at least, 4 at most).</summary>
        static List<Slot> Seats(MapData map, int count)
        {
            if (map != null) return map.players.Select(pi => new Slot { info = Empty(new Connection.PlayerInfo { color = pi.color, team = pi.team }) }).ToList();
            count = Math.Max(2, Math.Min(4, count));
            return Enumerable.Range(1, count).Select(i => new Slot { info = Empty(new Connection.PlayerInfo { color = i }) }).ToList();
        }

        void JoinRoom(GameSession s, Matching.Parameters p)
        {
            long.TryParse(p?.group, out var id);
            var m = Find(id);
            var slot = m == null || m.started ? null : m.slots.FirstOrDefault(x => x.info.user == null && x.info.custom.invitedUserId == s.user.id);
            if (slot == null)
            {
                s.Send("Custom.onJoinFailed", new ResponseData<ModelTO> { error = new Error { code = ErrorCode.NOT_AVAILABLE, text = "no invitation to room " + p?.group } });
                return;
            }
            Leave(s);
            slot.info = Empty(slot.info.info);
            slot.info.user = UserInfo(s.user, p);
            slot.session = s;
            s.match = m;
            s.parameters = p;
            s.Send("Custom.onJoin", new Matching.CustomJoined { roomId = m.id.ToString() });
            ChatServer.Forget(s.user.id, n => n is BRINOLIO.ServerApi.Chat.NotifyGameRequestTO g && g.roomId == m.id);
            Update(m);
        }

        void RoomUpdate(Match m, Matching.CustomUpdate u)
        {
            if (u == null) return;
            if (u.map != null)
            {
                var map = D.maps.FirstOrDefault(x => x.mapId == u.map.mapId);
                m.mapId = u.map.mapId;
                m.mode = (Mode)u.map.mode;
                m.winMode = (ModType)u.map.winMode;
                var seats = Seats(map, m.slots.Count);
                for (int i = 0; i < seats.Count && i < m.slots.Count; i++) { seats[i].info.user = m.slots[i].info.user; seats[i].info.isBot = m.slots[i].info.isBot; seats[i].info.custom = m.slots[i].info.custom; seats[i].session = m.slots[i].session; }
                // Players in seats the new map lacks stay out of the room's list (as the client drops them).
                m.slots = seats;
                foreach (var x in m.slots) x.info.custom.isReady = x.info.isBot;
            }
            if (u.invite != null && u.invite.idx >= 0 && u.invite.idx < m.slots.Count && m.slots[u.invite.idx].session == null)
            {
                var slot = m.slots[u.invite.idx];
                slot.info = Empty(slot.info.info);
                if (u.invite.isBot && u.invite.botInfo != null && u.invite.invitedUserId < 0)
                {
                    slot.info.isBot = true;
                    slot.info.user = u.invite.botInfo;
                    slot.info.user.id = u.invite.invitedUserId;
                    slot.info.custom.isReady = true;
                }
                else if (Get(u.invite.invitedUserId) is User invited)
                {
                    slot.info.custom.invitedUserId = invited.id;
                    slot.info.custom.invitedUsername = invited.name;
                    slot.info.custom.invitedAvatarIndex = invited.avatarIndex;
                    slot.info.custom.invitedAvatarBorderIndex = invited.avatarBorderIndex;
                    ChatServer.Notify(invited.id, new BRINOLIO.ServerApi.Chat.NotifyGameRequestTO { senderId = m.host.user.id, senderName = m.host.user.name, roomId = m.id });
                }
            }
            if (u.drop != null && u.drop.idx > 0 && u.drop.idx < m.slots.Count)
            {
                var slot = m.slots[u.drop.idx];
                if (slot.session != null) { slot.session.match = null; slot.session.Send("Match.onUpdate", Json.Write(new Matching.Result { mapId = m.mapId, roomId = m.id, connectedPlayers = new Connection[0] })); }
                slot.session = null;
                slot.info = Empty(slot.info.info);
            }
            if (u.swap != null && u.swap.idx1 >= 0 && u.swap.idx2 >= 0 && u.swap.idx1 < m.slots.Count && u.swap.idx2 < m.slots.Count)
            {
                // Seats keep their colour and team; the people in them change places.
                Slot a = m.slots[u.swap.idx1], b = m.slots[u.swap.idx2];
                var ai = a.info.info;
                a.info.info = b.info.info;
                b.info.info = ai;
                m.slots[u.swap.idx1] = b;
                m.slots[u.swap.idx2] = a;
            }
            Update(m);
        }

        void RoomHero(GameSession s, Match m, int heroId)
        {
            var slot = m.slots.FirstOrDefault(x => x.session == s);
            if (slot == null || !Playable(s.user, heroId)) return;
            var skin = s.user.Hero(heroId);
            slot.info.user = UserInfo(s.user, heroId, skin.skinIndex, skin.skinBuildingIndex);
            Update(m);
        }

        void Spectate(GameSession s, Matching.SpectateTO to)
        {
            var m = to == null ? null : Find(to.roomId);
            if (m == null || !m.custom || !(m.spectatorInvites.Contains(s.user.id) || m.slots.Any(x => x.Id == s.user.id)))
            {
                s.Send("onSpectateJoin", new Matching.SpectateJoinTO { error = "Errors|NOT_AVAILABLE" });
                return;
            }
            Leave(s);
            s.spectator = true;
            s.match = m;
            m.spectators.Add(s);
            s.Send("onSpectateJoin", new Matching.SpectateJoinTO());
            Update(m);
            // The start and the packages so far follow once its battle is loaded (SetProgress).
            if (m.readySent) s.Send("Match.onReady", Result(m));
        }

        // ---------------------------------------------------------------- start of a match

        void Ready(GameSession s)
        {
            var m = s.match;
            var slot = m?.slots.FirstOrDefault(x => x.session == s);
            if (slot == null) return;
            slot.ready = true;
            if (m.readySent)
            {
                s.Send("Match.onReady", Result(m));
                return;
            }
            if (!m.Humans.All(x => x.ready)) return;
            Begin(m, s);
        }

        /// <summary>
        /// A room's waiting screen sends no Match.Ready (it has the room's result already): the room's
        /// match begins when one of its players, all ready in the room, starts loading.
        /// </summary>
        void BeginRoom(GameSession s)
        {
            var m = s.match;
            if (m == null || !m.custom || m.readySent || s.spectator || !m.slots.Any(x => x.session == s)) return;
            if (!m.slots.Where(x => x.info.user != null).All(x => x.info.custom.isReady || x.info.isBot)) return;
            Begin(m, s);
        }

        void Begin(Match m, GameSession s)
        {
            m.readySent = true;
            m.countdown = true;
            foreach (var x in m.slots.Where(x => !x.Human)) { x.ready = x.loaded = true; x.progress = 1; }
            m.record = NewMatch(m.id);
            m.record.item = new HistoryListTO.HistoryItem
            {
                matchId = m.id, mapId = m.mapId, mode = (int)m.mode, winMode = (int)m.winMode, conditions = m.conditions,
                battleType = m.custom ? 2 : 1, clientVersion = s.user.values.TryGetValue("client", out var v) ? v : null,
                players = m.slots.Select(x => new HistoryListTO.HistoryItem.Player
                {
                    userInfo = Get(x.Id) is User u ? Fill(new UserInfoSocialBaseTO(), u) : new UserInfoSocialBaseTO { userId = x.Id, name = x.info.user?.name, avatarIndex = x.info.user?.avatarIndex ?? 0 },
                    heroClientId = x.info.user?.hero?.clientId ?? 0, heroLevel = x.info.user?.hero?.level ?? 0,
                    skinIndex = x.info.user?.hero?.skinIndex ?? 0, skinBuildingIndex = x.info.user?.hero?.skinBuildingIndex ?? 0,
                    playerInfo = x.info.info, medals = new HistoryListTO.HistoryItem.Player.Medal[0],
                }).ToArray(),
            };
            // A real match costs each player one energy.
            if (m.real) foreach (var x in m.Humans) SpendEnergy(Get(x.Id));
            var json = Json.Write(Result(m));
            // Only those that asked get Match.onReady: the players of a match, the spectators of a room.
            foreach (var x in m.Sessions.Where(x => !m.custom || x.spectator)) x.Send("Match.onReady", json);
        }

        static void Progress(Match m)
        {
            var json = Json.Write(new MultiplayerManager.ProgressData
            {
                items = m.slots.Where(x => x.info.user != null).Select(x => new MultiplayerManager.ProgressData.Item { userId = x.Id, value = x.progress, connected = !x.Human || (x.session != null && !x.left) }).ToArray(),
            });
            foreach (var s in m.Sessions) s.Send("Match.onProgressUpdate", json);
        }

        /// <summary>The body is MultiplayerManager's private SetProgressData: {value, completed}.</summary>
        void SetProgress(GameSession s, FullSerializer.fsData p)
        {
            var m = s.match;
            BeginRoom(s);
            var slot = m?.slots.FirstOrDefault(x => x.session == s);
            if (s.spectator && m.started && !s.fed && p.IsDictionary && p.AsDictionary.TryGetValue("completed", out var done) && done.IsBool && done.AsBool)
            {
                // A spectator come after the start: the start time, then what was played so far.
                s.fed = true;
                s.Send("Match.onProgressReady", new MultiplayerManager.LoadedTO { gameStartTime = m.record.item.startBattleTime });
                foreach (var x in m.record.packages) s.Send("onNotifyGame", Message.ByteArrayToString(x));
                return;
            }
            if (slot == null || !p.IsDictionary || !m.readySent) return;
            var d = p.AsDictionary;
            if (d.TryGetValue("value", out var v)) slot.progress = v.IsDouble ? (float)v.AsDouble : v.IsInt64 ? v.AsInt64 : slot.progress;
            slot.loaded |= d.TryGetValue("completed", out var c) && c.IsBool && c.AsBool;
            Progress(m);
            if (m.started || !m.Humans.All(x => x.loaded)) return;
            m.started = true;
            var start = Now + Program.settings.startDelayMs;
            m.record.item.startBattleTime = start;
            foreach (var x in m.spectators) x.fed = true;
            foreach (var x in m.Sessions) x.Send("Match.onProgressReady", new MultiplayerManager.LoadedTO { gameStartTime = start });
        }

        // ---------------------------------------------------------------- during the match

        void Relay(GameSession s, string hex)
        {
            var m = s.match;
            if (m == null || !m.readySent || s.spectator) return;
            byte[] bytes;
            try { bytes = Message.StringToByteArray(hex); } catch (Exception) { return; }
            m.record.packages.Add(bytes);
            foreach (var x in m.Sessions.Where(x => x != s && (!x.spectator || x.fed))) x.Send("onNotifyGame", hex);
        }

        /// <summary>Sync is a barrier: once every connected player asked for a tick, each gets onSync with the lowest asked.</summary>
        void Sync(GameSession s, int tick)
        {
            var m = s.match;
            if (m == null) return;
            s.syncTick = tick;
            var players = m.Humans.Where(x => x.session != null && !x.left).Select(x => x.session).ToList();
            if (players.Any(x => x.syncTick <= 0)) return;
            var json = Json.Write(new[] { players.Min(x => x.syncTick) });
            foreach (var x in players) { x.Send("onSync", json); x.syncTick = 0; }
        }

        void Reconnect(GameSession s, ReconnectTO to)
        {
            var m = to == null ? null : Find(to.roomId);
            var slot = m?.slots.FirstOrDefault(x => x.Id == s.user.id);
            if (slot == null || !m.started || slot.win.HasValue)
            {
                s.Send("onSyncComplete", new MultiplayerManager.SyncComplete { error = "match " + to?.roomId + " is not running" });
                return;
            }
            if (slot.session != null && slot.session != s) slot.session.match = null;
            slot.session = s;
            slot.left = false;
            s.match = m;
            foreach (var p in m.record.packages.Where(p => (PackageTick(p) ?? long.MaxValue) >= to.lastTick)) s.Send("onNotifyGame", Message.ByteArrayToString(p));
            s.Send("onSyncComplete", new MultiplayerManager.SyncComplete());
        }

        /// <summary>
        /// A real match's player reports each use of an energy skill (SkillUsed) and each use a rollback
        /// undid (SkillReverted): the hero it plays loses a charge or gets it back (up to the most).
        /// </summary>
        void Charge(GameSession s, int delta)
        {
            var m = s.match;
            var slot = m?.slots.FirstOrDefault(x => x.session == s);
            var hero = slot == null || !m.real || !m.started ? null : s.user.Hero(slot.info.user?.hero?.clientId ?? 0);
            if (hero == null) return;
            TickCharges(hero);
            hero.charges = Math.Max(0, Math.Min(D.start.heroChargesMax, hero.charges + delta));
        }

        /// <summary>The tick of a NotifyGame package (MessagePack array whose first member, the header, starts with the tick); null if it can't be read.</summary>
        static long? PackageTick(byte[] p)
        {
            int i = 0;
            bool Array() { if (i >= p.Length) return false; var b = p[i]; if (b >= 0x90 && b <= 0x9f) { i++; return true; } if (b == 0xdc) { i += 3; return true; } if (b == 0xdd) { i += 5; return true; } return false; }
            if (!Array() || !Array() || i >= p.Length) return null;
            var t = p[i++];
            long Big(int n) { long v = 0; for (int k = 0; k < n && i < p.Length; k++) v = (v << 8) | p[i++]; return v; }
            if (t <= 0x7f) return t;
            if (t >= 0xe0) return (sbyte)t;
            switch (t)
            {
                case 0xcc: return Big(1);
                case 0xcd: return Big(2);
                case 0xce: return Big(4);
                case 0xcf: return Big(8);
                case 0xd0: return (sbyte)Big(1);
                case 0xd1: return (short)Big(2);
                case 0xd2: return (int)Big(4);
                case 0xd3: return Big(8);
            }
            return null;
        }

        // ---------------------------------------------------------------- end of a match

        void Results(GameSession s, Battle.Results r)
        {
            var m = s.match;
            var slot = m?.slots.FirstOrDefault(x => x.session == s);
            if (slot == null || !m.started || slot.win.HasValue || r == null) return;
            var mine = r.matchStatistic?.FirstOrDefault(x => x.playerInfo != null && x.playerInfo.color == slot.info.info.color);
            slot.win = r.localStatus == Battle.Results.LocalStatus.Victory || (r.localStatus == Battle.Results.LocalStatus.None && mine != null && mine.winner);
            var item = m.record.item;
            // The first report gives the statistics of every player (all clients simulate the same battle).
            foreach (var p in item.players)
            {
                var st = r.matchStatistic?.FirstOrDefault(x => x.playerInfo != null && x.playerInfo.color == p.playerInfo.color);
                if (st != null && p.values == null) { p.values = st.values; p.experience = st.experience; p.win = st.winner; }
            }
            item.endBattleTime = Math.Max(item.endBattleTime, r.endBattleTime > 0 ? r.endBattleTime : Now);
            var u = s.user;
            var me = item.players.First(p => p.userInfo.userId == u.id);
            me.win = slot.win.Value;
            var win = slot.win.Value;
            var drop = new Battle.BattleDropTO { slotChest = new ChestsTO.BaseTO() };
            var before = u.rating;
            if (m.real && !m.custom)
            {
                u.rating = Math.Max(0, u.rating + (win ? D.rating.win : D.rating.lose));
                u.bestRating = Math.Max(u.bestRating, u.rating);
            }
            u.games++;
            u.exp += (mine?.experience ?? 0) + (win ? D.rating.expWin : D.rating.expLose);
            u.stat.gameCount++;
            if (win) { u.wins++; u.stat.victoryCount++; u.stat.victorySeries++; u.stat.defeatSeries = 0; }
            else { u.defeats++; u.stat.defeatSeries++; u.stat.victorySeries = 0; }
            var hero = u.Hero(me.heroClientId);
            if (hero != null) { hero.stat.gameCount++; if (win) hero.stat.victoryCount++; }
            u.rouletteStep = 0;
            if (win && m.real && !m.custom)
            {
                u.gold += D.rating.goldWin;
                if (u.winsCount < D.chestRules.winsCountMax) { u.winsCount++; drop.winChestDelta = 1; }
                if (u.slots.Count < D.chests.capacity.slots && D.chestRules.winDrops.Length > 0)
                {
                    var used = u.slots.Select(x => x.slotId).ToList();
                    var chest = new SlotChest { slotId = Enumerable.Range(1, D.chests.capacity.slots).First(i => !used.Contains(i)), clientId = D.chestRules.winDrops[u.dropIndex++ % D.chestRules.winDrops.Length] };
                    u.slots.Add(chest);
                    drop.slotChest = new ChestsTO.BaseTO { id = chest.slotId, clientId = chest.clientId, ready = false };
                }
                // Slots full: the chest the win would have brought, in no slot (id 0), as the end screen shows it.
                else if (D.chestRules.winDrops.Length > 0) drop.slotChest.clientId = D.chestRules.winDrops[u.dropIndex % D.chestRules.winDrops.Length];
            }
            me.score = u.rating - before;
            me.scoreTotal = u.rating;
            me.gold = win && m.real && !m.custom ? D.rating.goldWin : 0;
            me.boardPos = Place(u);
            me.heroLevel = hero?.level ?? me.heroLevel;
            s.Send("onBattleDrop", drop);
            // When all other players have lost (and no bot plays on), the one left wins.
            var open = m.Humans.Where(x => !x.win.HasValue && !x.left).ToList();
            if (open.Count == 1 && m.Humans.Where(x => x.win.HasValue).All(x => x.win == false) && !m.slots.Any(x => x.info.isBot))
                open[0].session?.Send("onVictory");
            if (m.Humans.All(x => x.win.HasValue || x.left)) { SendResults(m); End(m); }
        }

        /// <summary>
        /// The results go out once every player has reported (or left): each player's rating is in
        /// them then, the rating of one who left without a report as it stands.
        /// </summary>
        void SendResults(Match m)
        {
            var item = m.record.item;
            foreach (var p in item.players)
                if (m.slots.Any(x => x.Id == p.userInfo.userId && x.Human && !x.win.HasValue) && Get(p.userInfo.userId) is User u) p.scoreTotal = u.rating;
            var json = Json.Write(item);
            foreach (var x in m.slots.Where(x => x.win.HasValue && x.session != null)) x.session.Send("onBattleResults", json);
        }

        static void End(Match m)
        {
            m.over = true;
            matches.Remove(m);
            if (m.record != null && m.record.item.endBattleTime == 0) m.record.item.endBattleTime = Now;
            foreach (var s in m.Sessions) { if (s.match == m) s.match = null; s.spectator = s.fed = false; }
        }

        // ---------------------------------------------------------------- leaving

        /// <summary>Takes a session out of what it was in before it asks for something new.</summary>
        void Leave(GameSession s)
        {
            var m = s.match;
            if (m == null) return;
            s.match = null;
            if (m.spectators.Remove(s)) { s.spectator = s.fed = false; Update(m); return; }
            var slot = m.slots.FirstOrDefault(x => x.session == s);
            if (slot == null) return;
            if (m.readySent)
            {
                slot.left = true;
                slot.session = null;
                if (m.started && m.Humans.Any(x => x.win.HasValue) && m.Humans.All(x => x.win.HasValue || x.left)) { SendResults(m); End(m); }
                return;
            }
            slot.session = null;
            slot.info = Empty(slot.info.info);
            if (m.custom && m.host == s) { End(m); foreach (var x in m.Sessions) x.Send("onClose"); return; }
            if (!m.Humans.Any()) { End(m); return; }
            Update(m);
        }

        void Left(GameSession s)
        {
            var m = s.match;
            if (m == null) return;
            var slot = m.slots.FirstOrDefault(x => x.session == s);
            if (slot != null && m.readySent)
            {
                // During a match a lost player keeps the seat and may come back with MatchReconnect.
                slot.left = true;
                slot.session = null;
                foreach (var x in m.Sessions) x.Send("onPlayerDisconnected", Json.Write(slot.info.info.color));
                if (!m.started) Progress(m);
                if (m.Humans.All(x => x.win.HasValue || x.left)) { if (m.started) SendResults(m); End(m); }
                return;
            }
            Leave(s);
        }
    }
}
