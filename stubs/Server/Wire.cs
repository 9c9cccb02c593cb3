// Server stand-in: transfer shapes of the game's classes that do not build in src/ yet.
// Each class below carries the fields (same names, same JSON) of the game class named in its summary;
// once that class builds, the stand-in can use it instead. Everything else comes from src/ServerApi.
using System.Collections.Generic;
using BRINOLIO.ServerApi;
using Mode = BRINOLIO.Database.Map.Mode;
using ModType = BRINOLIO.Gameplay.Modules.Mods.ModType;

namespace ServerStandIn.Wire
{
    /// <summary>BRINOLIO.ServerApi.UserInfoBaseTO (ServerApi/BoardTO.cs).</summary>
    public class UserInfoBaseTO : ModelTO
    {
        public long userId;
        public string name;
        public int exp;
        public int leagueIndex;
        public int leaguePlace;
        public int leagueRating;
        public int bestLeagueIndex;
        public int bestLeaguePlace;
        public int bestLeagueRating;
    }

    /// <summary>BRINOLIO.ServerApi.UserInfoSocialBaseTO (ServerApi/BoardTO.cs).</summary>
    public class UserInfoSocialBaseTO : UserInfoBaseTO
    {
        public string platformId;
        public string steamId;
        public string appleId;
        public string androidId;
        public string facebookId;
        public int avatarIndex;
        public int avatarBorderIndex;
    }

    /// <summary>BRINOLIO.ServerApi.ProfileResponseTO.</summary>
    public class ProfileResponseTO : UserInfoSocialBaseTO
    {
        public List<TaskTO> tasks;
        public long dailyTaskDeadlineTs;
        public bool nameIsDefault;
        public int flags;
        public int stars;
        public int gold;
        public int gems;
        public int heroClientId;
        public List<HeroClientTO> heroes;
        public StatisticTO stat;
        public ThingsTO things;
        public ProfileSocialsTO socials;
        public ChestsTO chests;
        public int energy;
        public int energyMax;
        public int energySec;
        public int energyChargeSec;
        public int testVariant;
        public int[] availableAvatars;
        public int[] availableAvatarBorders;
        public ClientDataTO data;

        public class ChargesTO : ModelTO
        {
            public int count;
            public int countMax;
            public int sec;
            public int secMax;
            public int secUnlim;
        }

        public class HeroClientTO : ModelTO
        {
            public int clientId;
            public int level;
            public int skinIndex;
            public int skinBuildingIndex;
            public StatisticTO stat;
            public int[] cards;
            public ChargesTO charges;
            public int souls;
        }

        public class StatisticTO : ModelTO
        {
            public int gameCount;
            public int victoryCount;
            public int victorySeries;
            public int defeatSeries;
            public int hoursInBattle;
        }

        public class TaskTO : ModelTO
        {
            public int clientId;
            public bool inOneSession;
            public bool isDaily;
            public bool isOnce;
            public int awardGold;
            public int needCount;
            public int currentCount;
            public int minExperience;
            public int[] heroClientIds;
            public bool locked;
        }
    }

    /// <summary>BRINOLIO.ServerApi.UserProfileResponseTO.</summary>
    public class UserProfileResponseTO : UserInfoSocialBaseTO
    {
        public int heroClientId;
        public List<ProfileResponseTO.HeroClientTO> heroes;
        public ProfileResponseTO.StatisticTO stat;
        public ThingsTO things;
        public ProfileSocialsTO socials;
    }

    /// <summary>BRINOLIO.ServerApi.BuyHeroResponseTO.</summary>
    public class BuyHeroResponseTO : ModelTO
    {
        public int gold;
        public int gems;
        public ProfileResponseTO.HeroClientTO item;
    }

    /// <summary>BRINOLIO.ServerApi.BoardTO.</summary>
    public class BoardTO : ModelTO
    {
        public class UserScore : UserInfoSocialBaseTO
        {
            public int position;
            public int score;
            public int games;
            public int wins;
            public int defeats;
        }

        public UserInfoBaseTO winner;
        public UserInfoBaseTO attacker;
        public UserInfoBaseTO defender;
        public List<UserScore> list;
        public List<UserScore> myList;
    }

    /// <summary>BRINOLIO.ServerApi.ArenaTO.</summary>
    public class ArenaTO : ModelTO
    {
        public BoardTO board;
        public int conditions;
        public long finishTs;
    }

    /// <summary>BRINOLIO.ServerApi.FriendListTO.</summary>
    public class FriendListTO : ModelTO
    {
        public List<FriendItem> list;

