/*
 * Holds a background image and an icon image for one list separator.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.BattlePreparing {
    public class SeparatorComponent : WindowComponent {

        public ImageComponent back;
        public ImageComponent icon;
        
    }
}
