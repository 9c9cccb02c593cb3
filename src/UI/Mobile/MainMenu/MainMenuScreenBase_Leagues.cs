/*
 * Opens LeaguesScreen through WindowSystemFlow.DoFlow with the integers 206 and 211, either bare
 * or for a given userId. Public methods fix the flag triple by name and call INTERNAL_FlowLeagues.
 * The userId overloads supply a callback that calls OnParametersPass(userId) on the screen, and
 * the onInstance overloads forward that hook as well.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Common.Leagues;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual LeaguesScreen FlowLeagues() {

			return this.INTERNAL_FlowLeagues(false, false, false);

		}

		public virtual LeaguesScreen FlowHideLeagues() {

			return this.INTERNAL_FlowLeagues(true, false, false);

		}

		public virtual LeaguesScreen FlowWaitHideLeagues() {

			return this.INTERNAL_FlowLeagues(true, true, false);

		}

		public virtual LeaguesScreen FlowAsyncLeagues() {

			return this.INTERNAL_FlowLeagues(false, false, true);

		}

		public virtual LeaguesScreen FlowAsyncHideLeagues() {

			return this.INTERNAL_FlowLeagues(true, false, true);

		}

		public virtual LeaguesScreen FlowAsyncWaitHideLeagues() {

			return this.INTERNAL_FlowLeagues(true, true, true);

		}

		/// <summary>
		/// This is the single place where the Leagues pair 206/211 is written. Both callbacks
		/// default to null for the parameterless wrappers.
		/// </summary>
		private LeaguesScreen INTERNAL_FlowLeagues(bool hide, bool hideWait, bool async, System.Action<LeaguesScreen> onParametersPassCall = null, System.Action<LeaguesScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<LeaguesScreen>(this, 206, 211, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// userId is a long and is never reassigned, so the lambda captures the value fixed at this
		/// call. There is no range check, so 0 or a negative id reaches OnParametersPass as it is.
		/// </summary>
		public virtual LeaguesScreen FlowLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(false, false, false, (w) => {

				w.OnParametersPass(userId);

			});

		}

		/// <summary>
		/// This is the same as above plus onInstance, which DoFlow gets as a distinct argument.
		/// </summary>
		public virtual LeaguesScreen FlowLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(false, false, false, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

		public virtual LeaguesScreen FlowHideLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(true, false, false, (w) => {

				w.OnParametersPass(userId);

			});

		}

		public virtual LeaguesScreen FlowHideLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(true, false, false, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=true, async=false.
		/// </summary>
		public virtual LeaguesScreen FlowWaitHideLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(true, true, false, (w) => {

				w.OnParametersPass(userId);

			});

		}

		public virtual LeaguesScreen FlowWaitHideLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(true, true, false, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

		/// <summary>
		/// Only async is set; otherwise it equals FlowLeagues(userId).
		/// </summary>
		public virtual LeaguesScreen FlowAsyncLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(false, false, true, (w) => {

				w.OnParametersPass(userId);

			});

		}

		public virtual LeaguesScreen FlowAsyncLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(false, false, true, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

		/// <summary>
		/// Trace: FlowAsyncHideLeagues(42) sends (true, false, true) and a lambda that later calls
		/// OnParametersPass(42).
		/// </summary>
		public virtual LeaguesScreen FlowAsyncHideLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(true, false, true, (w) => {

				w.OnParametersPass(userId);

			});

		}

		public virtual LeaguesScreen FlowAsyncHideLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(true, false, true, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

		public virtual LeaguesScreen FlowAsyncWaitHideLeagues(long userId) {

			return this.INTERNAL_FlowLeagues(true, true, true, (w) => {

				w.OnParametersPass(userId);

			});

		}

		/// <summary>
		/// All flags are true and both callbacks are forwarded, making this the most complete
		/// Leagues entry point.
		/// </summary>
		public virtual LeaguesScreen FlowAsyncWaitHideLeagues(System.Action<LeaguesScreen> onInstance, long userId) {

			return this.INTERNAL_FlowLeagues(true, true, true, (w) => {

				w.OnParametersPass(userId);

			}, onInstance);

		}

	}

}