        public class FriendItem : UserInfoSocialBaseTO
        {
            public byte listType;
            public byte connectionType;
        }
    }

    /// <summary>BRINOLIO.ServerApi.SearchUsersResponseTO.</summary>
    public class SearchUsersResponseTO : ModelTO
    {
        public FriendListTO.FriendItem[] profiles;
    }

    /// <summary>BRINOLIO.ServerApi.HistoryListTO.</summary>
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
            /// <summary>ReplayStorageBase.StorageType; the client sets it on arrival.</summary>
            public int storageType;

            public class Player
            {
                public UserInfoSocialBaseTO userInfo;
                public int heroClientId;
                public int heroLevel;
                public Matching.PlayerInfo playerInfo;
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

                public class Medal
                {
                    public int id;
                    public int exp;
                }
            }
        }
    }

    /// <summary>The nested classes of BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching and its messages.</summary>
    public static class Matching
    {
        /// <summary>Matching.Parameters (the delegate fields are not read).</summary>
        public class Parameters
        {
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
            public int playersCount;
            public int heroClientId;
            public int heroSkinIndex;
            public int heroSkinBuildingIndex;
            public List<HeroInfo> heroInfos;
            public byte aiComplexity;
            public int heroLevel;
            public Map[] maps;

            public class Map
            {
                public int id;
                public long crc;
            }

            public class HeroInfo
            {
                public int heroClientId;
                public int heroSkinIndex;
                public int heroSkinBuildingIndex;
            }
        }

        /// <summary>Matching.Result.</summary>
        public class Result
        {
            public int mapId;
            public Mode mode;
            public ModType winMode;
            public int conditions;
            public int players;
            public long roomId;
            public PlayerConnectionInfo[] connectedPlayers;
            public SpectatorConnectionInfo[] spectators;
        }

        public class SpectatorConnectionInfo
        {
            public long id;
            public string name;
        }

        /// <summary>Matching.Result.PlayerConnectionInfo.</summary>
        public class PlayerConnectionInfo
        {
            public bool isBot;
            public UserInfo user;
            public PlayerInfo info;
            public CustomInfo custom;
        }

        public class UserInfo
        {
            public long id;
            public string platformId;
            public string name;
            public int avatarIndex;
            public int avatarBorderIndex;
            public ProfileResponseTO.HeroClientTO hero;
        }

        public class PlayerInfo
        {
            public int color;
            public int team;
        }

        public class CustomInfo
        {
            public long invitedUserId;
            public string invitedUsername;
            public int invitedAvatarIndex;
            public int invitedAvatarBorderIndex;
            public bool isReady;
            public bool isLike;
        }

        public class SpectateTO { public long roomId; }
        public class SpectateJoinTO { public string error; }
        public class CustomJoined { public string roomId; }

        public class CustomUpdate
        {
            public MapTO map;
            public SlotInvite invite;
            public SlotDrop drop;
            public SlotSwap swap;

            public class MapTO { public int mapId; public int mode; public int winMode; }

            public class SlotInvite
            {
                public int idx;
                public bool isBot;
                public long invitedUserId;
                public string invitedUsername;
                public string invitedCustomUserId;
                public UserInfo botInfo;
            }

            public class SlotDrop { public int idx; }
            public class SlotSwap { public int idx1; public int idx2; }
        }

        /// <summary>MultiplayerManager.ProgressData.</summary>
        public class ProgressData
        {
            public Item[] items;

            public class Item
            {
                public long userId;
                public float value;
                public bool connected;
            }
        }

        public class LoadedTO { public long gameStartTime; }
        public class SyncComplete { public string error; }
        public class SetProgressData { public float value; public bool completed; }
    }

    /// <summary>BRINOLIO.Gameplay.Battle.Results with its PlayerStatistic list.</summary>
    public class BattleResults
    {
        public enum LocalStatus : byte { None, Victory, Defeat }
        public enum DefeatStatus : byte { None, Lose, Surrender, Disconnect }

        public LocalStatus localStatus;
        public DefeatStatus defeatStatus;
        public List<PlayerStatistic> matchStatistic;
        public long startBattleTime;
        public long endBattleTime;

        public class PlayerStatistic
        {
            public bool winner;
            public Matching.PlayerInfo playerInfo;
            public int experience;
            public float[] values;
        }
    }

    /// <summary>BRINOLIO.Gameplay.Battle.BattleDropTO.</summary>
    public class BattleDropTO : ModelTO
    {
        public ChestsTO.BaseTO slotChest;
        public int winChestDelta;
    }
}
