/*
 * Opens a loader screen or an info screen from the shop screen through the window system, in three
 * modes: show the new screen and keep this one, show it and then hide this one, or hide this one
 * and show the new screen once hiding finishes. Every public overload only chooses the mode flags
 * and, for the info screen, the parameters; the real work is done by one private helper per target
 * screen. Each helper looks up a flow attach item by a fixed pair of numbers and shows the target
 * window with it. If a callback is given, the helper registers it so that it receives a routes
 * object when the opened function ends, and it then reports the transition. The three return
 * methods close this screen's own function through WindowSystem.CallFunction, with or without
 * hiding first.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Functions.ShopFunction.Shop
{
	public class ShopScreenBase : ShopFunctionContainer
	{
		/// <summary>
		/// Only wraps the base WindowRoutes constructor; the helper builds it from the opened
		/// window and the index passed to the registered function callback.
		/// </summary>
		public class FlowFunctionLoaderFunctionRoutes : WindowRoutes { public FlowFunctionLoaderFunctionRoutes(IFunctionIteration window, int index) : base(window, index) { } }
		/// <summary>
		/// Shows the loader screen and keeps this screen visible; onFunctionEnds fires with a
		/// routes object when the loader's function ends.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionLoaderFunction(false, false, onFunctionEnds); }
		/// <summary>
		/// Shows the loader screen first, then hides this screen without waiting for the hide to
		/// finish.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionLoaderFunction(true, false, onFunctionEnds); }
		/// <summary>
		/// Hides this screen and shows the loader only from the hide callback; the returned window
		/// stays null unless Hide runs that callback before it returns.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionLoaderFunction(true, true, onFunctionEnds); }
		/// <summary>
		/// These callback-free overloads pass null, so the window is shown with no init action and
		/// no end callback is registered.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction() { return INTERNAL_FlowFunctionLoaderFunction(false, false, null); }
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction() { return INTERNAL_FlowFunctionLoaderFunction(true, false, null); }
		public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction() { return INTERNAL_FlowFunctionLoaderFunction(true, true, null); }
		/// <summary>
		/// hide and hideWait select the mode; onParametersPassCall is passed to WindowSystem.Show
		/// with the item and is null for loader calls made from the public overloads.
		/// </summary>
		private BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen INTERNAL_FlowFunctionLoaderFunction(bool hide, bool hideWait, System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen> onParametersPassCall = null)
		{
			// The window is only assigned inside the Show branches; in the wait mode the
			// assignment happens in a closure, so this default is what gets returned if hiding
			// completes later.
			var newWindow = default(BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen);
			// Both this lookup and the transition report use the same pair 139 and 144, so they
			// must be changed together.
			var item = FlowSystem.GetAttachItem(139, 144);
			// Waiting needs both flags; hideWait alone with hide false falls to the else branch
			// and shows without hiding, though no public overload passes that combination.
			if (hide == true && hideWait == true)
			{
				// Everything in this lambda is deferred until this screen has finished hiding; the
				// attach item is passed along as well.
				Hide(() =>
				{
					// The callback is registered inside the init action so that it is tied to the
					// exact window instance w that Show creates. Each end index that is reported
					// turns into a new routes object.
					if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index))), item, onParametersPassCall);
					else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>)null, item, onParametersPassCall);
					// The transition is reported after the new window is shown, with hide set to
					// true in this branch.
					WindowSystem.OnDoTransition(item.index, 139, 144, hide);
				}, item);
			}
			else
			{
				// Same show-and-register logic as the deferred branch, but it runs immediately.
				if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index))), item, onParametersPassCall);
				else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>)null, item, onParametersPassCall);
				// The transition is reported before this screen starts hiding; hide is false here
				// for the plain overloads.
				WindowSystem.OnDoTransition(item.index, 139, 144, hide);
				// The new window is already shown before this screen hides, so the two screens can
				// be on screen together for a moment.
				if (hide == true) Hide(item);
			}
			return newWindow;
		}
		/// <summary>
		/// Routes object for the info screen, built the same way as the loader's.
		/// </summary>
		public class FlowFunctionInfoFunctionRoutes : WindowRoutes { public FlowFunctionInfoFunctionRoutes(IFunctionIteration window, int index) : base(window, index) { } }
		/// <summary>
		/// Plain info overloads with no parameters; they mirror the loader's three modes exactly.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) { return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction() { return INTERNAL_FlowFunctionInfoFunction(false, false, null); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction() { return INTERNAL_FlowFunctionInfoFunction(true, false, null); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction() { return INTERNAL_FlowFunctionInfoFunction(true, true, null); }
		/// <summary>
		/// Same flow as the loader helper, but for the info screen and with its own attach pair;
		/// the parameter overloads below are the only callers that supply onParametersPassCall.
		/// </summary>
		private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null)
		{
			var newWindow = default(BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen);
			// The pair 139 and 146 is repeated in both transition calls below and must stay in
			// step with them.
			var item = FlowSystem.GetAttachItem(139, 146);
			// Only the WaitHide overloads pass both flags as true; the Hide overloads pass true
			// and false and take the immediate branch.
			if (hide == true && hideWait == true)
			{
				Hide(() =>
				{
					// The window is registered per instance here as well, so each InfoScreen
					// reports to the callback it was shown with.
					if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index))), item, onParametersPassCall);
					else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>)null, item, onParametersPassCall);
					WindowSystem.OnDoTransition(item.index, 139, 146, hide);
				}, item);
			}
			else
			{
				if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index))), item, onParametersPassCall);
				else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>)null, item, onParametersPassCall);
				// The transition is reported after Show and before Hide, the same order as in the
				// loader helper.
				WindowSystem.OnDoTransition(item.index, 139, 146, hide);
				// The hide starts without waiting, right after the info screen has been shown.
				if (hide == true) Hide(item);
			}
			return newWindow;
		}
		/// <summary>
		/// The text and textParameters are captured in a lambda that calls
		/// InfoScreen.OnParametersPass with the same argument list on the screen it receives. With
		/// params and no extra arguments, textParameters is an empty array, not null.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(text, textParameters); }); }
		/// <summary>
		/// Same as above, but with no end callback, so nothing is registered for when the info
		/// screen's function ends.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => { w.OnParametersPass(text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => { w.OnParametersPass(text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => { w.OnParametersPass(text, textParameters); }); }
		/// <summary>
		/// Adds messageType, which is forwarded ahead of the text to the matching OnParametersPass
		/// overload.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		/// <summary>
		/// Callback-free messageType variants; mode flags follow the Flow, FlowHide and
		/// FlowWaitHide naming as in the other groups.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		/// <summary>
		/// Adds closeable in front of messageType; the argument order here must match the
		/// InfoScreen.OnParametersPass overload it calls.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		/// <summary>
		/// Callback-free closeable variants, with the same three mode flag pairs.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => { w.OnParametersPass(closeable, messageType, text, textParameters); }); }
		/// <summary>
		/// These take a plain string as the text instead of a LocalizationKey and forward it to the
		/// string-taking OnParametersPass overload.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		/// <summary>
		/// Callback-free string variants; a caller that passes a string literal with a messageType
		/// ends up here.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
		/// <summary>
		/// Ends this screen's own function at once and leaves it visible; reusable is passed
		/// straight to WindowSystem.CallFunction and defaults to false.
		/// </summary>
		public void FlowFunctionReturn(bool reusable = false) { WindowSystem.CallFunction(this, reusable); }
		/// <summary>
		/// Starts hiding and then reports the function end right away, without waiting for the hide
		/// to finish.
		/// </summary>
		public void FlowHideFunctionReturn(bool reusable = false) { Hide(); WindowSystem.CallFunction(this, reusable); }
		/// <summary>
		/// Reports the function end only from the hide callback, so listeners run after this screen
		/// is fully hidden.
		/// </summary>
		public void FlowWaitHideFunctionReturn(bool reusable = false) { Hide(() => { WindowSystem.CallFunction(this, reusable); }); }
	}
}
