/*
 * Opens the battle-preparing waiting screen from this menu container through one call into the
 * window flow system. There are many public shortcuts, and they differ only in three flags and in
 * which data, if any, they hand to the new screen. Every public method funnels into
 * INTERNAL_FlowWaiting, which passes this container, two fixed integers, the flags and two
 * optional callbacks to WindowSystemFlow.DoFlow, then returns whatever DoFlow returns. Overloads
 * that carry data wrap it in a closure that calls OnParametersPass on the screen, so the data
 * reaches the screen only through DoFlow. The class keeps no fields of its own, so each call
 * stands alone.
 */
using System;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.TutorialTab {
    /// <summary>
    /// Method names encode the flags. A "Hide" part sets hide, "WaitHide" sets both hide and
    /// hideWait, and "Async" sets async. The pairing of hideWait true with hide false never
    /// appears, so adding it would be a case DoFlow is not given by any caller here. All public
    /// methods are virtual, so a subclass can replace one variant without touching the others.
    /// </summary>
    public class TutorialTabScreenBase : MenuContainer {
        /// <summary>
        /// Adds nothing to the MenuContainer base constructor; all behaviour lives in the flow
        /// methods below.
        /// </summary>
        public TutorialTabScreenBase () : base () { }

        /// <summary>
        /// Plain variant with all three flags false and no callbacks. DoFlow gets null for both
        /// onParametersPassCall and onInstance, so this class passes no parameters to the screen.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting () => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false);
        /// <summary>
        /// Same as FlowWaiting but with hide true. Because hideWait stays false, it differs from
        /// FlowWaitHideWaiting on the next line.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting () => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false);
        /// <summary>
        /// Sets both hide and hideWait. Across the class, the only (hide, hideWait) pairs used are
        /// (false, false), (true, false) and this (true, true).
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting () => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false);
        /// <summary>
        /// The async group repeats the three synchronous variants above with only async switched to
        /// true. That gives six flag combinations, and each is repeated for every payload shape
        /// further down.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting () => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting () => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting () => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true);
        /// <summary>
        /// Single funnel for all 54 public overloads. The integers 107 and 28 are passed unchanged
        /// on every call, so editing them here changes every variant at once. The generic argument
        /// fixes the returned type as WaitingScreen. Both callbacks default to null. The @ prefix
        /// lets the contextual keyword async serve as a parameter name. Note that async comes third
        /// in this method's parameters but last in the DoFlow argument list, after the callbacks,
        /// so keep that mapping intact when reordering.
        /// </summary>
        private BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting (Boolean hide, Boolean hideWait, Boolean @async, System.Action<BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, Action<BattlePreparing.Waiting.WaitingScreen> onInstance = null) => WindowSystemFlow.DoFlow<BattlePreparing.Waiting.WaitingScreen> (this, 107, 28, hide, hideWait, onParametersPassCall, onInstance, @async);

        /// <summary>
        /// For the history-item payload, the lambda captures historyItem and calls
        /// OnParametersPass(historyItem) on whatever screen DoFlow hands it. The item is neither
        /// read nor checked here, so a null item is forwarded unchanged.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        /// <summary>
        /// Passes the caller's onInstance alongside the parameter closure. DoFlow, not this class,
        /// decides whether each callback runs and in what order. Each with-callback overload
        /// differs from its twin only by this leading argument.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);
        /// <summary>
        /// Sets hide true and hideWait false, runs synchronously, and passes the history item
        /// through the same kind of closure.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        /// <summary>
        /// Same as the previous overload, plus the caller's onInstance.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);
        /// <summary>
        /// Here the closure is given positionally as the fourth argument. That slot is
        /// onParametersPassCall, so it behaves the same as the named form used elsewhere.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);
        /// <summary>
        /// Async versions of the history-item overloads. The closures are identical and only async
        /// is true.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);
        /// <summary>
        /// Passes the closure positionally. This is valid because the named flags before it sit in
        /// their own positions.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        /// <summary>
        /// Mixes named flags, a positional closure and a named onInstance. The closure still lands
        /// in onParametersPassCall because every argument before it is in its declared position.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);
        /// <summary>
        /// Sets hide, hideWait and async all true, the fullest flag set, with a history item.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, (waitingScreen) => waitingScreen.OnParametersPass (historyItem));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (historyItem), onInstance: onInstance);

        /// <summary>
        /// For the matching-parameters payload, this follows the history-item pattern. The closure
        /// passes matchParameters to the OnParametersPass overload taking that type, chosen at
        /// compile time from the captured parameter's declared type.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        /// <summary>
        /// The closure captures this method's parameter, and nothing here reassigns it, so the
        /// screen receives the reference passed at call time. Changes made to that object before
        /// the callback runs would still be visible to the screen.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);
        /// <summary>
        /// Sets hide and hideWait, runs synchronously, and passes matching parameters only.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);
        /// <summary>
        /// Async counterparts of the matching-parameters overloads, with the same closure and async
        /// true.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);
        /// <summary>
        /// Async with hide, without hideWait, passing matching parameters.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);
        /// <summary>
        /// All flags true with matching parameters.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters), onInstance: onInstance);

        /// <summary>
        /// For the parameters-plus-result payload, both values are captured and passed to the
        /// two-argument OnParametersPass, parameters first and result second. Neither is checked
        /// for null here.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        /// <summary>
        /// Same payload, with the caller's onInstance forwarded next to the closure.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);
        /// <summary>
        /// Sets hide and hideWait and runs synchronously, with parameters and result.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);
        /// <summary>
        /// Async variants for the parameters-plus-result payload.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);
        /// <summary>
        /// All flags true, passing parameters and result.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult), onInstance: onInstance);

        /// <summary>
        /// Adds restart, which is forwarded as the third argument of OnParametersPass after
        /// parameters and result. It is a value type that nothing here reassigns, so the screen
        /// sees exactly the value passed in. For example, FlowWaiting(p, r, true) ends in
        /// OnParametersPass(p, r, true) with all three flags false.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        /// <summary>
        /// Same three-value payload, with onInstance placed before the payload as in every
        /// with-callback overload.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
        /// <summary>
        /// Sets hide and hideWait and runs synchronously, with parameters, result and restart.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: false, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
        /// <summary>
        /// Async counterparts for the three-value payload.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: false, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
        /// <summary>
        /// Async with hide but not hideWait.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: false, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
        /// <summary>
        /// The fullest combination: all three flags true and all three payload values forwarded.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart));
        /// <summary>
        /// The last variant adds onInstance to the fullest combination. Like every overload, it
        /// returns the WaitingScreen from DoFlow without inspecting it, so callers must handle
        /// whatever DoFlow yields.
        /// </summary>
        public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting (Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, Boolean restart) => INTERNAL_FlowWaiting (hide: true, hideWait: true, async: true, onParametersPassCall: (waitingScreen) => waitingScreen.OnParametersPass (matchParameters, matchResult, restart), onInstance: onInstance);
    }
}
