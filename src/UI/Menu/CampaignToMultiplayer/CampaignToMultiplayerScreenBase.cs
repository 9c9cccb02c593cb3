/*
 * Base menu container for the campaign-to-multiplayer screen; it adds nothing.
 */
namespace BRINOLIO.UI.Menu.CampaignToMultiplayer {

    public class CampaignToMultiplayerScreenBase : MenuContainer {}

}
