/*
 * Routes this menu container to three screens (WaitingScreen, MultiplayerLeaguesPopupScreen and
 * MultiplayerCraftScreen) by handing each request to WindowSystemFlow.DoFlow. Each screen has one
 * private INTERNAL_ method that passes DoFlow this instance, a fixed integer pair for that screen,
 * three flags and two optional callbacks. Every public method is a thin wrapper over one of those
 * three methods. Wrapper names encode the flags: Hide sets hide, WaitHide sets hide and hideWait,
 * Async sets async. Data overloads wrap their arguments in an onParametersPassCall lambda, and
 * overloads with a leading Action forward it as onInstance.
 */
namespace BRINOLIO.UI.Menu.MultiplayerRatingTab {
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.UI.Windows;

	/// <summary>
	/// All routes are virtual and none of them calls another public route; each goes straight to
	/// its INTERNAL_ method. A subclass can therefore override a single overload, such as
	/// FlowAsyncWaiting(historyItem), and leave every sibling unchanged. The class keeps no fields,
	/// so calls share no state and can be made in any order.
	/// </summary>
	public class MultiplayerRatingTabScreenBase : MenuContainer {

		/// <summary>
		/// The constructor does no work of its own, so all setup comes from the base class
		/// constructor.
		/// </summary>
		public MultiplayerRatingTabScreenBase() {
		}

		/// <summary>
		/// Baseline waiting route. All three flags are false and no callbacks are given, so DoFlow
		/// receives null for both onParametersPassCall and onInstance and this class sends the
		/// screen no data.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting() {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false);

		}

