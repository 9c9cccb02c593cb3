/*
 * Opens StatisticsScreen through WindowSystemFlow.DoFlow with the integers 206 and 208, either
 * bare or for a given IProfile. Each public method picks the flag triple from its name and calls
 * INTERNAL_FlowStatistics. IProfile overloads pass a lambda that calls OnParametersPass(profile)
 * on the screen, and overloads with onInstance forward that hook too. The Replays and Things
 * partials of this class use the same shape with other second numbers.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Profile.Statistics;
	using BRINOLIO.Managers.SocialPlatforms;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual StatisticsScreen FlowStatistics() {

			return this.INTERNAL_FlowStatistics(false, false, false);

		}

		public virtual StatisticsScreen FlowHideStatistics() {

			return this.INTERNAL_FlowStatistics(true, false, false);

		}

		public virtual StatisticsScreen FlowWaitHideStatistics() {

			return this.INTERNAL_FlowStatistics(true, true, false);

		}

		public virtual StatisticsScreen FlowAsyncStatistics() {

			return this.INTERNAL_FlowStatistics(false, false, true);

		}

		public virtual StatisticsScreen FlowAsyncHideStatistics() {

			return this.INTERNAL_FlowStatistics(true, false, true);

		}

		public virtual StatisticsScreen FlowAsyncWaitHideStatistics() {

			return this.INTERNAL_FlowStatistics(true, true, true);

		}

		/// <summary>
		/// This is the only place the Statistics pair 206/208 is written, so a change here reaches
		/// all eighteen public Statistics methods.
		/// </summary>
		private StatisticsScreen INTERNAL_FlowStatistics(bool hide, bool hideWait, bool async, System.Action<StatisticsScreen> onParametersPassCall = null, System.Action<StatisticsScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<StatisticsScreen>(this, 206, 208, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// profile is captured in the lambda and reaches OnParametersPass only when DoFlow runs it;
		/// nothing here checks it for null.
		/// </summary>
		public virtual StatisticsScreen FlowStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(false, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// onInstance is the first parameter here but the last argument to the helper.
		/// </summary>
		public virtual StatisticsScreen FlowStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(false, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		public virtual StatisticsScreen FlowHideStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, false, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// Only hide is set, with onInstance forwarded.
		/// </summary>
		public virtual StatisticsScreen FlowHideStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, false, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, true, false), with the profile lambda and a null onInstance.
		/// </summary>
		public virtual StatisticsScreen FlowWaitHideStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, true, false, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual StatisticsScreen FlowWaitHideStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, true, false, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Only async=true; otherwise it equals FlowStatistics(profile).
		/// </summary>
		public virtual StatisticsScreen FlowAsyncStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(false, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual StatisticsScreen FlowAsyncStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(false, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, false, true) without onInstance.
		/// </summary>
		public virtual StatisticsScreen FlowAsyncHideStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, false, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		public virtual StatisticsScreen FlowAsyncHideStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, false, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

		/// <summary>
		/// All three flags are true; the next overload adds onInstance.
		/// </summary>
		public virtual StatisticsScreen FlowAsyncWaitHideStatistics(IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, true, true, (w) => {

				w.OnParametersPass(profile);

			});

		}

		/// <summary>
		/// This is the fullest Statistics entry point: every flag is set and both callbacks are
		/// forwarded.
		/// </summary>
		public virtual StatisticsScreen FlowAsyncWaitHideStatistics(System.Action<StatisticsScreen> onInstance, IProfile profile) {

			return this.INTERNAL_FlowStatistics(true, true, true, (w) => {

				w.OnParametersPass(profile);

			}, onInstance);

		}

	}

}
