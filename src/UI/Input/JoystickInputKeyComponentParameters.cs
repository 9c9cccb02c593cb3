/*
 * Overrides a JoystickInputKeyComponent's key and button. Each field carries a flag bit, and Setup
 * copies a field onto the component only when IsChanged reports that bit, leaving the rest at the
 * component's own values.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Input {
    using UI.Menu;
    using Database;
    using Gameplay;
    using Managers;
    using UnityEngine;

    public class JoystickInputKeyComponentParameters : WindowComponentParametersBase {

        [Header("Joystick key: Base"), ParamFlag(1L)]
        public BRINOLIO.Managers.Input.Manager.InputKey inputKey;
        
        [ParamFlag(2L)]
        public UnityEngine.UI.Button button;
        
        public void Setup(JoystickInputKeyComponent component) {

            if (this.IsChanged(1L) == true) {
                
                component.inputKey = this.inputKey;
                
            }

            if (this.IsChanged(2L) == true) {
                
                component.button = this.button;
                
            }

        }

    }

}
