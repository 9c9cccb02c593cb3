/*
 * Window component with an Init that takes a battle; neither Init nor the constructor does any
 * work.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.EditorTools.Components {
    using BRINOLIO.Gameplay;

    public class PreferencesComponent : WindowComponent {

        public PreferencesComponent() : base() {

        }

        public void Init(Battle battle) {

        }
        
    }
}
