/*
 * Empty base class for the defeat screen. It adds nothing to CampaignContainer.
 */
namespace BRINOLIO.UI.Mobile.Campaign.Defeat
{
    public class DefeatScreenBase : CampaignContainer
    {
        public DefeatScreenBase() : base() { }
    }
}
