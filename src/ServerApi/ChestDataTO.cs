/*
 * Describes chest configuration as plain fields: top-level gemSeconds, videoSeconds and
 * chargeInGems values, a Capacity block, and an array of Chest entries. Each Chest uses the nested
 * Range type for min/max bounds. Cards adds a second Range named kind, and Gems adds an integer
 * chance. Because both derive from Range, either can be used wherever a Range is expected.
 */
namespace BRINOLIO.ServerApi
{
    using System;

    public class ChestDataTO : ModelTO
    {
        public int gemSeconds;
        public int videoSeconds;
        public int chargeInGems;
        public Capacity capacity;
        public Chest[] chests;

        public class Cards : ChestDataTO.Range
        {
            public ChestDataTO.Range kind;
        }

        public class Capacity : ModelTO
        {
            public int free;
            public int wins;
            public int slots;
        }

        public class Chest : ModelTO
        {
            public int id;
            public string key;
            public float hours;
            public ChestDataTO.Range gold;
            public ChestDataTO.Cards cards;
            public ChestDataTO.Gems gems;
            public int onceIn;
            public float[] leagueWeight;
        }

        public class Gems : ChestDataTO.Range
        {
            public int chance;
        }

        public class Range : ModelTO
        {
            public int min;
            public int max;
        }
    }
}
