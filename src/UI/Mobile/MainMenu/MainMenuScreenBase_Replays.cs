/*
 * Opens ReplaysScreen through WindowSystemFlow.DoFlow with the integers 206 and 210, either bare
 * or for a given IProfile. Public methods choose the flag triple by name and call
 * INTERNAL_FlowReplays. IProfile overloads pass a lambda that calls OnParametersPass(profile) on
 * the screen. onInstance overloads forward that hook as a separate argument.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Profile.Replays;
	using BRINOLIO.Managers.SocialPlatforms;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual ReplaysScreen FlowReplays() {

			return this.INTERNAL_FlowReplays(false, false, false);

		}

		public virtual ReplaysScreen FlowHideReplays() {

			return this.INTERNAL_FlowReplays(true, false, false);

		}

		public virtual ReplaysScreen FlowWaitHideReplays() {

			return this.INTERNAL_FlowReplays(true, true, false);

		}

		public virtual ReplaysScreen FlowAsyncReplays() {

			return this.INTERNAL_FlowReplays(false, false, true);

		}

		public virtual ReplaysScreen FlowAsyncHideReplays() {

			return this.INTERNAL_FlowReplays(true, false, true);

		}

		public virtual ReplaysScreen FlowAsyncWaitHideReplays() {

			return this.INTERNAL_FlowReplays(true, true, true);

		}

		/// <summary>
		/// This holds the one DoFlow call for Replays; the parameterless wrappers depend on its
		/// callbacks defaulting to null.
		/// </summary>
		private ReplaysScreen INTERNAL_FlowReplays(bool hide, bool hideWait, bool async, System.Action<ReplaysScreen> onParametersPassCall = null, System.Action<ReplaysScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<ReplaysScreen>(this, 206, 210, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// profile is captured by reference in the lambda and handed over only when DoFlow invokes
		/// it. A null profile passes through without any check here.
		/// </summary>
		public virtual ReplaysScreen FlowReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(false, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// This is the same as above but forwards onInstance, which comes first in this signature
		/// and last in the helper's.
		/// </summary>
		public virtual ReplaysScreen FlowReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(false, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		public virtual ReplaysScreen FlowHideReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(true, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ReplaysScreen FlowHideReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(true, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, true, false), with the profile lambda and a null onInstance.
		/// </summary>
		public virtual ReplaysScreen FlowWaitHideReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(true, true, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// This adds onInstance to the WaitHide form.
		/// </summary>
		public virtual ReplaysScreen FlowWaitHideReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(true, true, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Only async is set; otherwise it matches FlowReplays(profile).
		/// </summary>
		public virtual ReplaysScreen FlowAsyncReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(false, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ReplaysScreen FlowAsyncReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(false, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=false, async=true.
		/// </summary>
		public virtual ReplaysScreen FlowAsyncHideReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(true, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ReplaysScreen FlowAsyncHideReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(true, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		public virtual ReplaysScreen FlowAsyncWaitHideReplays(IProfile profile) {

			return this.INTERNAL_FlowReplays(true, true, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// All flags are true and both callbacks are forwarded, making this the fullest Replays
		/// entry point.
		/// </summary>
		public virtual ReplaysScreen FlowAsyncWaitHideReplays(System.Action<ReplaysScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowReplays(true, true, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

	}

}
