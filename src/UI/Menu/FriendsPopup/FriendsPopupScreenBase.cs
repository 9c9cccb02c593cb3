/*
 * Base menu container for the friends popup, adding nothing.
 */
namespace BRINOLIO.UI.Menu.FriendsPopup {
    public class FriendsPopupScreenBase : MenuContainer {}

}
