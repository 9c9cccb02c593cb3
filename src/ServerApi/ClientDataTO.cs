/*
 * Client save data: campaign progress as items holding map ids and stars, and as seasons holding
 * stars and chests, plus a list of award ids.
 */
namespace BRINOLIO.ServerApi
{
    public class ClientDataTO : ModelTO
    {
        public class CampaignTO : ModelTO
        {
            public class ItemTO : ModelTO
            {
                public int[] mapIds;
                public int stars;
            }

            /// <summary>
            /// A campaign season's id and star total, with its chests listed by id and clientId.
            /// </summary>
            public class SeasonTO : ModelTO
            {
                public int id;
                public int stars;
                public ChestTO[] chests;
            }

            public class ChestTO : ModelTO
            {
                public int id;
                public int clientId;
            }

            public ItemTO[] items;
            public SeasonTO[] seasons;
        }

        public class AwardsTO : ModelTO
        {
            public int[] ids;
        }

        public CampaignTO campaign;
        public AwardsTO awards;
    }
}
