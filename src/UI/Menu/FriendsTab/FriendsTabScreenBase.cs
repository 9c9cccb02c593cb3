/*
 * Base menu container for the friends tab, adding nothing.
 */
namespace BRINOLIO.UI.Menu.FriendsTab {
    public class FriendsTabScreenBase : MenuContainer {}

}
