/*
 * Holds one hero's profile state: level, per-skill card counts, souls, skins, statistics and
 * charge timer. Level changes go through ApplyLevel, which refreshes info from HeroesManager for
 * the new level and derives bought from the level, so a hero at level 0 counts as not bought.
 * Upgrading from level 0 spends souls, and each later level spends the same card cost from every
 * skill slot.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.Database;
    using BRINOLIO.ServerApi;

    public class ProfileHero
    {
        public HeroInfo info;
        public int skinIndex;
        public int skinBuildingIndex;
        public bool bought;
        public ProfileStatistic statistic;
        public int level;
        public int[] cards;
        public int souls;
        public ProfileHeroCharges charges;

        /// <summary>
        /// Compares current souls with the soul requirement that HeroesManager gives for the
        /// current level.
        /// </summary>
        public bool IsSoulsMax() =>
            (this.souls >= HeroesManager.GetItem(this.info.clientId).GetSoulsByLevel(this.level));

        public bool LevelUp()
        {
            if (this.IsUpgradeAvailable())
            {
                // The first upgrade is paid in souls, and all of them are spent regardless of the
                // requirement.
                if (this.level == 0)
                {
                    this.souls = 0;
                }
                else
                {
                    // Each later level costs the same number of cards in every skill slot. With a
                    // cost of 10 and cards {12, 15, 10, 30}, the result is {2, 5, 0, 20}.
                    int cardsCost = CraftManager.GetCardsCost(this.level);
                    for (int i = 0; i < this.cards.Length; i++)
                    {
                        this.SubtractCards(i, cardsCost);
                    }
                }
                int num3 = this.level + 1;
                return this.ApplyLevel(num3);
            }
            return false;
        }

        public bool LevelDown()
        {
            int level = this.level - 1;
            return this.ApplyLevel(level);
        }

        /// <summary>
        /// Rejects negative levels and levels for which HeroesManager returns no info, and leaves
        /// the hero unchanged in those cases.
        /// </summary>
        private bool ApplyLevel(int level)
        {
            if (level < 0)
            {
                return false;
            }
            HeroInfo info = HeroesManager.GetInfo(this.info.clientId, level);
            if (info == null)
            {
                return false;
            }
            this.bought = level > 0;
            this.level = level;
            this.info = info;
            return true;
        }

        public void FillDefault(int clientId, int level)
        {
            this.level = level;
            this.skinIndex = 0;
            this.skinBuildingIndex = 0;
            this.info = HeroesManager.GetInfo(clientId, level);
            this.bought = level > 0;
            this.statistic = new ProfileStatistic();
            // Four card slots are created, one per skill; souls and charges are not set here.
            this.cards = new int[4];
        }

        public void SetInfo(ProfileResponseTO.HeroClientTO serverInfo)
        {
            this.skinIndex = serverInfo.skinIndex;
            this.skinBuildingIndex = serverInfo.skinBuildingIndex;
            this.info = HeroesManager.GetInfo(serverInfo.clientId, serverInfo.level);
            this.bought = serverInfo.level > 0;
            this.statistic = new ProfileStatistic(serverInfo.stat);
            this.level = serverInfo.level;
            // The array from the server object is stored as is, so later AddCards and
            // SubtractCards calls change that same array.
            this.cards = serverInfo.cards;
            this.souls = serverInfo.souls;
            this.charges = new ProfileHeroCharges(serverInfo.charges);
        }

        public bool IsUpgradeAvailable()
        {
            if (this.level == 0)
            {
                HeroesManager.HeroItem item = HeroesManager.GetItem(this.info.clientId);
                int soulsByLevel = item.GetSoulsByLevel(this.level);
                // A negative soul requirement means the first level cannot be bought with souls.
                return ((soulsByLevel >= 0) && (this.souls >= soulsByLevel));
            }
            int cardsCost = CraftManager.GetCardsCost(this.level);
            // A negative card cost means there is no further upgrade from this level.
            if (cardsCost < 0)
            {
                return false;
            }
            for (int i = 0; i < this.cards.Length; i++)
            {
                if (this.cards[i] < cardsCost)
                {
                    return false;
                }
            }
            return true;
        }

        public void SubtractCards(int skillIndex, int count)
        {
            this.cards[skillIndex] -= count;
        }

        public void AddCards(int skillIndex, int count)
        {
            this.cards[skillIndex] += count;
        }

        public int GetCardsCount(int skillSlotIndex) =>
            this.cards[skillSlotIndex];

        /// <summary>
        /// A hero without charges reports no tick, with ended set to false.
        /// </summary>
        public bool SubtractChargeTime(float deltaTime, out bool ended)
        {
            ended = false;
            if (this.charges != null)
            {
                return this.charges.SubtractChargeTime(deltaTime, out ended);
            }
            return false;
        }

        /// <summary>
        /// A hero is playable if it is owned or if HeroesManager marks it free to play.
        /// </summary>
        public bool CanPlay() =>
            (this.IsBought() || (this.IsFree() == true));

        public bool IsFree()
        {
            bool canPlayForFree = true;
            return (HeroesManager.GetItem(this.info.clientId).canPlayForFree == canPlayForFree);
        }

        public bool IsBought() =>
            this.bought;
    }
}
