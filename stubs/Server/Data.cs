// Server stand-in: the shape of data.json, the static game data the stand-in serves and plays by.
using System.Collections.Generic;
using BRINOLIO.ServerApi;

namespace ServerStandIn
{
    public class Data
    {
        /// <summary>What a new profile starts with.</summary>
        public StartData start;
        public List<HeroData> heroes;
        /// <summary>Served by v/db/craft: the cost of a hero's next level by its current level.</summary>
        public CraftDataTO.ItemTO[] craft;
        /// <summary>Served by v/db/chests.</summary>
        public ChestDataTO chests;
        public ChestRules chestRules;
        public List<SeasonData> seasons;
        public List<MapData> maps;
        public List<BotData> bots;
        public NewsResponseItemTO[] news;
        /// <summary>Served by v/market/shop.</summary>
        public ShopTO shop;
        /// <summary>The fair (v/market/fair); card ids and item ids are per profile.</summary>
        public FairDataTO fair;
        public RatingRules rating;
        public List<AwardData> awards;
        public List<ProfileResponseTO.TaskTO> tasks;
        public RouletteRules roulette;
        /// <summary>Gold bought with gems: gems = ceil(gold * rate) of the first step whose upTo holds the gold (upTo 0: no limit).</summary>
        public List<GoldStep> goldToGems;
        public ArenaData arena;
        public TournamentData tournament;
    }

    public class StartData
    {
        public int gold;
        public int gems;
        public int heroClientId;
        public int energyMax;
        public int energyChargeSec;
        public int heroChargesMax;
        /// <summary>Seconds a hero's charge takes to come back (the client counts its charges from the seconds missing).</summary>
        public int heroChargeSec;
        public int[] avatars;
        public int[] avatarBorders;
        /// <summary>The trophies a new profile holds (their type names a ThingInfo of the client's data); ids and times are the profile's own.</summary>
        public ThingTO[] things;
        public int testVariant;
        public string namePrefix = "Player";
    }

    public class HeroData
    {
        public int clientId;
        /// <summary>Playable without buying (db/heroes "unlocked").</summary>
        public bool free;
        public int priceGold;
        public int priceGems;
        /// <summary>Souls needed at each level (index = level).</summary>
        public int[] souls;
        /// <summary>The hero's skill slots: its kinds of cards (skill ids 1..skills).</summary>
        public int skills = 4;
    }

    public class ChestRules
    {
        /// <summary>Client ids (and ids) of the free and wins chests.</summary>
        public int freeChestId;
        public int winsChestId;
        public int freeCountMax;
        public int freeSec;
        public int winsCountMax;
        public int winsSec;
        /// <summary>Chest client ids a won match may drop into a free slot, picked in turn.</summary>
        public int[] winDrops;
        /// <summary>The first-start missions (FirstStartInfo.mapId1..3): a test-variant A player's first win of one drops a chest into a free slot, as a won match does (the client shows slot 1 as that mission's drop).</summary>
        public int[] firstMaps;
    }

    public class SeasonData
    {
        public int id;
        public int stars;
        public CampaignSeasonDataTO.ChestTO[] chests;
        /// <summary>Inclusive map id ranges of the season: [[from, to], ...].</summary>
        public int[][] mapIds;
    }

    public class MapData
    {
        public int mapId;
        public BRINOLIO.Database.Map.Mode modes;
        public BRINOLIO.Gameplay.Modules.Mods.ModType winModes;
        public List<BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result.PlayerConnectionInfo.PlayerInfo> players;
    }

    public class BotData
    {
        public long userId;
        public string name;
        public int avatarIndex;
        /// <summary>AIComplexity as a number (1 Easy ... 4 Expert).</summary>
        public int aiComplexity;
        public int heroLevel = 1;
    }

    public class RatingRules
    {
        public int start;
        public int win;
        public int lose;
        public int expWin;
        public int expLose;
        public int goldWin;
        /// <summary>Lower bound of each league's rating, from league 0 up.</summary>
        public int[] leagues;
    }

    public class AwardData
    {
        public int id;
        /// <summary>Experience the profile needs for the award.</summary>
        public int exp;
        public int gold;
        public int gems;
    }

    public class RouletteRules
    {
        /// <summary>Gems each spin costs, by spin number after a match (the last repeats).</summary>
        public int[] prices;
        public int souls;
        public int gold;
    }

    public class GoldStep
    {
        public int upTo;
        public float rate;
    }

    public class ArenaData
    {
        public int conditions;
        public int hours;
    }

    public class TournamentData
    {
        public string conditions;
        public int members;
        public int startInHours;
    }
}