		/// <summary>
		/// Identical to FlowWaiting() except that hide is true. The flag is forwarded unchanged;
		/// whatever it does is decided inside DoFlow, not here.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting() {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false);

		}

		/// <summary>
		/// Sets hide and hideWait together. In every wrapper in this class, hideWait is true only
		/// when hide is also true; the combination hide false with hideWait true is never passed.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting() {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false);

		}

		/// <summary>
		/// Only async is true here. The return type is still WaitingScreen, and the value is
		/// whatever DoFlow hands back for an async request.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting() {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true);

		}

		/// <summary>
		/// Flag triple (true, false, true): hide and async without hideWait.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting() {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true);

		}

		/// <summary>
		/// Flag triple (true, true, true). With this method, the six wrappers cover every triple
		/// except the two where hideWait is true and hide is false.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting() {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true);

		}

		/// <summary>
		/// This method is the single funnel for all 54 WaitingScreen wrappers, so the integer pair
		/// 79, 28 appears only here. Changing the pair here changes what DoFlow receives for every
		/// waiting route at once. Both callbacks default to null, and the six no-argument wrappers
		/// rely on those defaults.
		/// </summary>
		private global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting(bool hide, bool hideWait, bool async, Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null) {
			
			// DoFlow takes its arguments in a different order from this method's parameters: this,
			// the two integers, hide, hideWait, the two callbacks, and async last. Keep that order
			// if either signature changes, because the three bools would still compile if swapped
			// by mistake.
			return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>(this, 79, 28, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}
		
		/// <summary>
		/// historyItem is captured by the lambda. OnParametersPass(historyItem) runs when DoFlow
		/// invokes onParametersPassCall, not during this call, and this class has no other path
		/// that delivers the item.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// Same route as above, with a caller-supplied onInstance forwarded as is. In every
		/// overload of this kind, onInstance is the first parameter and the data arguments follow
		/// it.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// hide is true together with the history item. In every history overload the lambda is
		/// built the same way; only the flags and onInstance vary.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// hide is true and both callbacks are set: the history lambda as onParametersPassCall and
		/// the caller's Action as onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, true, false) with the history item and no onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, true, false) with the history item and the caller's onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// async is true. The closure keeps historyItem reachable for as long as DoFlow holds the
		/// callback, so it is still available however late the callback is invoked.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// Async history route with onInstance. A null onInstance passed here is forwarded
		/// unchanged, so this behaves like the overload above.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, true) with the history item.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, true) with the history item and the caller's onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// All flags are true and the history lambda is attached.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: null);

		}

		/// <summary>
		/// The last history overload: all flags are true and both callbacks are supplied.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);

		}

		/// <summary>
		/// The match-parameters overloads mirror the history ones. The lambda calls the
		/// WaitingScreen OnParametersPass overload that takes Parameters; the compiler picks that
		/// overload from the static type of matchParameters.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// Adds the caller's onInstance to the plain match-parameters route. The compiler tells
		/// this overload apart from the two-argument data overloads by the Action type of the first
		/// argument.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, false) with matchParameters.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, false) with matchParameters and the caller's onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, true, false) with matchParameters.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, true, false) with matchParameters and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// Only async is true, and matchParameters is delivered through the lambda.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// Async route with matchParameters and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, true) with matchParameters.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, true) with matchParameters and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// All flags are true and matchParameters is attached.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: null);

		}

		/// <summary>
		/// All flags are true, with matchParameters and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);

		}

		/// <summary>
		/// Passes matchParameters and matchResult together in a single OnParametersPass call. No
		/// overload here sends a result without its parameters.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// The caller's onInstance is added to the two-value route.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, false) with parameters and result.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, false) with parameters, result and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, true, false) with parameters and result.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, true, false) with parameters, result and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// Only async is true, with parameters and result.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// Async route with parameters, result and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, true) with parameters and result.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, true) with parameters, result and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// All flags are true, with parameters and result.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: null);

		}

		/// <summary>
		/// All flags are true, with parameters, result and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);

		}

		/// <summary>
		/// Adds the restart flag as a third value. restart is a parameter of this method, so the
		/// closure sees exactly the bool the caller passed; nothing can change it after this method
		/// returns.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// Restart variant with the caller's onInstance. The flags are all false, so the only
		/// differences from FlowWaiting(matchParameters, matchResult) are the restart value and
		/// onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, false) with parameters, result and restart.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, false) with parameters, result, restart and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, true, false) with parameters, result and restart.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, true, false) with parameters, result, restart and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// Only async is true, with parameters, result and restart.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// Async restart route with onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, true) with parameters, result and restart.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, true) with parameters, result, restart and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// All flags are true, with parameters, result and restart.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: null);

		}

		/// <summary>
		/// The last waiting route: all flags are true, with parameters, result, restart and
		/// onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<global::BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, global::BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {

			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);

		}

		/// <summary>
		/// The leagues-popup routes follow the same six-flag scheme through
		/// INTERNAL_FlowMultiplayerLeaguesPopup. These no-argument forms pass no callbacks.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: false, hideWait: false, async: false);

		}

		/// <summary>
		/// Flag triple (true, false, false) for the leagues popup.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowHideMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: false, async: false);

		}

		/// <summary>
		/// Flag triple (true, true, false) for the leagues popup.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowWaitHideMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: true, async: false);

		}

		/// <summary>
		/// Flag triple (false, false, true) for the leagues popup.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: false, hideWait: false, async: true);

		}

		/// <summary>
		/// Flag triple (true, false, true) for the leagues popup.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncHideMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: false, async: true);

		}

		/// <summary>
		/// Flag triple (true, true, true) for the leagues popup.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncWaitHideMultiplayerLeaguesPopup() {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: true, async: true);

		}

		/// <summary>
		/// This method is the funnel for all 18 leagues-popup wrappers. It differs from the waiting
		/// funnel only in the generic screen type and the second integer.
		/// </summary>
		private global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen INTERNAL_FlowMultiplayerLeaguesPopup(bool hide, bool hideWait, bool async, Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onParametersPassCall = null, Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance = null) {
			
			// The first integer, 79, is the same in all three funnels; only the second differs
			// (28, 120 and 204 respectively).
			return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen>(this, 79, 120, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}
		
		/// <summary>
		/// Sends leagueInfo and userId together in one OnParametersPass call. userId is a long, so
		/// the screen receives exactly the number the caller passed.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: null);

		}

		/// <summary>
		/// Adds the caller's onInstance to the leagues data route; both arguments are forwarded
		/// unchanged.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: false, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, false, false) with leagueInfo and userId.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowHideMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, false, false) with leagueInfo, userId and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowHideMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: false, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		/// <summary>
		/// Flag triple (true, true, false) with leagueInfo and userId.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowWaitHideMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: null);

		}

		/// <summary>
		/// Flag triple (true, true, false) with leagueInfo, userId and onInstance.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowWaitHideMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: true, hideWait: true, async: false, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		/// <summary>
		/// Only async is true, with leagueInfo and userId.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			return INTERNAL_FlowMultiplayerLeaguesPopup(hide: false, hideWait: false, async: true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: null);

		}

		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			// From here on, the leagues overloads pass the flags by position in the order hide,
			// hideWait, async. (false, false, true) here equals the named form one overload above.
			return INTERNAL_FlowMultiplayerLeaguesPopup(false, false, true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncHideMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			// onInstance is left out, so it takes its default of null, the same as the explicit
			// null in the named overloads.
			return INTERNAL_FlowMultiplayerLeaguesPopup(true, false, true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId));

		}

		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncHideMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			// (true, false, true) with the caller's onInstance named explicitly after the
			// positional flags.
			return INTERNAL_FlowMultiplayerLeaguesPopup(true, false, true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncWaitHideMultiplayerLeaguesPopup(global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			// (true, true, true), with onInstance defaulting to null.
			return INTERNAL_FlowMultiplayerLeaguesPopup(true, true, true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId));

		}

		public virtual global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen FlowAsyncWaitHideMultiplayerLeaguesPopup(Action<global::BRINOLIO.UI.Menu.MultiplayerLeaguesPopup.MultiplayerLeaguesPopupScreen> onInstance, global::BRINOLIO.Database.LeagueInfo leagueInfo, long userId) {

			// (true, true, true) with the caller's onInstance; this is the last leagues route.
			return INTERNAL_FlowMultiplayerLeaguesPopup(true, true, true, onParametersPassCall: (w) => w.OnParametersPass(leagueInfo, userId), onInstance: onInstance);

		}

		/// <summary>
		/// The craft routes have no data overloads, so this class never calls OnParametersPass for
		/// the craft screen. The flags are again positional: (false, false, false).
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(false, false, false);

		}

		/// <summary>
		/// Positional (true, false, false): hide only.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowHideMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(true, false, false);

		}

		/// <summary>
		/// Positional (true, true, false): hide and hideWait.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowWaitHideMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(true, true, false);

		}

		/// <summary>
		/// Positional (false, false, true): async only.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowAsyncMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(false, false, true);

		}

		/// <summary>
		/// Positional (true, false, true): hide and async.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowAsyncHideMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(true, false, true);

		}

		/// <summary>
		/// Positional (true, true, true): every flag set.
		/// </summary>
		public virtual global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen FlowAsyncWaitHideMultiplayerCraft() {

			return INTERNAL_FlowMultiplayerCraft(true, true, true);

		}

		/// <summary>
		/// Funnel for the six craft wrappers, with the integer pair 79, 204. Every caller in this
		/// class passes only the three flags, so both callbacks reach DoFlow as null.
		/// </summary>
		private global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen INTERNAL_FlowMultiplayerCraft(bool hide, bool hideWait, bool async, Action<global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen> onParametersPassCall = null, Action<global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen> onInstance = null) {
			
			// The call has the same argument order as the other two funnels; only the generic type
			// and the second integer differ.
			return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<global::BRINOLIO.UI.Menu.MultiplayerCraft.MultiplayerCraftScreen>(this, 79, 204, hide, hideWait, onParametersPassCall, onInstance, async);
			
		}
		
	}

}
