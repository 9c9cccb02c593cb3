/*
 * Opens the Waiting window from this menu screen through WindowSystemFlow.DoFlow, with one public
 * virtual overload for each mix of navigation flags and payload. Every public method forwards to
 * the private INTERNAL_FlowWaiting, which makes the single DoFlow call. The payload never goes to
 * DoFlow directly. A lambda captures it and calls the matching WaitingScreen.OnParametersPass
 * overload on the screen that DoFlow passes to that callback. Method names encode the flags: Hide
 * sets hide, WaitHide sets both hide and hideWait, and Async sets async. A variant taking an
 * Action<WaitingScreen> also forwards it as the onInstance callback.
 */
namespace BRINOLIO.UI.Menu.ArenaTabHero
{
    #region

    using BRINOLIO.Managers.Multiplayer;
    using static BRINOLIO.ServerApi.HistoryListTO;
    using BRINOLIO.UI.BattlePreparing.Waiting;
    using System;
    using UnityEngine.UI.Windows;
    using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;

    #endregion

    /// <summary>
    /// Holds no fields or state of its own. Because every overload is virtual, a derived screen can
    /// replace one navigation variant without touching the others, while the private
    /// INTERNAL_FlowWaiting stays shared by all of them.
    /// </summary>
    public class ArenaTabHeroScreenBase : MenuContainer
    {
        /// <summary>
        /// Passes all three flags as false and no callbacks, so no OnParametersPass overload is
        /// invoked from this class on this path. The return value is whatever DoFlow returns for
        /// the Waiting window.
        /// </summary>
        public virtual WaitingScreen FlowWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: false, hideWait: false, async: false);
        }

        /// <summary>
        /// Same as FlowWaiting() except hide is true; hideWait and async stay false.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: false, async: false);
        }

        /// <summary>
        /// WaitHide variants set hide and hideWait together; none of the overloads in this class
        /// sets hideWait without hide.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, async: false);
        }

        /// <summary>
        /// Differs from FlowWaiting() only in async being true; how DoFlow acts on that flag is
        /// decided inside DoFlow, not here.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: false, hideWait: false, async: true);
        }

        /// <summary>
        /// hide and async are true; hideWait is false.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: false, async: true);
        }

        /// <summary>
        /// Sets all three flags, making it the parameterless counterpart of
        /// FlowAsyncWaitHideWaiting(historyItem) and the other all-true overloads further down.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting()
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, async: true);
        }

        /// <summary>
        /// Single funnel for every public overload. The target is always the Waiting window (137 to
        /// 28), so overloads vary only in the three flags and the two callbacks. Both
        /// callbacks default to null, and the parameterless overloads rely on that to open the
        /// screen without passing any parameters.
        /// </summary>
        private WaitingScreen INTERNAL_FlowWaiting(bool hide = false, bool hideWait = false, bool async = false, Action<WaitingScreen> onParametersPassCall = null, Action<WaitingScreen> onInstance = null)
        {
            // DoFlow takes async as its last argument, while this method takes it third. Keep this
            // mapping aligned when adding or reordering parameters: all three flags are bools, so
            // a swap would still compile. The 137 and the Waiting id are forwarded unchanged on
            // every path.
            return WindowSystemFlow.DoFlow<WaitingScreen>(this, 137, (int)WindowID.Waiting, hide, hideWait, onParametersPassCall, onInstance, async);
        }

        /// <summary>
        /// The lambda captures historyItem, so the item reaches the screen only when DoFlow invokes
        /// onParametersPassCall. Named arguments leave hide, hideWait and async at their false
        /// defaults.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(historyItem));
        }

        /// <summary>
        /// Takes onInstance first, whereas INTERNAL_FlowWaiting takes it last; it is passed by
        /// name, so the order difference does not matter here.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);
        }

        /// <summary>
        /// Example: hide is true, hideWait and async are false, and OnParametersPass(historyItem)
        /// is the callback.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem));
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);
        }

        /// <summary>
        /// hide and hideWait are both true and async is false; historyItem is delivered through the
        /// same captured lambda as the other HistoryItem overloads.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem));
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);
        }

        /// <summary>
        /// Only async is set; the callback still forwards historyItem through OnParametersPass.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem));
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);
        }

        /// <summary>
        /// The leading positional true binds to hide, the first parameter. So this ends up as hide
        /// true, hideWait false, async true, matching FlowAsyncHideWaiting().
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem));
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(historyItem), onInstance: onInstance);
        }

        /// <summary>
        /// The three positional trues fill hide, hideWait and async in order, and the lambda binds
        /// to onParametersPassCall as the fourth argument.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(historyItem));
        }

        /// <summary>
        /// Here onInstance binds by position as the fifth argument. Both callbacks share the type
        /// Action&lt;WaitingScreen&gt;, so reordering them in INTERNAL_FlowWaiting would still
        /// compile but would swap their roles on this line.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, HistoryItem historyItem)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(historyItem), onInstance);
        }

        /// <summary>
        /// Starts the match-parameters family, which mirrors the HistoryItem overloads flag for
        /// flag. Only the captured value and the OnParametersPass overload it selects differ.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters));
        }

        /// <summary>
        /// Forwards onInstance by name next to the parameters callback; all three flags are false.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);
        }

        /// <summary>
        /// hide true; matchParameters reaches the screen only through the callback.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters));
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);
        }

        /// <summary>
        /// hide and hideWait are true, async is false.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters));
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);
        }

        /// <summary>
        /// Only async is true for this parameters overload.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters));
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);
        }

        /// <summary>
        /// As at the HistoryItem version, the unnamed true is hide, so the flags are hide true,
        /// hideWait false, async true.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters));
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters), onInstance: onInstance);
        }

        /// <summary>
        /// All flags are true, passed positionally; matchParameters is captured by the
        /// fourth-argument lambda.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters));
        }

        /// <summary>
        /// onInstance again binds positionally as the fifth argument, after the parameters
        /// callback.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters), onInstance);
        }

        /// <summary>
        /// Starts the family that passes both matchParameters and matchResult, which selects the
        /// two-argument OnParametersPass overload. Both values are captured together in one lambda,
        /// so they arrive at the screen in a single call.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        /// <summary>
        /// Same flags as the previous overload, with onInstance added by name.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);
        }

        /// <summary>
        /// hide true; the pair goes through the two-argument OnParametersPass.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);
        }

        /// <summary>
        /// hide and hideWait are true; matchParameters and matchResult are delivered together.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);
        }

        /// <summary>
        /// async alone is true for the parameters-and-result pair.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);
        }

        /// <summary>
        /// The positional true is hide, so the flags are hide true, hideWait false, async true.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult), onInstance: onInstance);
        }

        /// <summary>
        /// All three flags are positional trues; the fourth positional argument is the lambda
        /// carrying both match values.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters, matchResult));
        }

        /// <summary>
        /// onInstance is positional and last, matching the fifth parameter of INTERNAL_FlowWaiting.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters, matchResult), onInstance);
        }

        /// <summary>
        /// Starts the family that adds restart. restart is a plain bool passed only to the
        /// three-argument OnParametersPass and never to DoFlow, so it does not change the hide,
        /// hideWait or async flags.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        /// <summary>
        /// Same as the previous overload, with onInstance passed by name.
        /// </summary>
        public virtual WaitingScreen FlowWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);
        }

        /// <summary>
        /// hide true; restart travels inside the lambda with the two match values.
        /// </summary>
        public virtual WaitingScreen FlowHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        public virtual WaitingScreen FlowHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(hide: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);
        }

        /// <summary>
        /// hide and hideWait are true, async is false; restart is forwarded unchanged.
        /// </summary>
        public virtual WaitingScreen FlowWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        public virtual WaitingScreen FlowWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(hide: true, hideWait: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);
        }

        /// <summary>
        /// Only async is true; the three values are captured in one lambda.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        public virtual WaitingScreen FlowAsyncWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);
        }

        /// <summary>
        /// The unnamed leading true is hide, giving hide true, hideWait false, async true.
        /// </summary>
        public virtual WaitingScreen FlowAsyncHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        public virtual WaitingScreen FlowAsyncHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, async: true, onParametersPassCall: (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance: onInstance);
        }

        /// <summary>
        /// All three flags are set positionally; the fourth positional argument is the three-value
        /// callback.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters, matchResult, restart));
        }

        /// <summary>
        /// Last overload in the class: all flags are true and both callbacks are passed
        /// positionally, with the parameters callback fourth and onInstance fifth.
        /// </summary>
        public virtual WaitingScreen FlowAsyncWaitHideWaiting(Action<WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart)
        {
            return this.INTERNAL_FlowWaiting(true, true, true, (w) => w.OnParametersPass(matchParameters, matchResult, restart), onInstance);
        }
    }
}
