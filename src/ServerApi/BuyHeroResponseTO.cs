/*
 * Reply to a hero purchase: gold, gems and the bought hero item.
 */
namespace BRINOLIO.ServerApi
{
    public class BuyHeroResponseTO : ModelTO
    {
        public int gold;
        public int gems;
        public ProfileResponseTO.HeroClientTO item;
    }
}
