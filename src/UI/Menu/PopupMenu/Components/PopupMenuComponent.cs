/*
 * Popup menu list type, adding nothing to ListComponent.
 */
namespace BRINOLIO.UI.Menu.PopupMenu.Components {
    using UnityEngine.UI.Windows.Components;

    public class PopupMenuComponent : ListComponent {
    }
}
