/*
 * Empty base for the thing popup screen, adding nothing to MenuContainer beyond a parameterless
 * constructor.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using UnityEngine.EventSystems;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.UI.Menu.NewThingPopup {
    public class NewThingPopupScreenBase : MenuContainer {
        
        public NewThingPopupScreenBase() {
        }
    }
}
