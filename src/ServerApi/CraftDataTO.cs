/*
 * Lists heroes as ItemTO entries, each pairing a level with card, gold and exp integers.
 */
namespace BRINOLIO.ServerApi
{
    public class CraftDataTO : ModelTO
    {
        public ItemTO[] heroes;

        public class ItemTO : ModelTO
        {
            public int level;
            public int cards;
            public int gold;
            public int exp;
        }
    }
}
