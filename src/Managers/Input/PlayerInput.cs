/*
 * Holds one player's input state: its player bit mask, the InputPlayerInfo settings taken from the
 * database, and icon sets for a primary platform and a secondary default platform. Manager creates
 * each player and calls Init once, then calls ReinitPlatform when the platform changes. GetIcon
 * serves sprites to the UI, and OnJoystickInput turns presses into Manager callback raises.
 */
using Rewired;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Input;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.EventSystems;
using Platform = BRINOLIO.Database.Input.Platform;

namespace BRINOLIO.Managers.Input {
    [System.Serializable]
    public class PlayerInput {

        [BitMask(typeof(InputPlayerIndex))] public InputPlayerIndex playerMask;
        public InputPlayerInfo settings;
        public InputInfo currentInfo;
        public InputIconInfo currentIconsInfo;
        public InputIconInfo secondaryCurrentIconsInfo;
        public int playerIndex;

        public PlayerInput(int joystickOrder) {
            this.playerIndex = joystickOrder;
        }

        public void Init(InputPlayerIndex playerMask, Platform primaryInputPlatform) {

            this.playerMask = playerMask;

            // Picks the first settings entry whose player flags share a bit with the mask. Without
            // one, no icon set is loaded and both GetIcon overloads return null.
            this.settings = Database.Managers.DatabaseManager.GetFilteredFirst<Database.Input.InputPlayerInfo>(settings => (playerMask & settings.player) == 0 ? false : true);
            if (this.settings != null) {
                this.settings.activePlatform = primaryInputPlatform;
                this.settings.secondaryActivePlatform = JoystickInputModule.GetDefaultPlatformInput();
                // The secondary icon set is fixed here; ReinitPlatform refreshes only the primary
                // set.
                this.secondaryCurrentIconsInfo = Database.Managers.DatabaseManager.GetFilteredFirst<InputIconInfo>(info => info.IsValid(this.settings.secondaryActivePlatform));
            }

            // JoystickInputModule.instance must already exist, so Manager.Initialize has to have
            // run first.
            var im = JoystickInputModule.instance;
            im.InitInputForPlayer(this);

            InitIcons();

        }

        public void InitIcons() {
            
            if (this.settings == null) return;
            
            this.currentInfo = Database.Managers.DatabaseManager.GetFilteredFirst<InputInfo>(info => info.IsValid(this.settings.activePlatform));
            this.currentIconsInfo = Database.Managers.DatabaseManager.GetFilteredFirst<InputIconInfo>(info => info.IsValid(this.settings.activePlatform));

        }

        public void ReinitPlatform() {

            if (this.settings != null) {
                
                this.settings.activePlatform = JoystickInputModule.GetInputPlatform(playerIndex);

                this.InitIcons();

            }

        }

        /// <summary>
        /// Primary uses currentIconsInfo when it is loaded and otherwise falls back to the
        /// secondary set. Secondary turns the action into a KeyCode through the input config.
        /// Primary uses the given joystickButton, or looks one up from action and mode when it is
        /// None. Any failed lookup returns null.
        /// </summary>
        public Sprite GetIcon(Mode mode, Action action, JoystickButton joystickButton, PlatformPriority platformPriority) {

            var info = (platformPriority == PlatformPriority.Primary && this.currentIconsInfo != null ? this.currentIconsInfo : this.secondaryCurrentIconsInfo);
            if (info == null || JoystickInputModule.instance == null || JoystickInputModule.instance.inputConfig == null) return null;

            if (platformPriority == PlatformPriority.Secondary) {

                KeyCode keyCode = KeyCode.None;
                if (JoystickInputModule.instance.inputConfig.GetKeyboardButton(action, ref keyCode) == false) return null;

                return info.GetIcon(keyCode);

            } else {

                if (joystickButton == JoystickButton.None && JoystickInputModule.instance.inputConfig.GetJoystickButton(action, mode, ref joystickButton) == false) return null;

                return info.GetIcon(joystickButton);

            }

        }

        public Sprite GetIcon(Manager.InputKey inputKey, PlatformPriority platformPriority) {
            
            var info = (platformPriority == PlatformPriority.Primary && this.currentIconsInfo != null ? this.currentIconsInfo : this.secondaryCurrentIconsInfo);
            if (info == null || JoystickInputModule.instance == null || JoystickInputModule.instance.inputConfig == null) return null;

            return info.GetIcon(inputKey);

        }

        /// <summary>
        /// Only presses are forwarded. A direction key also raises Move and its axis key with the
        /// same vector: Up with (0, 1) raises Up, Move and MoveVertical, each with (0, 1).
        /// </summary>
        public void OnJoystickInput(Manager.InputKey inputKey, bool pressed, Vector2 direction) {

            if (pressed == false) return;

            Manager.RaiseCallback(this.playerMask, inputKey, direction);
            
            if (inputKey == Manager.InputKey.Up || inputKey == Manager.InputKey.Down) {
                
                Manager.RaiseCallback(this.playerMask, Manager.InputKey.Move, direction);
                Manager.RaiseCallback(this.playerMask, Manager.InputKey.MoveVertical, direction);

            } else if (inputKey == Manager.InputKey.Left || inputKey == Manager.InputKey.Right) {
                
                Manager.RaiseCallback(this.playerMask, Manager.InputKey.Move, direction);
                Manager.RaiseCallback(this.playerMask, Manager.InputKey.MoveHorizontal, direction);
                
            }

        }

    }

}
