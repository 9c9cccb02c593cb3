/*
 * Opens the gameplay screen or an info screen from the waiting screen. Each public method is a
 * thin overload that fixes up to three mode flags and may build a callback that passes parameters
 * to the new window. Every gameplay overload goes through INTERNAL_FlowGameplay, which hands the
 * flags and callbacks to WindowSystemFlow.DoFlow together with a fixed pair of numeric
 * identifiers. Every info overload goes through INTERNAL_FlowFunctionInfoFunction, which resolves
 * an attach item, shows InfoScreen, records the transition and hides this screen either before or
 * after the show. An optional onFunctionEnds callback is registered on the shown info window and
 * later receives a FlowFunctionInfoFunctionRoutes built from that window and an index.
 */
using System;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine.UI.Windows;
using BRINOLIO.Database;
using Parameters = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters;
using Result = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using Mode = BRINOLIO.Gameplay.Battle.Mode;
using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
namespace BRINOLIO.UI.BattlePreparing.Waiting
{
	/// <summary>
	/// Every public flow method is virtual and can be overridden on its own. The two private
	/// helpers are not virtual, so an override that skips the base call also skips the helper and
	/// the shared flag handling inside it.
	/// </summary>
	public class WaitingScreenBase : BattlePreparingContainer
	{
		/// <summary>
		/// The gameplay overloads follow one naming pattern. Plain Flow passes hide false and
		/// hideWait false, Hide sets hide, WaitHide sets both hide and hideWait, and the Async
		/// prefix sets async. For example, FlowAsyncWaitHideGameplay passes (true, true, true).
		/// This parameterless form passes no parameter callback, so nothing here calls
		/// OnParametersPass on the gameplay screen.
		/// </summary>
		public virtual GameplayScreen FlowGameplay()
        {
			return this.INTERNAL_FlowGameplay(false, false, false);
		}
		/// <summary>
		/// Same as FlowGameplay but with hide true, so DoFlow is also asked to hide this waiting
		/// screen.
		/// </summary>
		public virtual GameplayScreen FlowHideGameplay()
        {
			return this.INTERNAL_FlowGameplay(true, false, false);
		}
		/// <summary>
		/// Sets hideWait together with hide. Both flags reach DoFlow unchanged, and what waiting
		/// means is decided there.
		/// </summary>
		public virtual GameplayScreen FlowWaitHideGameplay()
        {
			return this.INTERNAL_FlowGameplay(true, true, false);
		}
		/// <summary>
		/// Only the gameplay flows expose the async flag. The info flows have no async variants.
		/// </summary>
		public virtual GameplayScreen FlowAsyncGameplay()
        {
			return this.INTERNAL_FlowGameplay(false, false, true);
		}
		public virtual GameplayScreen FlowAsyncHideGameplay()
        {
			return this.INTERNAL_FlowGameplay(true, false, true);
		}
		/// <summary>
		/// All three flags are set: (true, true, true).
		/// </summary>
		public virtual GameplayScreen FlowAsyncWaitHideGameplay()
        {
			return this.INTERNAL_FlowGameplay(true, true, true);
		}
		/// <summary>
		/// Single funnel for every gameplay overload. The flags and both optional callbacks are
		/// forwarded unchanged, so any change to how gameplay is opened belongs here.
		/// onParametersPassCall defaults to null for the parameterless overloads, and onInstance
		/// stays null unless a caller supplies it.
		/// </summary>
		GameplayScreen INTERNAL_FlowGameplay(bool hide, bool hideWait, bool async, Action<GameplayScreen> onParametersPassCall = null, Action<GameplayScreen> onInstance = null)
        {
			// 28 and 34 are fixed identifiers passed to DoFlow on every call. async moves from the
			// third parameter of this helper to the last argument of DoFlow, so the two argument
			// lists must be kept in step when either changes.
			return WindowSystemFlow.DoFlow<GameplayScreen>(this, 28, 34, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The overloads taking map, mode, onProgress, result and matchingParameters wrap them in a
		/// lambda. The lambda captures these variables, so the values reach the gameplay screen
		/// only when the lambda is invoked on the new window, not at the time of this call.
		/// </summary>
		public virtual GameplayScreen FlowGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(false, false, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// The variants with onInstance as the first argument differ only in forwarding that
		/// callback as DoFlow's onInstance. The parameter lambda is identical to the one in the
		/// overload without it.
		/// </summary>
		public virtual GameplayScreen FlowGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(false, false, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}
		/// <summary>
		/// Flags are (true, false, false): this screen is hidden without waiting, synchronously.
		/// </summary>
		public virtual GameplayScreen FlowHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, false, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// Same flags as the overload above, plus the caller's onInstance.
		/// </summary>
		public virtual GameplayScreen FlowHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, false, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}
		/// <summary>
		/// Flags are (true, true, false).
		/// </summary>
		public virtual GameplayScreen FlowWaitHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, true, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowWaitHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, true, false, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}
		/// <summary>
		/// Flags are (false, false, true): no hiding, async only.
		/// </summary>
		public virtual GameplayScreen FlowAsyncGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(false, false, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowAsyncGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(false, false, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}
		/// <summary>
		/// Flags are (true, false, true).
		/// </summary>
		public virtual GameplayScreen FlowAsyncHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, false, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowAsyncHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, false, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}
		/// <summary>
		/// Flags are (true, true, true), the only combination that sets every flag.
		/// </summary>
		public virtual GameplayScreen FlowAsyncWaitHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, true, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded. This ends the five-argument family of twelve
		/// overloads.
		/// </summary>
		public virtual GameplayScreen FlowAsyncWaitHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters)
        {
			return this.INTERNAL_FlowGameplay(true, true, true, (GameplayScreen w) => {
				w.OnParametersPass(map, mode, onProgress, result, matchingParameters);
			}, onInstance);
		}

