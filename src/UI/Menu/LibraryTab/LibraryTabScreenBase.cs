/*
 * Base menu container for the library tab, adding nothing.
 */
namespace BRINOLIO.UI.Menu.LibraryTab {
    public class LibraryTabScreenBase : MenuContainer {}

}
