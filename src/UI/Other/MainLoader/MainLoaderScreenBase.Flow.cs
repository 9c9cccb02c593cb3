/*
 * Opens other windows from this container through fixed flow links, optionally hiding the
 * container itself. The login, console and second-display screens each use one private helper.
 * That helper hands the container, two fixed integers and the hide, hide-wait and async flags to
 * WindowSystemFlow.DoFlow. The info screen is opened directly instead: its helper looks up an
 * attach item, shows the window with WindowSystem.Show, can hook a function callback that reports
 * back through FlowFunctionInfoFunctionRoutes, reports the transition, and hides the container
 * before or after showing. Its many public overloads only pick the flags and which
 * OnParametersPass overload, if any, runs on the new window.
 */
using BRINOLIO.UI.EditorTools.Console;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Mobile.Craft;
using BRINOLIO.UI.Other.EmptyScreenSecondDisplay;
using BRINOLIO.UI.Social.Login;
using UnityEngine.UI.Windows;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Mobile;

namespace BRINOLIO.UI.Other.MainLoader {

	public class MainLoaderScreenBase : UnityEngine.UI.Windows.Types.Container {

		/// <summary>
		/// The six public login methods differ only in the flags they pass as (hide, hideWait,
		/// async). Plain is (false, false, false), Hide is (true, false, false) and WaitHide is
		/// (true, true, false). The Async forms repeat these three with async set to true, so
		/// FlowAsyncWaitHideLogin passes (true, true, true).
		/// </summary>
		public virtual LoginScreen FlowLogin() {

			return this.INTERNAL_FlowLogin(false, false, false);
		}

		public virtual LoginScreen FlowHideLogin() {

			return this.INTERNAL_FlowLogin(true, false, false);
		}

		public virtual LoginScreen FlowWaitHideLogin() {

			return this.INTERNAL_FlowLogin(true, true, false);
		}

		public virtual LoginScreen FlowAsyncLogin() {

			return this.INTERNAL_FlowLogin(false, false, true);
		}

		public virtual LoginScreen FlowAsyncHideLogin() {

			return this.INTERNAL_FlowLogin(true, false, true);
		}

		public virtual LoginScreen FlowAsyncWaitHideLogin() {

			return this.INTERNAL_FlowLogin(true, true, true);
		}

		/// <summary>
		/// Both optional callbacks default to null and none of the wrappers here supplies them, so
		/// DoFlow gets null for each; whatever LoginScreen DoFlow returns is passed straight back.
		/// </summary>
		private LoginScreen INTERNAL_FlowLogin(bool hide, bool hideWait, bool async, System.Action<LoginScreen> onParametersPassCall = null, System.Action<LoginScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<LoginScreen>(this, 7, 8, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}

		/// <summary>
		/// Same six-wrapper flag pattern as the login methods; only the screen type and the second
		/// integer given to DoFlow differ (47 here, 8 for login).
		/// </summary>
		public virtual ConsoleScreen FlowConsole() {

			return this.INTERNAL_FlowConsole(false, false, false);
		}

		public virtual ConsoleScreen FlowHideConsole() {

			return this.INTERNAL_FlowConsole(true, false, false);
		}

		public virtual ConsoleScreen FlowWaitHideConsole() {

			return this.INTERNAL_FlowConsole(true, true, false);
		}

		public virtual ConsoleScreen FlowAsyncConsole() {

			return this.INTERNAL_FlowConsole(false, false, true);
		}

		public virtual ConsoleScreen FlowAsyncHideConsole() {

			return this.INTERNAL_FlowConsole(true, false, true);
		}

		public virtual ConsoleScreen FlowAsyncWaitHideConsole() {

			return this.INTERNAL_FlowConsole(true, true, true);
		}

		private ConsoleScreen INTERNAL_FlowConsole(bool hide, bool hideWait, bool async, System.Action<ConsoleScreen> onParametersPassCall = null, System.Action<ConsoleScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<ConsoleScreen>(this, 7, 47, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}

		/// <summary>
		/// Same six-wrapper pattern again, with 103 as the second integer passed to DoFlow.
		/// </summary>
		public virtual EmptyScreenSecondDisplayScreen FlowEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(false, false, false);
		}

		public virtual EmptyScreenSecondDisplayScreen FlowHideEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(true, false, false);
		}

		public virtual EmptyScreenSecondDisplayScreen FlowWaitHideEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(true, true, false);
		}

