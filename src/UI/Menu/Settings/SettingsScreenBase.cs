/*
 * Opens a loader screen or an info screen from this settings container through the window flow
 * system. Every public overload only fixes two flags and, optionally, a completion callback and a
 * parameter-passing action, then hands off to one private worker per screen type. The worker looks
 * up a flow attach item and shows the target window. It also wires a completion callback that
 * wraps the reported index in a routes object, signals the transition, and decides whether this
 * container hides and when. The info-screen overloads also forward text, message type and a
 * closeable flag to the new window.
 */
namespace BRINOLIO.UI.Menu.Settings {
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Plugins.Flow;
	using UnityEngine.UI.Windows.Plugins.Localization;

	/// <summary>
	/// Each entry point is virtual, so a derived screen can override how one flow transition opens
	/// its target.
	/// </summary>
	public class SettingsScreenBase : MenuContainer {

		/// <summary>
		/// Handed to a loader caller when the loader window reports completion; it only forwards
		/// the window and the reported index to WindowRoutes.
		/// </summary>
		public class FlowFunctionLoaderFunctionRoutes : WindowRoutes {

			public FlowFunctionLoaderFunctionRoutes(IFunctionIteration window, System.Int32 index) : base(window, index) { }

		}

		/// <summary>
		/// Opens the loader while this container stays visible. The callback gets a routes object
		/// each time the loader reports an index through its function callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionLoaderFunction(false, false, onFunctionEnds);

		}

