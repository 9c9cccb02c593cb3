/*
 * Campaign settings for a map: its group, the hero lists and an allowed-complexity bitmask that
 * defaults to all levels.
 */
namespace BRINOLIO.Database.Map
{
    public class MapCampaignModule : MapModuleBase
    {
        public MapBaseInfo mapGroup;
        public HeroInfo[] allHeroes;
        public HeroInfo[] availableHeroes;
        [BitMask(typeof(AIComplexitySupport))]
        public AIComplexitySupport availableComplexity = AIComplexitySupport.All;

    }

}
