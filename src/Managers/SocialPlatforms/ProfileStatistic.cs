/*
 * Stores a hero's battle statistics in a fixed array of seven ints, exposed through named
 * properties and by index for generic display. The index order is games, victories, defeats, win
 * rate, victory series, defeat series and hours in battle.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.ServerApi;
    using UnityEngine;

    public class ProfileStatistic
    {
        private int[] items = new int[7];

        public ProfileStatistic()
        {
        }

        public ProfileStatistic(ProfileResponseTO.StatisticTO stat)
        {
            if (stat == null)
            {
                // A missing stat is replaced by a default object, so every field still gets a
                // value.
                stat = new ProfileResponseTO.StatisticTO();
            }
            this.gamesCount = stat.gameCount;
            this.victoryCount = stat.victoryCount;
            // Defeats are not sent; they are derived as games minus victories.
            this.defeatCount = this.gamesCount - this.victoryCount;
            this.victorySeries = stat.victorySeries;
            this.defeatSeries = stat.defeatSeries;
            this.hoursInBattle = stat.hoursInBattle;
            // With no games the rate is 0, which avoids a division by zero.
            this.winRate = (this.gamesCount <= 0) ? 0f : (((float) this.victoryCount) / ((float) this.gamesCount));
        }

        public int gamesCount
        {
            get => 
                this.items[0];
            set
            {
                this.items[0] = value;
            }
        }

        public int victoryCount
        {
            get => 
                this.items[1];
            set
            {
                this.items[1] = value;
            }
        }

        public int defeatCount
        {
            get => 
                this.items[2];
            set
            {
                this.items[2] = value;
            }
        }

        public float winRate
        {
            // Returns the stored percent, not a fraction: setting 0.7 stores 70 and the getter
            // returns 70.
            get => 
                this.items[3];
            set
            {
                // Rounds the fraction to a whole percent, so 2 wins out of 3 games stores 67.
                this.items[3] = Mathf.RoundToInt(value * 100f);
            }
        }

        public int victorySeries
        {
            get => 
                this.items[4];
            set
            {
                this.items[4] = value;
            }
        }

        public int defeatSeries
        {
            get => 
                this.items[5];
            set
            {
                this.items[5] = value;
            }
        }

        public int hoursInBattle
        {
            get => 
                this.items[6];
            set
            {
                this.items[6] = value;
            }
        }

        public int Count() =>
            this.items.Length;

        /// <summary>
        /// The index follows the property order above, from 0 for games to 6 for hours in battle.
        /// </summary>
        public int GetItemByIndex(int index) =>
            this.items[index];
    }
}
