/*
 * Result of one campaign game: a game id and the stars earned.
 */
namespace BRINOLIO.ServerApi
{
    public class CampaignGameTO : ModelTO
    {
        public int game;
        public int stars;
    }
}
