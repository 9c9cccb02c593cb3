/*
 * Campaign reply carrying gold and gem amounts for the player.
 */
namespace BRINOLIO.ServerApi
{
    public class CampaignResponseTO : ModelTO
    {
        public int gold;
        public int gems;
    }
}