		/// <summary>
		/// Opens the loader and starts hiding this container straight after, so the show and the
		/// hide run together.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionLoaderFunction(true, false, onFunctionEnds);

		}

		/// <summary>
		/// Hides this container first and opens the loader only inside the hide completion. The
		/// returned reference is whatever newWindow holds when Hide returns, so it is still null if
		/// that completion has not run yet.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionLoaderFunction(true, true, onFunctionEnds);

		}

		/// <summary>
		/// Same flow as the callback overload with a null callback, so no function callback is
		/// registered on the loader.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction() {

			return this.INTERNAL_FlowFunctionLoaderFunction(false, false, null);

		}

		/// <summary>
		/// Hides this container without waiting and registers no completion callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction() {

			return this.INTERNAL_FlowFunctionLoaderFunction(true, false, null);

		}

		/// <summary>
		/// Waits for the hide before showing and registers no completion callback; the return value
		/// follows the same rule as the callback version.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction() {

			return this.INTERNAL_FlowFunctionLoaderFunction(true, true, null);

		}

		/// <summary>
		/// hide selects whether this container is hidden. hideWait, which only matters together
		/// with hide, makes the opening wait until that hide completes. onParametersPassCall is
		/// passed to WindowSystem.Show so callers can push data into the new window. With hideWait
		/// true but hide false, the immediate branch runs and nothing is hidden.
		/// </summary>
		private BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen INTERNAL_FlowFunctionLoaderFunction(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen> onParametersPassCall = null) {
			// Declared outside the branches so the deferred delegate in the waiting path can
			// assign it; it is returned as it stands once the chosen branch has run.
			BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen newWindow = null;
			// The same item goes to Show, Hide and OnDoTransition, and its index is what
			// OnDoTransition receives. The number pair here must match the pair passed to
			// OnDoTransition below.
			var item = FlowSystem.GetAttachItem(93, 193);
			// Waiting path: everything from here to the end of the delegate runs only when the
			// hide completes.
			if (hide == true && hideWait == true) {

				this.Hide(delegate () {

					// Without a callback, nothing is registered, so the loader's completion is not
					// reported back to the caller.
					if (onFunctionEnds != null) {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(w => {

							// Registration happens in Show's initialisation callback on the
							// instance w, so each routes object built later refers to that exact
							// window.
							WindowSystem.RegisterFunctionCallback(w, (index) => {

								onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index));

							});

						}, item, onParametersPassCall);
					} else {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, item, onParametersPassCall);
					}
					// On this path hide is always true, so the transition is reported as a hiding
					// one.
					WindowSystem.OnDoTransition(item.index, 93, 193, hide);

				}, item);
				
			} else {

				// Immediate path, taken whenever hide and hideWait are not both true; it shows the
				// window before anything is hidden.
				if (onFunctionEnds != null) {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(w => {

						WindowSystem.RegisterFunctionCallback(w, (index) => {

							onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index));

						});

					}, item, onParametersPassCall);
				} else {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, item, onParametersPassCall);
				}
				// Signalled after Show has returned and before this container starts hiding, with
				// hide passed through as given.
				WindowSystem.OnDoTransition(item.index, 93, 193, hide);
				// With hide true, hiding starts after the new window was shown, so both
				// transitions overlap. With hide false, this container stays open beneath the
				// loader.
				if (hide == true) this.Hide(item);
			}
			// On the immediate path this is the window Show returned.
			return newWindow;
		}
		/// <summary>
		/// Routes object for info-screen completion; like the loader one, it only forwards the
		/// window and the reported index to WindowRoutes.
		/// </summary>
		public class FlowFunctionInfoFunctionRoutes : WindowRoutes {

			public FlowFunctionInfoFunctionRoutes(IFunctionIteration window, System.Int32 index) : base(window, index) { }

		}

		/// <summary>
		/// Opens the info screen over this container without hiding it and reports each completion
		/// index through the callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds);

		}

		/// <summary>
		/// Opens the info screen and starts hiding this container straight after.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds);

		}

		/// <summary>
		/// Shows the info screen only after this container's hide completes; the returned reference
		/// may still be null at that point, as in the loader flow.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds);

		}

		/// <summary>
		/// No callback and no parameters, so the info screen opens with whatever content it holds
		/// by default.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null);

		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null);

		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction() {

			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null);

		}

		/// <summary>
		/// Mirrors the loader worker step for step. The only differences are the window type, the
		/// routes type and the second number of the attach pair, so a change to one flow usually
		/// belongs in the other too.
		/// </summary>
		private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null) {
			BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen newWindow = null;
			// The second number differs from the loader worker's, so each flow resolves its own
			// attach item. The same pair is repeated in both OnDoTransition calls below.
			var item = FlowSystem.GetAttachItem(93, 194);
			if (hide == true && hideWait == true) {

				// Waiting path: the window is shown, and the transition signalled, only once this
				// container has finished hiding.
				this.Hide(delegate () {

					if (onFunctionEnds != null) {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w => {

							WindowSystem.RegisterFunctionCallback(w, (index) => {

								onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));

							});

						}, item, onParametersPassCall);
					} else {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
					}
					// Reported inside the hide completion, so the signal comes after the hide and
					// after Show.
					WindowSystem.OnDoTransition(item.index, 93, 194, hide);

				}, item);
				
			} else {

				// Immediate path: shows the info screen first, then signals the transition, then
				// hides if requested.
				if (onFunctionEnds != null) {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w => {

						WindowSystem.RegisterFunctionCallback(w, (index) => {

							onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));

						});

					}, item, onParametersPassCall);
				} else {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
				}
				WindowSystem.OnDoTransition(item.index, 93, 194, hide);
				// Hiding starts only after the info screen has been shown and the transition
				// signalled.
				if (hide == true) this.Hide(item);
			}
			return newWindow;
		}

		/// <summary>
		/// The lambda captures text and textParameters and runs only when Show invokes
		/// onParametersPassCall with the new window. The values are therefore delivered to that
		/// instance, not stored on this container.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (window) => { window.OnParametersPass(text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (window) => { window.OnParametersPass(text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (window) => { window.OnParametersPass(text, textParameters); });
		}

		/// <summary>
		/// Without a callback the text still reaches the window, but its completion is not
		/// reported.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (window) => { window.OnParametersPass(text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (window) => { window.OnParametersPass(text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (window) => { window.OnParametersPass(text, textParameters); });
		}

		/// <summary>
		/// Adds a MessageType, forwarded ahead of the text to the matching OnParametersPass
		/// overload on the info screen.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		/// <summary>
		/// Same message-type forwarding with no completion callback registered.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		/// <summary>
		/// Adds closeable as the first forwarded argument. These argument types select the
		/// OnParametersPass overload at compile time.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		/// <summary>
		/// Closeable variant with no completion callback; all three values reach the window through
		/// onParametersPassCall.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Boolean closeable, MessageType messageType, LocalizationKey text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (window) => { window.OnParametersPass(closeable, messageType, text, textParameters); });
		}

		/// <summary>
		/// Takes the text as a plain string instead of a LocalizationKey and forwards it to the
		/// string-typed OnParametersPass overload.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		/// <summary>
		/// String-text variant with no completion callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

		/// <summary>
		/// Waits for this container to hide before showing the info screen with a plain-string
		/// message.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, System.String text, params System.Object[] textParameters) {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (window) => { window.OnParametersPass(messageType, text, textParameters); });
		}

	}

}
