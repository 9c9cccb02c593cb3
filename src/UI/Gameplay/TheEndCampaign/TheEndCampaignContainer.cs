/*
 * Empty campaign end container that takes all its behavior from its base.
 */
using UnityEngine.UI.Windows.WindowSystemBackend;

namespace BRINOLIO.UI.Gameplay.TheEndCampaign {
    
    public class TheEndCampaignContainer : TheEndCampaignContainerBase {
        
    }

}
