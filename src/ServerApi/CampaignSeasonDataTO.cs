/*
 * Nests campaign data two levels deep: an array of seasons, each with its own id, star count and
 * array of chests, and each chest with an id, clientId and stars.
 */
namespace BRINOLIO.ServerApi
{
    public class CampaignSeasonDataTO : ModelTO
    {
        public SeasonTO[] seasons;

        public class ChestTO : ModelTO
        {
            public int id;
            public int clientId;
            public int stars;
        }

        public class SeasonTO : ModelTO
        {
            public int id;
            public ChestTO[] chests;
            public int stars;
        }
    }
}
