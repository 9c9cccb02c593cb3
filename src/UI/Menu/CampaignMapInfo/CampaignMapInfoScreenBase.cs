/*
 * Empty MenuContainer subclass used as the base type of the campaign map info screen.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.CampaignMapInfo
{
    public class CampaignMapInfoScreenBase : MenuContainer
    {
        public CampaignMapInfoScreenBase()
        {
        }
    }
}
