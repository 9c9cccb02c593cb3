/*
 * Opens CustomPopupScreen through WindowSystemFlow.DoFlow with the integers 206 and 237, either
 * without arguments or with a ClientType from MultiplayerCustomTab. All public methods reduce to
 * INTERNAL_FlowCustomPopup, and the method name alone selects the flags; for example,
 * FlowAsyncHideCustomPopup sends hide=true, hideWait=false, async=true. ClientType overloads wrap
 * the value in a callback that calls OnParametersPass on the screen instance. The variants with
 * onInstance forward that hook separately.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual CustomPopupScreen FlowCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(false, false, false);

		}

		public virtual CustomPopupScreen FlowHideCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(true, false, false);

		}

		public virtual CustomPopupScreen FlowWaitHideCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(true, true, false);

		}

		public virtual CustomPopupScreen FlowAsyncCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(false, false, true);

		}

		public virtual CustomPopupScreen FlowAsyncHideCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(true, false, true);

		}

		public virtual CustomPopupScreen FlowAsyncWaitHideCustomPopup() {

			return this.INTERNAL_FlowCustomPopup(true, true, true);

		}

		/// <summary>
		/// The six parameterless wrappers rely on both callbacks defaulting to null. DoFlow
		/// receives the callbacks together with the flags in a fixed positional order.
		/// </summary>
		private CustomPopupScreen INTERNAL_FlowCustomPopup(bool hide, bool hideWait, bool async, System.Action<CustomPopupScreen> onParametersPassCall = null, System.Action<CustomPopupScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<CustomPopupScreen>(this, 206, 237, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// The lambda does not run here: OnParametersPass sees clientType only when DoFlow invokes
		/// the callback, and if it never does, the value is never passed.
		/// </summary>
		public virtual CustomPopupScreen FlowCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(false, false, false, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		/// <summary>
		/// onInstance is added as a separate callback rather than folded into the parameter lambda,
		/// so the two reach DoFlow as distinct arguments.
		/// </summary>
		public virtual CustomPopupScreen FlowCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(false, false, false, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

		public virtual CustomPopupScreen FlowHideCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, false, false, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		public virtual CustomPopupScreen FlowHideCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, false, false, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

		/// <summary>
		/// WaitHide sets hideWait alongside hide; async stays false.
		/// </summary>
		public virtual CustomPopupScreen FlowWaitHideCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, true, false, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		public virtual CustomPopupScreen FlowWaitHideCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, true, false, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

		/// <summary>
		/// Only async is set; hide and hideWait stay false, as in FlowAsyncCustomPopup().
		/// </summary>
		public virtual CustomPopupScreen FlowAsyncCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(false, false, true, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		public virtual CustomPopupScreen FlowAsyncCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(false, false, true, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, false, true) with no onInstance, so DoFlow gets null in that slot.
		/// </summary>
		public virtual CustomPopupScreen FlowAsyncHideCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, false, true, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		public virtual CustomPopupScreen FlowAsyncHideCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, false, true, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

		/// <summary>
		/// All three flags are true; the overload below is identical except that it forwards
		/// onInstance.
		/// </summary>
		public virtual CustomPopupScreen FlowAsyncWaitHideCustomPopup(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, true, true, (w) => {

				w.OnParametersPass(clientType);

			});

		}

		/// <summary>
		/// In this last overload, every DoFlow argument except the two integers comes from the
		/// call.
		/// </summary>
		public virtual CustomPopupScreen FlowAsyncWaitHideCustomPopup(System.Action<CustomPopupScreen> onInstance, BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {

			return this.INTERNAL_FlowCustomPopup(true, true, true, (w) => {

				w.OnParametersPass(clientType);

			}, onInstance);

		}

	}

}
