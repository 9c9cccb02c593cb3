/*
 * Routes this menu container to the waiting screen through one shared helper. Each public method
 * fixes three flags (hide, hideWait, async) by its name and, when given data, builds a callback
 * that passes matching parameters, parameters with a result (optionally with a restart flag), or a
 * history item to the screen's OnParametersPass. There are six families of nine overloads with the
 * same argument shapes. Every one ends in INTERNAL_FlowWaiting, which adds fixed menu and screen
 * numbers and calls WindowSystemFlow.DoFlow with this container, returning the WaitingScreen
 * DoFlow gives back. The class keeps no state of its own; the only data carried are the arguments
 * captured by the callbacks.
 */
namespace BRINOLIO.UI.Menu.MultiplayerVersusAITab
{
    using BRINOLIO.Managers.Multiplayer;
    using static BRINOLIO.ServerApi.HistoryListTO;
    using BRINOLIO.UI.BattlePreparing.Waiting;
    using System;
    using UnityEngine.UI.Windows;
    using MatchingParameters = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters;
    using MatchingResult = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;

    /// <summary>
    /// Every public method is virtual, so a subclass can replace one route without affecting the
    /// others. The private helper cannot be overridden, so a change there reaches all routes at
    /// once. The name gives the flags: Async sets async, Hide sets hide, and WaitHide sets both
    /// hide and hideWait. No method sets hideWait without also setting hide.
    /// </summary>
    public class MultiplayerVersusAITabScreenBase : MenuContainer
    {
        /// <summary>
        /// Does no work of its own; any set-up comes from the implicit base constructor call.
        /// </summary>
        public MultiplayerVersusAITabScreenBase()
        {
        }

        /// <summary>
        /// Flags are hide=true, hideWait=false, async=true. Both callbacks are null, so this route
        /// hands the screen no data through OnParametersPass.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(true, false, true, null, null);
        }

