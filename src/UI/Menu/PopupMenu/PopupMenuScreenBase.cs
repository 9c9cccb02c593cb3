/*
 * Opens a login, waiting or settings screen from this menu container by sending every public
 * method to one private helper per screen. Each helper forwards to WindowSystemFlow.DoFlow with
 * this container, two numeric constants, three flags and two optional callbacks. Within a screen's
 * set, the public methods differ only in the flag combination their names spell out (Hide,
 * WaitHide, Async) and in which data, if any, they hand to the screen. Waiting methods wrap their
 * data in a lambda that calls OnParametersPass on the screen instance. The class holds no fields,
 * so calls share no state and may come in any order, and whatever DoFlow returns is passed back
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.PopupMenu {
    /// <summary>
    /// Passes itself as the first DoFlow argument, so the source of each transition is the
    /// MenuContainer instance the method is called on. Every Flow method is virtual, so a subclass
    /// can override a single variant without touching the private helpers.
    /// </summary>
    public class PopupMenuScreenBase : MenuContainer {
		/// <summary>
		/// Plain variant with all three flags false and no callbacks. Worked trace: FlowLogin() →
		/// INTERNAL_FlowLogin(false, false, false, null, null) → DoFlow(this, 92, 8, false, false,
		/// null, null, false).
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowLogin() {
			return INTERNAL_FlowLogin(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Hide in the name sets only hide to true. hideWait stays false, which is the one
		/// difference from FlowWaitHideLogin below.
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowHideLogin() {
			return INTERNAL_FlowLogin(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// WaitHide sets both hide and hideWait. Across every method in this class, hideWait is
		/// true only where hide is also true, so no entry point sends hideWait on its own.
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowWaitHideLogin() {
			return INTERNAL_FlowLogin(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Async sets only the async flag, which the helper moves to the last position of the
		/// DoFlow call. Both hide flags stay false.
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowAsyncLogin() {
			return INTERNAL_FlowLogin(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Sets async together with hide and leaves hideWait false, so it matches FlowHideLogin
		/// apart from async.
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowAsyncHideLogin() {
			return INTERNAL_FlowLogin(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// All three flags are true. With this method, each login flag combination used in the
		/// class has exactly one method.
		/// </summary>
		public virtual BRINOLIO.UI.Social.Login.LoginScreen FlowAsyncWaitHideLogin() {
			return INTERNAL_FlowLogin(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// The only place where login flags reach DoFlow, so changing the constants or the argument
		/// order here affects every login variant at once. The callback parameters are typed to
		/// LoginScreen, but every login entry point passes null for both.
		/// </summary>
		private BRINOLIO.UI.Social.Login.LoginScreen INTERNAL_FlowLogin(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Social.Login.LoginScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Social.Login.LoginScreen> onInstance = null) {
			// DoFlow takes async last, while this helper takes it third, so the arguments are
			// reordered here. hide, hideWait and async are all bool, and the two callbacks share
			// one delegate type, so swapping any of them would still compile and would only change
			// behaviour. The constant 92 appears in all three helpers; the second constant is 8
			// here, 28 for waiting and 93 for settings.
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.Social.Login.LoginScreen>(this, 92, 8, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The data-free waiting variants mirror the login ones flag for flag. They pass null for
		/// onParametersPassCall, so OnParametersPass is not called from here and the screen
		/// receives no history or match data.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting() {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Same flags as FlowHideLogin, but routed through INTERNAL_FlowWaiting, so the second
		/// constant DoFlow receives is 28 instead of 8.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting() {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting() {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting() {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting() {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// The all-flags-true data-free waiting variant. The data-carrying overloads below repeat
		/// the same six flag combinations.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting() {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Shared by all waiting overloads, with or without data. Every caller uses named
		/// arguments, so reordering this helper's parameters would not change what the callers
		/// pass.
		/// </summary>
		private BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null) {
			// Same argument order as the login helper. Only the type argument and the second
			// constant, 28, differ, so DoFlow hands back a WaitingScreen that the callers return
			// without a cast.
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>(this, 92, 28, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The history item is not passed to DoFlow directly. It is captured in a lambda given as
		/// onParametersPassCall, so it reaches the screen only when DoFlow invokes that callback
		/// with a WaitingScreen, which then calls the one-argument OnParametersPass.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			// The lambda captures the historyItem parameter, and this method never reassigns it,
			// so the screen gets the value passed in even if the callback runs after this method
			// returns.
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		/// <summary>
		/// onInstance comes first and the data after it, the order every overload with a caller
		/// callback follows. The caller's delegate is forwarded separately from the data lambda, so
		/// passing null for it gives the same DoFlow arguments as the overload above.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Uses the flags (true, false, false), the same triple as FlowHideWaiting(), so the data
		/// lambda is the only difference between the two.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Uses the WaitHide flags (true, true, false). The lambda is identical to the one in
		/// FlowWaiting(historyItem), so the flags are all that set these overloads apart.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Starts the async history variants, which pair async true with the same lambda. This code
		/// does not order the OnParametersPass call against the return of the screen; that timing
		/// is left to DoFlow.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		/// <summary>
		/// Uses the triple (true, false, true) and forwards the caller's onInstance next to the
		/// data lambda.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: null);
		}

		/// <summary>
		/// The last history overload, with all three flags true plus a caller callback. The history
		/// overloads cover the six flag combinations, each with and without onInstance.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(historyItem);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// The match-parameter overloads repeat the history pattern, but their lambda calls the
		/// OnParametersPass overload that takes MultiplayerManager.Matching.Parameters. C# picks
		/// that overload at compile time from the captured variable's static type.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		/// <summary>
		/// The caller callback comes first, then the match parameters. Passing null for onInstance
		/// gives the same DoFlow arguments as FlowWaiting(matchParameters).
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Uses the flags (true, true, false) and hands the match parameters over through the same
		/// lambda shape as the plain variant.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Uses hide and async without hideWait, the triple (true, false, true), the same as
		/// FlowAsyncHideWaiting() and the history overload in the same position.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// All flags are on with match parameters. The lambda is the same as in
		/// FlowWaiting(matchParameters), so changing what reaches the screen means editing every
		/// copy of it.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// The two-value overloads capture the match parameters and the match result in one lambda.
		/// The screen receives both in a single two-argument OnParametersPass call rather than in
		/// two separate calls.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		/// <summary>
		/// onInstance comes first, then both match values. Neither value is inspected here;
		/// whatever the caller passes is captured and handed on unchanged.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Worked trace: FlowWaitHideWaiting(p, r) ends as DoFlow(this, 92, 28, true, true, lambda,
		/// null, false), and the lambda calls w.OnParametersPass(p, r).
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Async hide with both match values. The triple (true, false, true) is what separates it
		/// from FlowAsyncWaitHideWaiting below.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: null);
		}

		/// <summary>
		/// All flags are true, with a caller callback and both match values. onInstance still goes
		/// to DoFlow as its own argument rather than being merged into the data lambda.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// The three-value overloads add restart, which, unlike hide, hideWait and async, is never
		/// sent to DoFlow. It is only captured in the lambda and reaches the screen as the third
		/// argument of OnParametersPass.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		/// <summary>
		/// The bool restart comes last and onInstance first, so a positional call must keep that
		/// order to bind to this overload.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// Worked trace: FlowWaitHideWaiting(p, r, true) → DoFlow(this, 92, 28, true, true, lambda,
		/// null, false). The restart true appears only inside w.OnParametersPass(p, r, true), while
		/// the two trues before the lambda are hide and hideWait.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// The async true goes to DoFlow and the restart value goes to the screen, so the two bools
		/// never mix even though they share a type.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// All three flags are true with all three data values but no caller callback, so
		/// onInstance reaches DoFlow as null.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: null);
		}

		/// <summary>
		/// The last waiting overload: every flag set, a caller callback, and all three data values
		/// in one lambda.
		/// </summary>
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
			return INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true, onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => {
				w.OnParametersPass(matchParameters, matchResult, restart);
			}, onInstance: onInstance);
		}

		/// <summary>
		/// The settings variants take no data and pass no callbacks, like the login ones. Their
		/// DoFlow call differs only in the type argument SettingsScreen and the second constant,
		/// 93.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowSettings() {
			return INTERNAL_FlowSettings(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowHideSettings() {
			return INTERNAL_FlowSettings(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Uses WaitHide flags (true, true, false). As in every group, hideWait is set only
		/// together with hide.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowWaitHideSettings() {
			return INTERNAL_FlowSettings(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncSettings() {
			return INTERNAL_FlowSettings(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Uses async with hide but not hideWait, the triple (true, false, true).
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncHideSettings() {
			return INTERNAL_FlowSettings(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// The all-flags-true settings variant; it is the sixth and last flag combination for this
		/// screen.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncWaitHideSettings() {
			return INTERNAL_FlowSettings(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Same shape as the other two helpers. Its callback parameters are typed to
		/// SettingsScreen, but every public settings method passes null for both.
		/// </summary>
		private BRINOLIO.UI.Menu.Settings.SettingsScreen INTERNAL_FlowSettings(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Menu.Settings.SettingsScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.Settings.SettingsScreen> onInstance = null) {
			// Calls DoFlow with this, the constants 92 and 93, then hide, hideWait, the two
			// callbacks, and async last. The returned SettingsScreen goes back through each public
			// settings method unchanged.
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.Settings.SettingsScreen>(this, 92, 93, hide, hideWait, onParametersPassCall, onInstance, async);
		}
    }

}
