/*
 * Joystick key item with a localized caption that reports a navigation direction when clicked,
 * once it has a callback. SetInfo sets up the key and caption and registers OnClick. A click waits
 * for the end of the frame and then passes GetDirection to the stored callback. Clear unregisters
 * the click handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Managers.Input;

namespace BRINOLIO.UI.Menu.Modules {
    
    public class ConsoleItemKeyComponent : BRINOLIO.UI.Input.JoystickInputKeyComponent {
        
        public TextComponent caption;

        private System.Action<NavigationSide> callback;

        public void SetInfo(InputPlayerIndex playerIndex, BRINOLIO.Managers.Input.Manager.InputKey inputKey, LocalizationKey caption, System.Action<NavigationSide> callback = null) {

            // A null callback keeps the previously stored one instead of clearing it, and in that
            // case the handler is not re-registered below.
            if (callback != null) this.callback = callback;
            
            this.Setup(playerIndex, inputKey);
            this.SetCaption(caption);
            
            if (callback != null) {

                // Removing before adding keeps OnClick registered only once across repeated
                // SetInfo calls.
                this.RemoveCallback(this.OnClick);
                this.AddCallback(this.OnClick);

            }

        }

        public void SetCaption(LocalizationKey caption) {

            this.caption.SetText(caption);

        }

        public void Clear() {

            this.RemoveCallback(this.OnClick);

        }

        private void OnClick() {

            // Ignores clicks while this item, or its button when one is set, is inactive or
            // disabled.
            if (this.isActiveAndEnabled == true && (this.button == null || this.button.isActiveAndEnabled == true)) {
                this.StartCoroutine(this.WaitForFrame());
            }

        }

        private IEnumerator WaitForFrame() {
            
            yield return new WaitForEndOfFrame(); //This is required to pass right coords
            // OnClick is registered only together with a non-null callback, so callback is set by
            // the time this runs.
            this.callback(this.GetDirection());

        }

    }
    
}