        /// <summary>
        /// The lambda captures matchParameters and calls OnParametersPass on whatever WaitingScreen
        /// DoFlow gives it. onInstance is passed through as a separate second callback, untouched
        /// by this method.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, false, true, action, onInstance);
        }

        /// <summary>
        /// Same as the overload above with onInstance fixed to null. Every family repeats this
        /// pattern: each data shape exists once with a leading onInstance and once without.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, false, true, action, null);
        }

        /// <summary>
        /// Parameters and result reach the screen together through the two-argument
        /// OnParametersPass, not as two separate calls.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        /// <summary>
        /// Same as the previous overload with no onInstance callback, so DoFlow gets null there.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        /// <summary>
        /// The restart value is captured with the parameters and result and reaches the screen only
        /// through the three-argument OnParametersPass. It has no effect on the hide, hideWait or
        /// async flags.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        /// <summary>
        /// A HistoryItem replaces the matching data. The screen gets it through the
        /// OnParametersPass overload for that type, and no parameters or result are passed.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(historyItem), onInstance);
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, false, true, w => w.OnParametersPass(historyItem), null);
        }

        /// <summary>
        /// WaitHide family: hide and hideWait are both true and async stays true. With no
        /// arguments, both callbacks are null.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(true, true, true, null, null);
        }

        /// <summary>
        /// Differs from the FlowAsyncHideWaiting overload with the same arguments only in
        /// hideWait=true. The callback built here is the same.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, true, true, action, onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, true, true, action, null);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        /// <summary>
        /// The history-item shape under the async WaitHide flags. onInstance is passed on as given.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(historyItem), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaitHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, w => w.OnParametersPass(historyItem), null);
        }

        /// <summary>
        /// Async route without hiding: hide and hideWait are false and only async is true.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting()
        {
            return this.INTERNAL_FlowWaiting(false, false, true, null, null);
        }

        /// <summary>
        /// Captures matchParameters as in the other families. Only the flag triple (false, false,
        /// true) marks this route.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(false, false, true, action, onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(false, false, true, action, null);
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(historyItem), onInstance);
        }

        public virtual WaitingScreen FlowAsyncWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(false, false, true, w => w.OnParametersPass(historyItem), null);
        }

        /// <summary>
        /// Non-async counterpart of FlowAsyncHideWaiting. The flags are (true, false, false), so
        /// the two families differ only in the last flag.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(true, false, false, null, null);
        }

        /// <summary>
        /// Same callback as the async hide overload with these arguments. Only async=false
        /// separates them.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, false, false, action, onInstance);
        }

        public virtual WaitingScreen FlowHideWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, false, false, action, null);
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        public virtual WaitingScreen FlowHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        public virtual WaitingScreen FlowHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(historyItem), onInstance);
        }

        public virtual WaitingScreen FlowHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, false, false, w => w.OnParametersPass(historyItem), null);
        }

        /// <summary>
        /// Single exit for all fifty-four public methods. Its flag order (hide, hideWait, async)
        /// differs from DoFlow's, where async comes last after both callbacks. Any new or reordered
        /// flag must keep the mapping below in step. Both callbacks default to null, which the
        /// argument-free overloads rely on by passing null explicitly.
        /// </summary>
        private WaitingScreen INTERNAL_FlowWaiting(bool hide, bool hideWait, bool async, Action<WaitingScreen> onParametersPassCall = null, Action<WaitingScreen> onInstance = null)
        {
            // Every route uses this same menu and screen pair. Changing either value here changes
            // the target for every public method, because none of them passes its own.
            int menu = 90;
            int screen = 0x1c;
            // Passed to DoFlow exactly as received, including null from the argument-free
            // overloads.
            Action<WaitingScreen> action = onParametersPassCall;
            // This container is passed as the flow's source. The WaitingScreen that DoFlow returns
            // goes back unchanged through every public method to its caller.
            return WindowSystemFlow.DoFlow<WaitingScreen>(this, menu, screen, hide, hideWait, action, onInstance, async);
        }

        /// <summary>
        /// Plain route: all three flags are false and there are no callbacks. This is the only
        /// family where nothing is hidden and the call is not async.
        /// </summary>
        public virtual WaitingScreen FlowWaiting()
        {
            return this.INTERNAL_FlowWaiting(false, false, false, null, null);
        }

        /// <summary>
        /// Same capture of matchParameters as the other families, under the all-false flags.
        /// onInstance may be null and is passed on as is.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(false, false, false, action, onInstance);
        }

        public virtual WaitingScreen FlowWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(false, false, false, action, null);
        }

        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        public virtual WaitingScreen FlowWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        /// <summary>
        /// Parameters, result and restart go to the three-argument OnParametersPass. No onInstance
        /// callback is given.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(historyItem), onInstance);
        }

        public virtual WaitingScreen FlowWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(false, false, false, w => w.OnParametersPass(historyItem), null);
        }

        /// <summary>
        /// Non-async counterpart of FlowAsyncWaitHideWaiting: hide and hideWait are true and async
        /// is false.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(true, true, false, null, null);
        }

        /// <summary>
        /// The callback is built the same way as in the other families. Only the flag triple (true,
        /// true, false) makes this route different.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, true, false, action, onInstance);
        }

        public virtual WaitingScreen FlowWaitHideWaiting(MatchingParameters matchParameters)
        {
            Action<WaitingScreen> action = w => w.OnParametersPass(matchParameters);
            return this.INTERNAL_FlowWaiting(true, true, false, action, null);
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        public virtual WaitingScreen FlowWaitHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(matchParameters, matchResult), null);
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }

        public virtual WaitingScreen FlowWaitHideWaiting(MatchingParameters matchParameters, MatchingResult matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(matchParameters, matchResult, restart), null);
        }

        /// <summary>
        /// History-item shape of the non-async WaitHide family, with onInstance passed through.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(historyItem), onInstance);
        }

        /// <summary>
        /// Last of the nine shapes. It matches the overload above except that onInstance is null.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, false, w => w.OnParametersPass(historyItem), null);
        }
    }
}
