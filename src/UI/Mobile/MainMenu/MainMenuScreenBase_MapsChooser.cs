/*
 * Opens MapsChooserScreen through WindowSystemFlow.DoFlow with the integers 206 and 226, either
 * bare or with an array of MultiplayerManager.Matching.Parameters.Map entries and an int callback.
 * Each public method fixes the flag triple by its name and calls INTERNAL_FlowMapsChooser. The
 * argument overloads pass a lambda that calls OnParametersPass(maps, callback) on the screen
 * instance. Overloads taking onInstance forward that hook too.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Multiplayer.MapsChooser;
	using BRINOLIO.Managers.Multiplayer;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual MapsChooserScreen FlowMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(false, false, false);

		}

		public virtual MapsChooserScreen FlowHideMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(true, false, false);

		}

		public virtual MapsChooserScreen FlowWaitHideMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(true, true, false);

		}

		public virtual MapsChooserScreen FlowAsyncMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(false, false, true);

		}

		public virtual MapsChooserScreen FlowAsyncHideMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(true, false, true);

		}

		public virtual MapsChooserScreen FlowAsyncWaitHideMapsChooser() {

			return this.INTERNAL_FlowMapsChooser(true, true, true);

		}

		/// <summary>
		/// This is the only DoFlow call for this screen. The pair 206/226 and the positional order
		/// (hide, hideWait, callbacks, async) all come from here.
		/// </summary>
		private MapsChooserScreen INTERNAL_FlowMapsChooser(bool hide, bool hideWait, bool async, System.Action<MapsChooserScreen> onParametersPassCall = null, System.Action<MapsChooserScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<MapsChooserScreen>(this, 206, 226, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// maps is captured as an array reference, not copied, so the screen sees element changes
		/// made after this call but before DoFlow runs the lambda. callback is handed to the screen
		/// unchanged, and this class never calls it.
		/// </summary>
		public virtual MapsChooserScreen FlowMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(false, false, false, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		/// <summary>
		/// onInstance leads the parameter list here but is forwarded after the parameter lambda.
		/// </summary>
		public virtual MapsChooserScreen FlowMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(false, false, false, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

		/// <summary>
		/// Trace: (true, false, false). An empty maps array or a null callback reaches
		/// OnParametersPass unchanged, since nothing here checks them.
		/// </summary>
		public virtual MapsChooserScreen FlowHideMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, false, false, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		public virtual MapsChooserScreen FlowHideMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, false, false, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

		/// <summary>
		/// hideWait is set together with hide; async stays false.
		/// </summary>
		public virtual MapsChooserScreen FlowWaitHideMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, true, false, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		public virtual MapsChooserScreen FlowWaitHideMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, true, false, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

		/// <summary>
		/// Only async=true; otherwise it is identical to FlowMapsChooser(maps, callback).
		/// </summary>
		public virtual MapsChooserScreen FlowAsyncMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(false, false, true, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		public virtual MapsChooserScreen FlowAsyncMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(false, false, true, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

		/// <summary>
		/// Trace: FlowAsyncHideMapsChooser(maps, cb) sends (true, false, true), null for
		/// onInstance, and a lambda that later calls OnParametersPass(maps, cb).
		/// </summary>
		public virtual MapsChooserScreen FlowAsyncHideMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, false, true, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		public virtual MapsChooserScreen FlowAsyncHideMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, false, true, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

		/// <summary>
		/// All three flags are true without onInstance; the overload below adds it.
		/// </summary>
		public virtual MapsChooserScreen FlowAsyncWaitHideMapsChooser(MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, true, true, (w) => {

				w.OnParametersPass(maps, callback);

			});

		}

		/// <summary>
		/// Every DoFlow argument except the two integers comes from this call.
		/// </summary>
		public virtual MapsChooserScreen FlowAsyncWaitHideMapsChooser(System.Action<MapsChooserScreen> onInstance, MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback) {

			return this.INTERNAL_FlowMapsChooser(true, true, true, (w) => {

				w.OnParametersPass(maps, callback);

			}, onInstance);

		}

	}

}
