/*
 * Empty MenuContainer subclass used as the base of the profile popup screen.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.ProfilePopup {
    public class ProfilePopupScreenBase : MenuContainer {
    }

}
