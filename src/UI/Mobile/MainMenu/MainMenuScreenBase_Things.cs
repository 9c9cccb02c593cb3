/*
 * Opens ThingsScreen through WindowSystemFlow.DoFlow with the integers 206 and 224, either bare or
 * for a given IProfile. Public methods choose the flag triple by name and call
 * INTERNAL_FlowThings. IProfile overloads hand the screen a lambda that calls
 * OnParametersPass(profile). onInstance overloads forward that hook as a distinct argument.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Profile.Things;
	using BRINOLIO.Managers.SocialPlatforms;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual ThingsScreen FlowThings() {

			return this.INTERNAL_FlowThings(false, false, false);

		}

		public virtual ThingsScreen FlowHideThings() {

			return this.INTERNAL_FlowThings(true, false, false);

		}

		public virtual ThingsScreen FlowWaitHideThings() {

			return this.INTERNAL_FlowThings(true, true, false);

		}

		public virtual ThingsScreen FlowAsyncThings() {

			return this.INTERNAL_FlowThings(false, false, true);

		}

		public virtual ThingsScreen FlowAsyncHideThings() {

			return this.INTERNAL_FlowThings(true, false, true);

		}

		public virtual ThingsScreen FlowAsyncWaitHideThings() {

			return this.INTERNAL_FlowThings(true, true, true);

		}

		/// <summary>
		/// This is the one DoFlow call for Things; the twelve IProfile overloads and the six bare
		/// wrappers all end here.
		/// </summary>
		private ThingsScreen INTERNAL_FlowThings(bool hide, bool hideWait, bool async, System.Action<ThingsScreen> onParametersPassCall = null, System.Action<ThingsScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<ThingsScreen>(this, 206, 224, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// profile is captured by the lambda, so OnParametersPass gets the reference given here
		/// whenever DoFlow invokes it. A null profile passes through unchecked.
		/// </summary>
		public virtual ThingsScreen FlowThings(IProfile profile) {

			return this.INTERNAL_FlowThings(false, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// This adds onInstance, which is forwarded after the parameter lambda.
		/// </summary>
		public virtual ThingsScreen FlowThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(false, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, false, false), with the profile lambda and a null onInstance.
		/// </summary>
		public virtual ThingsScreen FlowHideThings(IProfile profile) {

			return this.INTERNAL_FlowThings(true, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ThingsScreen FlowHideThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(true, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// hideWait is set together with hide; async stays false.
		/// </summary>
		public virtual ThingsScreen FlowWaitHideThings(IProfile profile) {

			return this.INTERNAL_FlowThings(true, true, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ThingsScreen FlowWaitHideThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(true, true, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Only async is set; otherwise it is the same as FlowThings(profile).
		/// </summary>
		public virtual ThingsScreen FlowAsyncThings(IProfile profile) {

			return this.INTERNAL_FlowThings(false, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ThingsScreen FlowAsyncThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(false, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=false, async=true.
		/// </summary>
		public virtual ThingsScreen FlowAsyncHideThings(IProfile profile) {

			return this.INTERNAL_FlowThings(true, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual ThingsScreen FlowAsyncHideThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(true, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// All three flags are true, with no onInstance.
		/// </summary>
		public virtual ThingsScreen FlowAsyncWaitHideThings(IProfile profile) {

			return this.INTERNAL_FlowThings(true, true, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// In this last overload every flag is set and both callbacks are forwarded.
		/// </summary>
		public virtual ThingsScreen FlowAsyncWaitHideThings(System.Action<ThingsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowThings(true, true, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

	}

}
