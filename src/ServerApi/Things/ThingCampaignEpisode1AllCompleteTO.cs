/*
 * Adds no fields to ThingDataBaseTO.
 */
namespace BRINOLIO.ServerApi.Things
{
    public class ThingCampaignEpisode1AllCompleteTO : ThingDataBaseTO
    {
    }
}
