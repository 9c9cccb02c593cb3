/*
 * Maps input keys, joystick buttons and keyboard keys to icon sprites for the platforms this entry
 * is valid on. Each lookup searches the items array linearly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers.Input;

namespace BRINOLIO.Database.Input {
    public class InputIconInfo : InputPlatformInfo<InputIconInfo> {

        [Serializable]
        public class Item {

            public Manager.InputKey inputKey;
            public JoystickButton joystickButton;
            public InputConfig.KeyboardItem.KeyCodeWrapper keyboardKey;
            public Sprite icon;

        }
        public Item[] items;

        public Sprite GetIcon(Manager.InputKey inputKey) {
            // Returns the icon of the first item with this key, or null without any warning when
            // none matches.
            var item = items.FirstOrDefault(item1 => item1.inputKey == inputKey);
            if (item == null) return null;
            return item.icon;
        }

        public Sprite GetIcon(KeyCode keyCode) {
            // Unlike the InputKey lookup, a missing keyboard or joystick icon logs a warning
            // before returning null. If several items share a key, the first one wins.
            var item = items.FirstOrDefault(item1 => item1.keyboardKey.key == keyCode);
            if (item == null) {
                Debug.LogWarning("Icon was not found: " + keyCode, this);
                return null;
            }
            return item.icon;
        }

        public Sprite GetIcon(JoystickButton joystickButton) {
            var item = items.FirstOrDefault(item1 => item1.joystickButton == joystickButton);
            if (item == null) {
                Debug.LogWarning("Icon was not found: " + joystickButton, this);
                return null;
            }
            return item.icon;
        }

    }
}
