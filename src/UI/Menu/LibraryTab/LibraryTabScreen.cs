/*
 * Library tab screen with nothing beyond its base container.
 */
namespace BRINOLIO.UI.Menu.LibraryTab {
    public class LibraryTabScreen : LibraryTabScreenBase {
        
        public LibraryTabScreen() {}

    }

}
