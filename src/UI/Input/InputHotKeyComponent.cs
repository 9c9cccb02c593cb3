/*
 * Binds a window component to a controller or keyboard action. It shows itself only when the
 * broadcast input mode matches the mode set for the active input source, and it displays the
 * matching button icon. It presses its button when the bound joystick button or action fires. It
 * listens to Manager's static events from OnInit until OnDeinit, and it remembers the last mode
 * and source so repeated notifications do nothing.
 */
using ME;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers.Input;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Metrica;

namespace BRINOLIO.UI.Input {

    public class InputHotKeyComponent : WindowComponent {

        [System.Serializable]
        public class OnActionEvent : ME.Events.SimpleEvent { }
        
        [Header("Input Hot Key Component")]
        public Mode mode;
        public Mode modeStandalone;
        public Action action;

        [Header("Optional")]
        public Image icon;

        [Header("Events")]
        public Button button;
        public OnActionEvent onAction = new OnActionEvent();

        private Mode lastMode = Mode.Default;
        private InputSource lastInputSource = InputSource.None;
        private bool isActive = false;

        public JoystickButton joystickButton = JoystickButton.None;

        public override void Setup(IComponentParameters parameters) {
            
            base.Setup(parameters);

            var p = parameters as InputHotKeyComponentParameters;
            if (p != null) p.Setup(this);

        }

        public override void OnInit() {

            base.OnInit();

            // lastMode starts as Default, so this call runs UpdateMode(None, None), which hides
            // the component until a real mode arrives. The UpdateIcon that follows returns at
            // once, because lastMode is now None.
            this.OnModeChanged(Mode.None, InputSource.None);
            
            this.UpdateIcon();
            
            Manager.onJoystickInput.AddListener(this.OnJoystickInput);
            Manager.onModeChanged.AddListener(this.OnModeChanged);
            Manager.onActionFired.AddListener(this.OnAction);
            
        }

        public override void OnDeinit(System.Action callback) {

            base.OnDeinit(callback);

            Manager.onJoystickInput.RemoveListener(this.OnJoystickInput);
            Manager.onModeChanged.RemoveListener(this.OnModeChanged);
            Manager.onActionFired.RemoveListener(this.OnAction);

        }

        private void OnJoystickInput(Rewired.InputActionEventType eventType, JoystickButton button) {
            
            if (this.isActive == false) return;

            if (this.GetComponentState() != UnityEngine.UI.Windows.WindowObjectState.Shown) return;
            if (WindowSystem.GetTopWindow() != this.GetWindow()) return;
            
            if (this.joystickButton != button) return;

            this.Apply();

        }

        private void OnModeChanged(Mode mode, InputSource inputSource) {
            
            // Unity's overloaded equality lets this skip a destroyed component that still receives
            // the static event.
            if (this == null) return;

            if (this.lastMode == mode &&
                this.lastInputSource == inputSource) return;
            
            this.UpdateMode(mode, inputSource);

            this.lastMode = mode;
            this.lastInputSource = inputSource;

        }

        private void OnAction(Action action, InputSource inputSource) {
            
            if (this.action != action) return;

            var m = this.GetModeFromSource(inputSource);
            // An action counts only when its source maps to the mode the component currently
            // shows.
            if (m != this.lastMode) return;

            this.Apply();

        }

        public void UpdateIcon() {
            this.UpdateIcon(this.lastMode);
        }

        public void UpdateMode(Mode mode) {
            this.UpdateMode(mode, this.lastInputSource);
        }

        /// <summary>
        /// Shows only when the source-derived mode equals the broadcast one and is not None. With a
        /// Joystick source the field mode is compared and with KeyboardAndMouse modeStandalone; any
        /// other source always hides the component.
        /// </summary>
        public void UpdateMode(Mode mode, InputSource inputSource) {
            
            var m = this.GetModeFromSource(inputSource);
            if (m != mode || m == Mode.None) {
                this.isActive = false;
                this.Hide();
                return;
            }
            
            this.UpdateIcon(m);
            this.isActive = true;
            this.Show();

        }

        private Mode GetModeFromSource(InputSource inputSource) {

            if (inputSource == InputSource.Joystick) return this.mode;
            if (inputSource == InputSource.KeyboardAndMouse) return this.modeStandalone;
            return Mode.None;

        }

        private void UpdateIcon(Mode mode) {
            
            if (mode == Mode.None) return;
            if (this.action == Action.None && this.joystickButton == BRINOLIO.Gameplay.Modules.Input.JoystickButton.None) return;

            if (this.icon == null) return;

            // The icon is always looked up for Player1. A null sprite disables the Image rather
            // than showing an empty one.
            var icon = Manager.GetIcon(InputPlayerIndex.Player1, mode, this.action, this.joystickButton);
            this.icon.enabled = icon != null;
            this.icon.sprite = icon;
            this.icon.color = Color.white;

        }

        public void Apply() {
            
            // A non-interactable button blocks everything below, including onAction and the
            // analytics event. With no button assigned, onAction and analytics still run.
            if (this.button != null && this.button.interactable == false) return;
            
            if (this.button != null) this.button.onClick.Invoke();

            this.onAction.Invoke();
            
            Analytics.SendEvent(this.GetWindow().windowId, "hotkey", this.action.ToString());

        }

    }

}
