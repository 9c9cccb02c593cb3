/*
 * Binds one input key, for a player mask, to a window. Pressing that key while the window is
 * active and the component visible clicks the optional button and raises onAction. Setup
 * re-registers the key callback with the input manager and refreshes the icon for that key. With
 * autoConnectedEvents on, the component hides when no joystick remains, and on reconnect shows
 * again only if it was visible before. OnDeinit removes the listeners and key callback and clears
 * onAction.
 */
using System;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers.Input;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace BRINOLIO.UI.Input {

    using Managers;
    using UnityEngine.Events;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using Vector2 = UnityEngine.Vector2;

    public class JoystickInputKeyComponent : WindowComponent {

        [Serializable]
        public class OnActionEvent : ME.Events.SimpleEvent {}
        
        [Header("Input Hot Key Component"), BitMask(typeof(BRINOLIO.Managers.Input.InputPlayerIndex))]
        public BRINOLIO.Managers.Input.InputPlayerIndex playerMask = BRINOLIO.Managers.Input.InputPlayerIndex.Any;
        public BRINOLIO.Managers.Input.Manager.InputKey inputKey;

        [Header("Optional")]
        public Image icon;

        [Header("Events")]
        public Button button;
        public OnActionEvent onAction = new OnActionEvent();
        public bool autoConnectedEvents = true;

        /// <summary>
        /// Set by window active and inactive notifications; key presses are ignored while false.
        /// </summary>
        private bool isActive;
        private NavigationSide direction;
        /// <summary>
        /// Visibility recorded when the last joystick disconnected; it starts false, so a connect
        /// before any recorded disconnect shows nothing.
        /// </summary>
        private bool prevState;

        public override void Setup(IComponentParameters parameters) {

            base.Setup(parameters);

            // Parameters of another type are ignored; matching ones copy only the fields they mark
            // as changed.
            var p = parameters as JoystickInputKeyComponentParameters;
            if (p != null) p.Setup(this);

        }

        public override void OnInit() {

            base.OnInit();

            // Re-applies the serialized mask and key so the key callback gets registered and the
            // icon refreshed.
            this.Setup(this.playerMask, this.inputKey);

            if (this.autoConnectedEvents == true) {

                JoystickInputModule.onJoystickConnected.AddListener(this.OnJoystickConnected);
                JoystickInputModule.onJoystickDisconnected.AddListener(this.OnJoystickDisconnected);

                // Runs a handler once with a null argument to match the current connection state;
                // neither handler reads its argument.
                if (JoystickInputModule.isJoystickConnected == true) {

                    this.OnJoystickConnected(null);

                } else {

                    this.OnJoystickDisconnected(null);

                }

            }

        }

        public override void OnDeinit(Action callback) {

            base.OnDeinit(callback);

            if (this.autoConnectedEvents == true) {

                JoystickInputModule.onJoystickConnected.RemoveListener(this.OnJoystickConnected);
                JoystickInputModule.onJoystickDisconnected.RemoveListener(this.OnJoystickDisconnected);

            }

            // Only a non-None key was registered, so only then is there a callback to remove.
            if (this.inputKey != BRINOLIO.Managers.Input.Manager.InputKey.None) BRINOLIO.Managers.Input.Manager.RemoveCallback(this.playerMask, this.inputKey, this.OnKeyDown);
            this.onAction.RemoveAllListeners();

        }

        private void OnJoystickConnected(Rewired.ControllerStatusChangedEventArgs obj) {

            // Showing requires both an active window and a recorded visible state from the last
            // disconnect.
            if (this.GetWindow().GetActiveState() == ActiveState.Active &&
                this.prevState == true) {

                this.Show();

            }

        }

        private void OnJoystickDisconnected(Rewired.ControllerStatusChangedEventArgs obj) {

            if (this.GetWindow().GetActiveState() == ActiveState.Active) {

                // A disconnect can leave another joystick connected; then the component is shown
                // rather than hidden.
                if (JoystickInputModule.isJoystickConnected == false) {

                    this.prevState = this.IsVisible();
                    this.Hide();

                } else {

                    this.Show();

                }

            }

        }

        public BRINOLIO.Managers.Input.Manager.InputKey GetInputKey() {

            return this.inputKey;

        }

        public NavigationSide GetDirection() {

            return this.direction;

        }

        public void AddCallback(System.Action callback) {

            this.onAction.AddListener(callback);

        }

        public void RemoveCallback(System.Action callback) {

            this.onAction.RemoveListener(callback);

        }

        public void Setup(BRINOLIO.Managers.Input.InputPlayerIndex playerMask, BRINOLIO.Managers.Input.Manager.InputKey inputKey) {

            // Unregister under the old mask and key before they are replaced, or the old binding
            // would keep calling OnKeyDown.
            if (this.inputKey != BRINOLIO.Managers.Input.Manager.InputKey.None) BRINOLIO.Managers.Input.Manager.RemoveCallback(this.playerMask, this.inputKey, this.OnKeyDown);

            this.playerMask = playerMask;
            this.inputKey = inputKey;

            if (this.inputKey != BRINOLIO.Managers.Input.Manager.InputKey.None) {
                // Removing before adding keeps a single registration when Setup is called again
                // with the same mask and key.
                BRINOLIO.Managers.Input.Manager.RemoveCallback(this.playerMask, this.inputKey, this.OnKeyDown);
                BRINOLIO.Managers.Input.Manager.AddCallback(this.playerMask, this.inputKey, this.OnKeyDown);
                this.DoUpdate();
            }
            
        }

        public override void OnWindowActive() {
            
            base.OnWindowActive();
            
            this.isActive = true;
            
        }

        public override void OnWindowInactive() {
            
            base.OnWindowInactive();
            
            this.isActive = false;
            
        }
        
        private void OnKeyDown(Vector2 delta) {

            if (this.isActive == false) return;
            if (this.IsVisible() == false) return;
            
            // Horizontal wins over vertical, so delta (1, 1) gives Right. A delta of (0, 0) leaves
            // None but still triggers Apply.
            this.direction = NavigationSide.None;
            if (delta.x > 0f) {

                this.direction = NavigationSide.Right;

            } else if (delta.x < 0f) {

                this.direction = NavigationSide.Left;

            } else if (delta.y > 0f) {

                this.direction = NavigationSide.Up;

            } else if (delta.y < 0f) {

                this.direction = NavigationSide.Down;

            }
            
            this.DoUpdate();
            this.Apply();

        }

        public void DoUpdate() {

            // A null icon from the input manager disables the Image rather than showing an empty
            // sprite; the colour is reset to white each time.
            if (this.icon != null) {
                
                var icon = BRINOLIO.Managers.Input.Manager.GetIcon(this.playerMask, this.inputKey);
                this.icon.enabled = icon != null;
                this.icon.sprite = icon;
                this.icon.color = UnityEngine.Color.white;

            }

        }

        public void Apply() {

            // A non-interactable button blocks both its click and onAction; with no button, only
            // onAction fires.
            if (this.button != null && 
                this.button.interactable == false) return;

            if (this.button != null) {

                this.button.onClick.Invoke();

            }

            this.onAction.Invoke();

        }

    }

}
