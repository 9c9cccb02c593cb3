/*
 * Roulette spin result: step, gems, next gems, hero id and gold.
 */
namespace BRINOLIO.ServerApi
{
    public class RouletteSpinResponseTO : ModelTO
    {
        public int step;
        public int gems;
        public int nextGems;
        public int heroId;
        public int gold;
    }
}
