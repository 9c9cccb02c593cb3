/*
 * Base menu container for the clans tab, adding no members.
 */
namespace BRINOLIO.UI.Menu.ClansTab {
    public class ClansTabScreenBase : MenuContainer {}

}
