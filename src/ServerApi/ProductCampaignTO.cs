/*
 * Extends ProductTO with a groupId, a missionId and a partiallyFree flag.
 */
namespace BRINOLIO.ServerApi
{
    public class ProductCampaignTO : ProductTO
    {
        public int groupId;
        public bool partiallyFree;
        public int missionId;
    }
}
