/*
 * Describes a full profile on top of UserInfoSocialBaseTO: gold and gems, energy values, tasks,
 * heroes, statistics, things, socials, chests and client data. UserProfileResponseTO reuses the
 * nested HeroClientTO and StatisticTO types. Each HeroClientTO carries its own StatisticTO and
 * ChargesTO, so statistics exist both for the whole profile and for each hero.
 */
namespace BRINOLIO.ServerApi
{
    using System.Collections.Generic;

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

        /// <summary>
        /// Holds paired current and maximum values, count with countMax and sec with secMax, plus
        /// secUnlim.
        /// </summary>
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

        public class InventoryTO : ModelTO
        {
            public int[] itemIds;
        }

        public class StatisticTO : ModelTO
        {
            public int gameCount;
            public int victoryCount;
            public int victorySeries;
            public int defeatSeries;
            public int hoursInBattle;
        }

        /// <summary>
        /// Each task records currentCount against needCount, an awardGold amount, daily, once and
        /// session flags, a locked flag, and the hero client ids it lists.
        /// </summary>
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
}