		/// <summary>
		/// This second family adds a HistoryItem and calls the six-argument OnParametersPass
		/// overload. Otherwise it repeats the flag pattern of the five-argument family exactly; for
		/// example, FlowWaitHideGameplay here still passes (true, true, false).
		/// </summary>
		public virtual GameplayScreen FlowGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
		{
            return this.INTERNAL_FlowGameplay(false, false, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// historyItem is captured in the lambda like the other arguments, and onInstance is
		/// forwarded separately.
		/// </summary>
		public virtual GameplayScreen FlowGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(false, false, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// Flags are (true, false, false), with historyItem.
		/// </summary>
		public virtual GameplayScreen FlowHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, false, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, false, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// Flags are (true, true, false), with historyItem.
		/// </summary>
		public virtual GameplayScreen FlowWaitHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, true, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowWaitHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, true, false, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// Flags are (false, false, true), with historyItem.
		/// </summary>
		public virtual GameplayScreen FlowAsyncGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(false, false, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowAsyncGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(false, false, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// Flags are (true, false, true), with historyItem.
		/// </summary>
		public virtual GameplayScreen FlowAsyncHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, false, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowAsyncHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, false, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// Flags are (true, true, true), with historyItem.
		/// </summary>
		public virtual GameplayScreen FlowAsyncWaitHideGameplay(MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, true, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, null);
		}
		/// <summary>
		/// Same as above with onInstance forwarded.
		/// </summary>
		public virtual GameplayScreen FlowAsyncWaitHideGameplay(Action<GameplayScreen> onInstance, MapBaseInfo map, Mode mode, Action<float> onProgress, Result result, Parameters matchingParameters, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowGameplay(true, true, true, (GameplayScreen w) => {
                w.OnParametersPass(map, mode, onProgress, result, matchingParameters, historyItem);
            }, onInstance);
		}
		/// <summary>
		/// The info overloads use the same naming for hide and hideWait but carry no async flag.
		/// These three pass only onFunctionEnds, so onParametersPassCall takes its default of null
		/// and the info screen receives no text from this call.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds);
		}
		/// <summary>
		/// hide true, hideWait false, so this goes through the show-then-hide path.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds);
		}
		/// <summary>
		/// hide and hideWait are both true, so this goes through the hide-first path.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds);
		}
		/// <summary>
		/// The parameterless forms pass null for both callbacks. That selects the Show branches
		/// that register no function callback and pass no parameters.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction()
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, null);
		}
		/// <summary>
		/// hide true with no callbacks.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction()
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, null);
		}
		/// <summary>
		/// hide and hideWait are both true with no callbacks.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction()
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, null);
		}
		/// <summary>
		/// Shows InfoScreen in one of two orders. When hide and hideWait are both true, this screen
		/// is hidden first and the info screen is shown from inside the Hide callback. Otherwise
		/// the info screen is shown first, the transition is recorded, and this screen is hidden
		/// afterwards only if hide is true. hideWait without hide falls to the second path and
		/// hides nothing.
		/// </summary>
		InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, Action<InfoScreen> onParametersPassCall = null)
        {
			// Declared outside the lambdas so that the Hide callback can assign it. C# captures
			// the variable itself, so an assignment made inside the callback is visible to the
			// return statements below.
			InfoScreen newWindow = null;
			// The attach item for the pair 28, 61 is resolved once and reused for Hide, for Show
			// and, through its index, for OnDoTransition.
			AttachItem attachItem = FlowSystem.GetAttachItem(28, 61);
			// Example: FlowWaitHideFunctionInfoFunction passes (true, true) and takes this branch,
			// while FlowHideFunctionInfoFunction passes (true, false) and skips it.
			if (hide && hideWait)
            {
				// Hide receives the show logic as its callback, together with attachItem. Nothing
				// is shown until that callback runs.
				this.Hide(delegate {
					// A non-null onFunctionEnds needs an init callback as the first Show argument,
					// which registers a function callback on the new window. With null, Show gets
					// a null init callback and no function callback is registered.
					if (onFunctionEnds != null)
                    {
						newWindow = WindowSystem.Show<InfoScreen>(delegate(InfoScreen w) {
							// Each time the registered callback fires with an index, a new
							// FlowFunctionInfoFunctionRoutes wrapping this window and that index
							// is passed to onFunctionEnds.
							WindowSystem.RegisterFunctionCallback(w, delegate(int index) {
								onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
							});
						}, attachItem, onParametersPassCall, new object[0]);
					}
					else
                    {
						// The cast gives the null argument a type, which fixes which Show overload
						// the call binds to.
						newWindow = WindowSystem.Show<InfoScreen>((Action<InfoScreen>)null, attachItem, onParametersPassCall, new object[0]);
					}
					// The transition is recorded after the show, inside the same callback, with
					// the same 28, 61 pair. The hide flag passed here is always true, because this
					// path requires it.
					WindowSystem.OnDoTransition(attachItem.index, 28, 61, hide);
				}, attachItem);
				// Returns newWindow as it stands when Hide returns. Only the callback sets it, so
				// it holds the window only if Hide ran the callback before returning; otherwise it
				// is null.
				return newWindow;
			}
			// Immediate path: the info screen is shown at once, using the same two Show forms as
			// the branch above.
			if (onFunctionEnds != null)
            {
				newWindow = WindowSystem.Show<InfoScreen>(delegate(InfoScreen w) {
					WindowSystem.RegisterFunctionCallback(w, delegate(int index) {
						onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
					});
				}, attachItem, onParametersPassCall, new object[0]);
			}
			else
            {
				newWindow = WindowSystem.Show<InfoScreen>((Action<InfoScreen>)null, attachItem, onParametersPassCall, new object[0]);
			}
			// Recorded right after Show and before any hiding. hide is passed through, so it is
			// false for plain Flow calls.
			WindowSystem.OnDoTransition(attachItem.index, 28, 61, hide);
			// The new window is shown before this one is asked to hide. With hide false, this
			// screen stays as it is.
			if (hide)
				this.Hide(attachItem);
			// On this path Show has already returned, so newWindow is set before the method
			// returns.
			return newWindow;
		}
		/// <summary>
		/// The text overloads pass a lambda that forwards the localization key and its params
		/// arguments. textParameters is the params array, which is empty when the caller passes no
		/// extra arguments.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// Same forwarding with hide true.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// Same forwarding through the hide-first path.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// Same as above with onFunctionEnds null, so no function callback is registered.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// hide true, no function callback.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path, no function callback.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, delegate(InfoScreen w) {
				w.OnParametersPass(text, textParameters);
			});
		}
		/// <summary>
		/// The MessageType variants add the message type as the first OnParametersPass argument,
		/// ahead of the key and its parameters.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true with onFunctionEnds.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path with onFunctionEnds.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// MessageType with the key and no function callback.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true, no function callback.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path, no function callback.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// The closeable variants pass that flag ahead of messageType, which selects the
		/// four-argument OnParametersPass.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true with onFunctionEnds and closeable.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path with onFunctionEnds and closeable.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// closeable without a function callback.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true, closeable, no function callback.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path, closeable, no function callback.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, delegate(InfoScreen w) {
				w.OnParametersPass(closeable, messageType, text, textParameters);
			});
		}
		/// <summary>
		/// These take a plain string rather than a LocalizationKey. The static type of text decides
		/// which OnParametersPass overload the lambda binds to.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true with a string text.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path with a string text.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// String text without a function callback.
		/// </summary>
		public virtual InfoScreen FlowFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// hide true, string text, no function callback.
		/// </summary>
		public virtual InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// Hide-first path, string text, no function callback.
		/// </summary>
		public virtual InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters)
        {
			return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, delegate(InfoScreen w) {
				w.OnParametersPass(messageType, text, textParameters);
			});
		}
		/// <summary>
		/// The route object handed to onFunctionEnds. It adds nothing to WindowRoutes and only
		/// passes the window and index to the base constructor.
		/// </summary>
		public class FlowFunctionInfoFunctionRoutes : WindowRoutes
        {
			/// <summary>
			/// The window parameter is typed as IFunctionIteration. The InfoScreen passed from
			/// INTERNAL_FlowFunctionInfoFunction must convert to that type for the call to compile.
			/// </summary>
			public FlowFunctionInfoFunctionRoutes(IFunctionIteration window, int index) : base(window, index)
            {
			}
		}
	}
}
