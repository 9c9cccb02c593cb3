/*
 * Opens SettingsScreen from this menu via WindowSystemFlow.DoFlow with the integers 206 and 230.
 * The six wrappers only fix the flag triple; for example, FlowAsyncHideSettings sends hide=true,
 * hideWait=false, async=true.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Common.Settings;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual SettingsScreen FlowSettings() {

			return this.INTERNAL_FlowSettings(false, false, false);

		}

		public virtual SettingsScreen FlowHideSettings() {

			return this.INTERNAL_FlowSettings(true, false, false);

		}

		public virtual SettingsScreen FlowWaitHideSettings() {

			return this.INTERNAL_FlowSettings(true, true, false);

		}

		public virtual SettingsScreen FlowAsyncSettings() {

			return this.INTERNAL_FlowSettings(false, false, true);

		}

		public virtual SettingsScreen FlowAsyncHideSettings() {

			return this.INTERNAL_FlowSettings(true, false, true);

		}

		public virtual SettingsScreen FlowAsyncWaitHideSettings() {

			return this.INTERNAL_FlowSettings(true, true, true);

		}

		private SettingsScreen INTERNAL_FlowSettings(bool hide, bool hideWait, bool async, System.Action<SettingsScreen> onParametersPassCall = null, System.Action<SettingsScreen> onInstance = null) {

			// Settings has no argument overloads, so from this file both callbacks always reach
			// DoFlow as null.
			return WindowSystemFlow.DoFlow<SettingsScreen>(this, 206, 230, hide, hideWait, onParametersPassCall, onInstance, async);

		}

	}

}