		public virtual EmptyScreenSecondDisplayScreen FlowAsyncEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(false, false, true);
		}

		public virtual EmptyScreenSecondDisplayScreen FlowAsyncHideEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(true, false, true);
		}

		public virtual EmptyScreenSecondDisplayScreen FlowAsyncWaitHideEmptyScreenSecondDisplay() {

			return this.INTERNAL_FlowEmptyScreenSecondDisplay(true, true, true);
		}

		private EmptyScreenSecondDisplayScreen INTERNAL_FlowEmptyScreenSecondDisplay(bool hide, bool hideWait, bool async, System.Action<EmptyScreenSecondDisplayScreen> onParametersPassCall = null, System.Action<EmptyScreenSecondDisplayScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<EmptyScreenSecondDisplayScreen>(this, 7, 103, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}

		/// <summary>
		/// The info-screen wrappers have no async form; each public name comes in several overloads
		/// that set hide and hideWait and choose whether a completion callback and window
		/// parameters are supplied.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, null);
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, null);
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, null);
		}

		/// <summary>
		/// Overloads without onFunctionEnds pass null, so no function callback is registered on the
		/// shown window.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, null);
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, null);
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, null);
		}

		private InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<InfoScreen> onParametersPassCall = null) {

			// In the wait-and-hide path this is assigned only inside the callback handed to Hide,
			// so the returned value depends on whether that callback has already run when the
			// method returns.
			InfoScreen newWindow = null;
			// Looked up once and reused for Show, OnDoTransition and Hide, so all three work with
			// the same attach item and its index.
			var attachItem = FlowSystem.GetAttachItem(7, 70);
			// Only when both flags are true does the show wait for the hide to finish. Any other
			// combination takes the else branch: hide true with hideWait false shows first and
			// hides afterwards, while hide false skips hiding even if hideWait is true.
			if (hide == true && hideWait == true) {

				// Show runs only inside the completion callback of Hide, so the container is
				// hidden before the info screen appears.
				this.Hide(() => {

					if (onFunctionEnds != null) {
						// With a completion callback, the init action passed to Show registers a
						// function callback on the new window; each time it fires with an index,
						// the window and that index are wrapped in FlowFunctionInfoFunctionRoutes
						// and handed to onFunctionEnds.
						newWindow = WindowSystem.Show<InfoScreen>(w => {

							WindowSystem.RegisterFunctionCallback(w, index => {

								onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));

							});

						}, attachItem,
						onParametersPassCall
			);
					} else {
						// Without a completion callback no init action is given, but
						// onParametersPassCall still reaches Show.
						newWindow = WindowSystem.Show<InfoScreen>(null, attachItem,
						onParametersPassCall );
					}

					// Reports the transition with the attach item's index, the same two integers
					// used in the lookup, and the hide flag.
					WindowSystem.OnDoTransition(attachItem.index, 7, 70, hide);

				}, attachItem);

			} else {

				// Same show logic as the waiting branch, but run immediately instead of after the
				// hide completes.
				if (onFunctionEnds != null) {
					newWindow = WindowSystem.Show<InfoScreen>(w => {

						WindowSystem.RegisterFunctionCallback(w, index => {

							onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));

						});

					}, attachItem,
					onParametersPassCall
		);
				} else {
					newWindow = WindowSystem.Show<InfoScreen>(null, attachItem,
					onParametersPassCall );
				}

				WindowSystem.OnDoTransition(attachItem.index, 7, 70, hide);

				// Without waiting, the container is hidden only after the info screen has been
				// shown and the transition reported.
				if (hide == true) this.Hide(attachItem);

			}

			return newWindow;
			

		}

		/// <summary>
		/// Overloads with text build an onParametersPassCall lambda that captures their arguments
		/// and calls the matching OnParametersPass on the new InfoScreen; this group passes only
		/// the localization key and its format parameters.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		public virtual InfoScreen FlowFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {

				w.OnParametersPass(text, textParameters);

			});
		}

		/// <summary>
		/// This group also passes a message type ahead of the localized text.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		/// <summary>
		/// This group passes the closeable flag first, then the message type and localized text.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, LocalizationKey text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {

				w.OnParametersPass(closeable, messageType, text, textParameters);

			});
		}

		/// <summary>
		/// This group takes the text as a plain string instead of a LocalizationKey, with a message
		/// type and no closeable flag.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {

				w.OnParametersPass(messageType, text, textParameters);

			});
		}

		/// <summary>
		/// Pairs the info window with the index reported by its function callback; it adds nothing
		/// to WindowRoutes and is the value onFunctionEnds receives.
		/// </summary>
		public class FlowFunctionInfoFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
			public FlowFunctionInfoFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) {}
		}

	}

}
