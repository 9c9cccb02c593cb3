/*
 * Identifies a hero by id together with its skinIndex and skinBuildingIndex.
 */
namespace BRINOLIO.ServerApi
{
    public class SetSkinTO : ModelTO
    {
        public int heroId;
        public int skinIndex;
        public int skinBuildingIndex;
    }
}
