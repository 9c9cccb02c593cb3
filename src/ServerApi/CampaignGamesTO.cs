/*
 * A list of CampaignGameTO results, one per campaign game.
 */
using System.Collections.Generic;

namespace BRINOLIO.ServerApi
{
    public class CampaignGamesTO : ModelTO
    {
        public List<CampaignGameTO> items;
    }
}
