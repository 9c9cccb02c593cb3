/*
 * Models match history: HistoryListTO wraps a list of HistoryItem records, each holding a match
 * id, times, map and mode settings, and a Player array. A HistoryItem can be built from the
 * results of the current battle, which pairs each statistic with the battle player at the same
 * index. HistoryListUtils adds extension methods that pick out the local user, the winners and the
 * losers from an item's players.
 */
namespace BRINOLIO.ServerApi
{
    using BRINOLIO.Gameplay;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.Multiplayer;
    using BRINOLIO.Managers.Replays;
    using BRINOLIO.Managers.SocialPlatforms;
    using System.Collections.Generic;
    using System.Linq;

    public class HistoryListTO : ModelTO
    {
        public List<HistoryItem> list;

        public class HistoryItem : ModelTO
        {
            public long matchId;
            public Player[] players;
            public long startBattleTime;
            public long endBattleTime;
            public int mapId;
            public int mode;
            public int winMode;
            public int conditions;
            public int battleType;
            public string clientVersion;
            public ReplayStorageBase.StorageType storageType;

            public HistoryItem()
            {
            }

            /// <summary>
            /// matchId is forced to 0, while battleType, clientVersion and storageType are not
            /// assigned and keep their defaults. mode and winMode pass through a byte cast before
            /// being stored as int, which limits them to 0 to 255.
            /// </summary>
            public HistoryItem(Battle.Results results)
            {
                Battle current = Battle.current;
                this.matchId = 0L;
                this.endBattleTime = results.endBattleTime;
                this.startBattleTime = results.startBattleTime;
                this.mapId = current.map.mapId;
                this.mode = (byte) current.parameters.common.mode;
                this.winMode = (byte) current.parameters.common.winMode;
                this.conditions = current.matchingParameters.conditions;
                // Entry i of matchStatistic is paired with player i of the current battle. Both
                // lists must therefore share the same order, and the battle's player list must
                // hold at least as many entries as the statistics.
                this.players = new Player[results.matchStatistic.Count];
                for (int i = 0; i < results.matchStatistic.Count; i++)
                {
                    this.players[i] = new Player(results.matchStatistic[i], Battle.current.players.players[i]);
                }
            }

            /// <summary>
            /// Returns the plain difference of the two stored times, in whatever unit the results
            /// supplied. For start 1000 and end 4500 it returns 3500.
            /// </summary>
            public long GetTime()
            {
                return (this.endBattleTime - this.startBattleTime);
            }

            /// <summary>
            /// Outside the emulator, Server storage is chosen. Inside it, Steam storage is chosen
            /// when AuthManager&lt;SteamManager&gt; is initialized, and Local storage otherwise.
            /// </summary>
            public static ReplayStorageBase.StorageType DetectStorageType(bool emulator)
            {
                if (!emulator)
                {
                    return ReplayStorageBase.StorageType.Server;
                }
                return (!AuthManager<SteamManager>.initialized ? ReplayStorageBase.StorageType.Local : ReplayStorageBase.StorageType.Steam);
            }

            public class Player
            {
                public UserInfoSocialBaseTO userInfo;
                public int heroClientId;
                public int heroLevel;
                public MultiplayerManager.Matching.Result.PlayerConnectionInfo.PlayerInfo playerInfo;
                public Medal[] medals;
                public int experience;
                public float[] values;
                public int time;
                public int position;
                public int score;
                public int scoreTotal;
                public int boardPos;
                public int boardPosDelta;
                public int gold;
                public bool win;
                public int skinIndex;
                public int skinBuildingIndex;

                public Player()
                {
                }

                /// <summary>
                /// Copies only userId and name into a new UserInfoSocialBaseTO. medals starts as an
                /// empty array rather than null, values refers to the statistic's own array rather
                /// than a copy, and time, position, score and gold start at zero.
                /// </summary>
                public Player(PlayerStatistic stat, BRINOLIO.Gameplay.Player player)
                {
                    this.userInfo = new UserInfoSocialBaseTO { userId = player.userInfo.id, name = player.userInfo.name };
                    this.playerInfo = stat.playerInfo;
                    this.heroClientId = player.heroInfo.clientId;
                    this.experience = stat.experience;
                    this.values = stat.values;
                    this.medals = new Medal[0];
                    this.time = 0;
                    this.position = 0;
                    this.score = 0;
                    this.win = stat.winner;
                    this.gold = 0;
                }

                public class Medal
                {
                    public int id;
                    public int exp;

                    /// <summary>
                    /// Casts without a range check: ids 0 to 4 map to TimeTillDeath through
                    /// Defender in declaration order, and any other id yields an unnamed MedalId
                    /// value.
                    /// </summary>
                    public MedalId GetId()
                    {
                        return (MedalId) this.id;
                    }

                    public enum MedalId
                    {
                        TimeTillDeath,
                        Winner,
                        Watcher,
                        Attacker,
                        Defender
                    }
                }
            }
        }
    }
    public static class HistoryListUtils
    {
        /// <summary>
        /// Returns the first player whose userId equals the serverUserId of local profile 0 on the
        /// active social platform, or null when no player matches.
        /// </summary>
        public static HistoryListTO.HistoryItem.Player GetMe(this HistoryListTO.HistoryItem historyItem)
        {
            ILocalProfile myInfo = SocialUtils.GetActive().GetLocalProfile(0);
            return historyItem.players.FirstOrDefault<HistoryListTO.HistoryItem.Player>(s => (s.userInfo.userId == myInfo.serverUserId));
        }

        /// <summary>
        /// Together with GetLosers this splits players by the win flag, so each player appears in
        /// exactly one of the two lists.
        /// </summary>
        public static List<HistoryListTO.HistoryItem.Player> GetWinners(this HistoryListTO.HistoryItem historyItem)
        {
            return historyItem.players.Where<HistoryListTO.HistoryItem.Player>(s => s.win == true).ToList<HistoryListTO.HistoryItem.Player>();
        }

        public static List<HistoryListTO.HistoryItem.Player> GetLosers(this HistoryListTO.HistoryItem historyItem)
        {
            return historyItem.players.Where<HistoryListTO.HistoryItem.Player>(s => !s.win).ToList<HistoryListTO.HistoryItem.Player>();
        }
    }
}
