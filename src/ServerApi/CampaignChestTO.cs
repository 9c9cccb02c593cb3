/*
 * Request naming a campaign chest by season id and chest id.
 */
namespace BRINOLIO.ServerApi
{
    public class CampaignChestTO : ModelTO
    {
        public int seasonId;
        public int id;
    }
}
