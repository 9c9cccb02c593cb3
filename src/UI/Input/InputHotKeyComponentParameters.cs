/*
 * Carries optional overrides for an InputHotKeyComponent. Each field has its own ParamFlag bit.
 * Setup copies a field onto the component only when IsChanged reports that bit, so unflagged
 * fields keep the component's own values.
 */
using ME;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Input;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Metrica;

namespace BRINOLIO.UI.Input {

	public class InputHotKeyComponentParameters : WindowComponentParametersBase {
		
		[Header("Hot key: Base")]
		[ParamFlag(1 << 0)]
		public Mode mode;
		[ParamFlag(1 << 1)]
		public Mode modeStandalone;
		[ParamFlag(1 << 2)]
		public Action action;
		[ParamFlag(1 << 3)]
		public JoystickButton joystickButton;
		[ParamFlag(1 << 4)]
		public Button button;

		public void Setup(InputHotKeyComponent component) {

			// Bits 0 to 4 must stay matched to the ParamFlag on each field above.
			if (this.IsChanged(1 << 0) == true) component.mode = this.mode;
			if (this.IsChanged(1 << 1) == true) component.modeStandalone = this.modeStandalone;
			if (this.IsChanged(1 << 2) == true) component.action = this.action;
			if (this.IsChanged(1 << 3) == true) component.joystickButton = this.joystickButton;
			if (this.IsChanged(1 << 4) == true) component.button = this.button;

		}
		
	}

}
