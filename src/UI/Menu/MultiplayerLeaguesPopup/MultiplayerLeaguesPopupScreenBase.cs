/*
 * Empty base class for the leagues popup screen, deriving from MenuContainer.
 */
namespace BRINOLIO.UI.Menu.MultiplayerLeaguesPopup {

    public class MultiplayerLeaguesPopupScreenBase : MenuContainer {

    }
}
