/*
 * Database item that maps input keys or actions to joystick buttons and keyboard keys. Each lookup
 * takes the first matching item, writes the primary or secondary binding according to that item's
 * mode, and returns true. When nothing matches it returns false and leaves the ref argument
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Input;
using BRINOLIO.Managers.Input;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Input
{
	public class InputConfig : DatabaseItem<InputConfig>
	{
		public List<InputConfig.JoystickItem> joystickItems = new List<InputConfig.JoystickItem>();

		public List<InputConfig.KeyboardItem> keyboardsItems = new List<InputConfig.KeyboardItem>();

		public bool GetJoystickButton(Manager.InputKey inputKey, ref JoystickButton joystickButton)
		{
			InputConfig.JoystickItem item = this.joystickItems.FirstOrDefault((InputConfig.JoystickItem x) => x.inputKey == inputKey);
			if (item == null)
			{
				return false;
			}
			// Joystick items use button2 only when mode is neither default(Mode) nor Mode.Default;
			// otherwise they use button1.
			joystickButton = (item.mode != default(Mode) && item.mode != Mode.Default) ? item.button2 : item.button1;
			return true;
		}

		public bool GetKeyboardButton(Manager.InputKey inputKey, ref KeyCode key)
		{
			InputConfig.KeyboardItem item = this.keyboardsItems.FirstOrDefault((InputConfig.KeyboardItem x) => x.inputKey == inputKey);
			if (item == null)
			{
				return false;
			}
			// Keyboard items use key2 for any mode other than default(Mode).
			key = (item.mode != default(Mode)) ? item.key2.key : item.key1.key;
			return true;
		}

		public bool GetJoystickButton(BRINOLIO.Database.Input.Action action, Mode mode, ref JoystickButton joystickButton)
		{
			// Matches on both action and mode, so the binding chosen follows the requested mode.
			InputConfig.JoystickItem item = this.joystickItems.FirstOrDefault((InputConfig.JoystickItem x) => x.action == action && x.mode == mode);
			if (item == null)
			{
				return false;
			}
			joystickButton = (item.mode != default(Mode) && item.mode != Mode.Default) ? item.button2 : item.button1;
			return true;
		}

		public bool GetKeyboardButton(BRINOLIO.Database.Input.Action action, ref KeyCode key)
		{
			// Matches on action alone and takes the first item whatever its mode.
			InputConfig.KeyboardItem item = this.keyboardsItems.FirstOrDefault((InputConfig.KeyboardItem x) => x.action == action);
			if (item == null)
			{
				return false;
			}
			key = (item.mode != default(Mode)) ? item.key2.key : item.key1.key;
			return true;
		}

		[Serializable]
		public abstract class KeyItem
		{
			public Mode mode;

			public Mode activationMode;

			public BRINOLIO.Database.Input.Action action;

			public Manager.InputKey inputKey;
		}

		[Serializable]
		public class JoystickItem : KeyItem
		{
			public JoystickButton button1;

			public JoystickButton button2;
		}

		[Serializable]
		public class KeyboardItem : KeyItem
		{
			public InputConfig.KeyboardItem.KeyCodeWrapper key1;

			public InputConfig.KeyboardItem.KeyCodeWrapper key2;

			[Serializable]
			public class KeyCodeWrapper
			{
				public KeyCode key;
			}
		}
	}
}
