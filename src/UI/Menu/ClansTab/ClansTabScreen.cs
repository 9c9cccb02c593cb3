/*
 * Clans tab screen with nothing beyond its base container.
 */
namespace BRINOLIO.UI.Menu.ClansTab {

    public class ClansTabScreen : ClansTabScreenBase {
        
        public ClansTabScreen() {}

    }

}
