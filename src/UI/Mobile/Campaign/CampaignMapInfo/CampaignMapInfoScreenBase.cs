/*
 * Empty base class for the map info screen. It adds nothing to CampaignContainer.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo
{
    public class CampaignMapInfoScreenBase : CampaignContainer
    {
        public CampaignMapInfoScreenBase() : base() { }
    }
}
