/*
 * Opens other screens from this multiplayer custom tab container and, on request, hides the
 * container as part of the same step. The friends popup and tab hero screens go through
 * WindowSystemFlow.DoFlow with a fixed pair of constants per target. The AreYouSure, Info and
 * Loader function screens are opened by three private INTERNAL_ methods that look up an attach
 * item, call WindowSystem.Show, report the transition and hide this container. Each public Flow
 * method is a thin wrapper that fixes the hide, hideWait and, for DoFlow targets, async flags;
 * some also capture text arguments into a callback handed to Show. When a completion callback is
 * given, it is registered against the shown window and receives a routes object built from that
 * window and an index.
 */
namespace BRINOLIO.UI.Menu.MultiplayerCustomTab
{
    /// <summary>
    /// Every public entry point is virtual, so a subclass can reroute one navigation by overriding
    /// it. An override that does not call base skips the private INTERNAL_ method, and with it the
    /// attach item lookup and the OnDoTransition report. The class keeps no fields; all state lives
    /// in locals and in closures captured by each call.
    /// </summary>
    public class MultiplayerCustomTabScreenBase : MenuContainer
    {
        /// <summary>
        /// The method name encodes the flags. A plain Flow prefix leaves this container visible,
        /// Hide sets hide alone, WaitHide sets hide and hideWait, and an Async prefix adds async.
        /// This one passes all three as false, so the popup opens and the tab stays as it is.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: false, hideWait: false, async: false);
        }

        /// <summary>
        /// Sets hide to true with hideWait false, so DoFlow is asked to open the popup and also
        /// hide this container, without the wait flag.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowHideFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: true, hideWait: false, async: false);
        }

        /// <summary>
        /// Sets both hide and hideWait. Traced: FlowWaitHideFriendsPopup() calls
        /// INTERNAL_FlowFriendsPopup(true, true, false), which forwards (this, 0x53, 0x70, true,
        /// true, async: false) to DoFlow.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowWaitHideFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: true, hideWait: true, async: false);
        }

        /// <summary>
        /// Same as FlowFriendsPopup, except async is true. The value is passed to DoFlow unchanged;
        /// nothing in this class reads it.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowAsyncFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: false, hideWait: false, async: true);
        }

        /// <summary>
        /// Async variant of FlowHideFriendsPopup: hide true, hideWait false, async true.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowAsyncHideFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: true, hideWait: false, async: true);
        }

        /// <summary>
        /// Async variant of FlowWaitHideFriendsPopup: all three flags true.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen FlowAsyncWaitHideFriendsPopup()
        {
            return this.INTERNAL_FlowFriendsPopup(hide: true, hideWait: true, async: true);
        }

        /// <summary>
        /// Holds the shared call for the six friends popup wrappers. None of them passes
        /// onParametersPassCall or onInstance, so both always reach DoFlow as null from this class.
        /// A subclass cannot reach these extra hooks because the method is private.
        /// </summary>
        private BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen INTERNAL_FlowFriendsPopup(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen> onInstance = null)
        {
            // The two numeric constants are passed to DoFlow as given and are not interpreted
            // here. The first is shared by every target in this class, and the second differs per
            // target. Changing either one changes which route DoFlow takes, so it must stay in
            // step with whatever registers that route.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.FriendsPopup.FriendsPopupScreen>(this, 0x00000053, 0x00000070, hide, hideWait, onParametersPassCall: onParametersPassCall, onInstance: onInstance, async: async);
        }

        /// <summary>
        /// Uses the same naming scheme as the friends popup methods. All flags are false, so the
        /// tab hero screen opens and this container stays visible.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: false, hideWait: false, async: false);
        }

        /// <summary>
        /// Sets hide only, asking DoFlow to hide this container while the hero screen opens.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowHideMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: true, hideWait: false, async: false);
        }

        /// <summary>
        /// Sets hide and hideWait, with async false.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowWaitHideMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: true, hideWait: true, async: false);
        }

        /// <summary>
        /// Leaves the container visible and passes async as true.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowAsyncMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: false, hideWait: false, async: true);
        }

        /// <summary>
        /// Sets hide and async true, with hideWait false.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowAsyncHideMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: true, hideWait: false, async: true);
        }

        /// <summary>
        /// Sets all three flags to true.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen FlowAsyncWaitHideMultiplayerCustomTabHero()
        {
            return this.INTERNAL_FlowMultiplayerCustomTabHero(hide: true, hideWait: true, async: true);
        }

        /// <summary>
        /// Mirrors INTERNAL_FlowFriendsPopup for the hero screen. The only difference is the second
        /// constant passed to DoFlow and the generic type argument.
        /// </summary>
        private BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen INTERNAL_FlowMultiplayerCustomTabHero(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen> onInstance = null)
        {
            // Shares the first constant with the friends popup route, while the second constant
            // selects this target.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.MultiplayerCustomTabHero.MultiplayerCustomTabHeroScreen>(this, 0x00000053, 0x0000007F, hide, hideWait, onParametersPassCall: onParametersPassCall, onInstance: onInstance, async: async);
        }

        /// <summary>
        /// Typed wrapper handed to AreYouSure completion callbacks. It adds no members, so a
        /// handler receives what WindowRoutes exposes for the given window and index.
        /// </summary>
        public class FlowFunctionAreYouSureFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            /// <summary>
            /// Passes the window and index straight to the WindowRoutes constructor. The window
            /// comes from Show and the index from the callback registered with
            /// RegisterFunctionCallback.
            /// </summary>
            public FlowFunctionAreYouSureFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index)
            {
            }
        }

        /// <summary>
        /// Opens the AreYouSure dialog without hiding this container. onFunctionEnds is wired to
        /// the dialog through RegisterFunctionCallback inside the private helper.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, onFunctionEnds);
        }

        /// <summary>
        /// Overload without a completion callback. It passes null, so the helper takes the branch
        /// that gives Show no registration lambda and nothing is notified when the function ends.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction()
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction()
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction()
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, null);
        }

        /// <summary>
        /// Shows the AreYouSure screen and returns it. One of two orders applies. When hide and
        /// hideWait are both set, this container hides first and the dialog is shown from Hide's
        /// callback. Otherwise the dialog is shown, the transition is reported, and this container
        /// is hidden afterwards if hide is set. onParametersPassCall reaches Show in every path. It
        /// is the only way the typed overloads get their text to the dialog.
        /// </summary>
        private BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen INTERNAL_FlowFunctionAreYouSureFunction(bool hide, bool hideWait, System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen> onParametersPassCall = null)
        {
            // Starts as null and is assigned either directly or from inside the Hide callback.
            // Because the variable is captured by that lambda, the assignment made there is
            // visible to the return statement only if it has already run.
            BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen newWindow = null;
            // Looked up once per call and used in three places: Show, OnDoTransition (through its
            // index) and Hide. The constant pair here must match the pair passed to OnDoTransition
            // below.
            UnityEngine.UI.Windows.AttachItem outTransition = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(0x00000053, 0x00000080);
            // Both flags must be true to wait. A hideWait of true with hide false is never passed
            // by the shown wrappers. If it were, it would fall to the else branch and nothing
            // would be hidden, because that branch hides only when hide is set.
            if (hide && hideWait == true)
            {
                // Hide receives the show logic as a callback, so the dialog appears only after
                // this container's hide has reached that callback. The attach item is also passed,
                // so the hide uses the same transition data as the show.
                this.Hide(() => {
                    // The null check picks between registering a completion handler and showing
                    // with no handler. Without it, a null onFunctionEnds would be invoked inside
                    // the registered lambda when the function reports an index.
                    if (onFunctionEnds != null)
                    {
                        // The first argument to Show receives the new window w. Registering inside
                        // that lambda means the handler is attached to this exact instance and not
                        // looked up later.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((w) => {
                            // The index received here is passed on unchanged. The routes object
                            // pairs it with w, so a handler can tell which outcome the dialog
                            // reported.
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                // A new routes object is created on every invocation. If the
                                // registered callback fires more than once, onFunctionEnds is
                                // called once per firing, each time with a fresh wrapper.
                                onFunctionEnds(new FlowFunctionAreYouSureFunctionRoutes(w, index));
                            });
                        }, outTransition, onParametersPassCall);
                    }
                    else
                    {
                        // The path without a handler still passes onParametersPassCall, so
                        // text-only overloads configure the dialog even when no completion handler
                        // is supplied.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, outTransition, onParametersPassCall);
                    }
                    // Reported after Show inside the same callback, so in the waiting path the
                    // transition is recorded only once the hide has let the show run. The hide
                    // flag here is always true, because this branch requires it.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000080, hide);
                }, outTransition);
            }
            else
            {
                // The branch without waiting uses the same null check as the waiting branch. The
                // two copies must change together, or the waiting and immediate paths will wire
                // callbacks differently.
                if (onFunctionEnds != null)
                {
                    // Identical registration to the waiting path, but Show runs at once, so
                    // newWindow is set before the method returns.
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new FlowFunctionAreYouSureFunctionRoutes(w, index));
                        });
                    }, outTransition, onParametersPassCall);
                }
                else
                {
                    // Shows the dialog with no registration lambda, forwarding only the attach
                    // item and the parameter callback.
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, outTransition, onParametersPassCall);
                }
                // Here hide may be false or true. Traced: FlowHideFunctionAreYouSureFunction()
                // reaches this line with hide true, reports the transition, then hides the
                // container on the next line.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000080, hide);
                // Hides only after the dialog has been shown and the transition reported. The
                // dialog is therefore requested before this container goes away, unlike the
                // waiting path, where the order is reversed.
                if (hide) this.Hide(outTransition);
            }
            // In the immediate path this is the shown dialog. In the waiting path it is null
            // unless Hide ran its callback before returning.
            return newWindow;
        }

        /// <summary>
        /// Passes a single localization key. The lambda captures text, and the dialog receives it
        /// through OnParametersPass once Show invokes onParametersPassCall.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            // The lambda is built on every call and captures text by reference to the parameter.
            // It reads the value given to this call, whenever Show invokes it.
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                // Uses the one-key overload of OnParametersPass, which is distinct from the
                // three-key and header variants below.
                w.OnParametersPass(text);
            });
        }

        /// <summary>
        /// Same as the text overload above, but it hides this container right after the dialog is
        /// shown.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(text);
            });
        }

        /// <summary>
        /// Waits for this container to hide before showing the dialog with the captured text.
        /// Because the dialog is shown later, callers should not rely on the returned reference.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(text);
            });
        }

        /// <summary>
        /// Text-only variant without a completion handler. The dialog is configured but
        /// onFunctionEnds is null, so no routes object is ever built for it.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(text);
            });
        }

        /// <summary>
        /// Adds yes and no keys to the text. All three are captured together and forwarded in the
        /// order text, yes, no.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }

        /// <summary>
        /// Two-key form that takes header and text. It has the same parameter count as no other
        /// overload here, so a two-key call always lands on this one rather than on text, yes, no.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }

        /// <summary>
        /// Full form with header, text, yes and no, forwarded in that order to the four-argument
        /// OnParametersPass.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        /// <summary>
        /// Full four-key form without a completion handler, leaving this container visible.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
        {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        /// <summary>
        /// Routes wrapper for Info completion callbacks. It has the same shape as the AreYouSure
        /// wrapper, but it is a separate type, so handlers for one function cannot be passed where
        /// the other is expected.
        /// </summary>
        public class FlowFunctionInfoFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            public FlowFunctionInfoFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index)
            {
            }
        }

        /// <summary>
        /// Opens the Info screen with a completion handler and no parameters, so
        /// onParametersPassCall reaches Show as null.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, onFunctionEnds);
        }

        /// <summary>
        /// Opens the Info screen with neither a handler nor parameters. It relies entirely on
        /// whatever defaults the screen has.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction()
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction()
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction()
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, null);
        }

        /// <summary>
        /// Same structure and call order as INTERNAL_FlowFunctionAreYouSureFunction, with a
        /// different screen type, routes type and second constant. A change to the show, hide or
        /// transition order in one helper has to be repeated in the other two to keep the three
        /// functions consistent.
        /// </summary>
        private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null)
        {
            // Assigned from the Hide callback in the waiting path, so the returned value can still
            // be null when the method exits.
            BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen newWindow = null;
            // The constant pair must stay identical to the one reported to OnDoTransition in both
            // branches below.
            UnityEngine.UI.Windows.AttachItem outTransition = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(0x00000053, 0x00000081);
            // Waits only when both flags are set. Any other combination shows immediately.
            if (hide && hideWait == true)
            {
                // Defers the show into Hide's callback, passing the same attach item used for the
                // show.
                this.Hide(() => {
                    if (onFunctionEnds != null)
                    {
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
                            });
                        }, outTransition, onParametersPassCall);
                    }
                    else
                    {
                        // Without a handler, the Info screen still receives onParametersPassCall,
                        // so the message text is applied.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, outTransition, onParametersPassCall);
                    }
                    // Recorded after Show, with hide known to be true in this branch.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000081, hide);
                }, outTransition);
            }
            else
            {
                // Immediate path, taken for the plain and Hide wrappers and for any hide false
                // call.
                if (onFunctionEnds != null)
                {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
                        });
                    }, outTransition, onParametersPassCall);
                }
                else
                {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, outTransition, onParametersPassCall);
                }
                // The transition is reported before any hide. Traced:
                // FlowFunctionInfoFunction(key) reaches here with hide false, so this runs and the
                // next line does nothing.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000081, hide);
                // Hides this container only after the Info screen has been shown.
                if (hide) this.Hide(outTransition);
            }
            // Non-null in the immediate path if Show returned a window. In the waiting path it is
            // null unless the Hide callback has already run.
            return newWindow;
        }

        /// <summary>
        /// textParameters is a C# params array. A call that passes no extra values gives an empty
        /// array, not null, while a lone null literal in that position passes a null array.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                // Passes the key and the array together, not expanded, as two arguments to
                // OnParametersPass.
                w.OnParametersPass(text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }

        /// <summary>
        /// Adds a MessageType ahead of the text, forwarded first to OnParametersPass.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        /// <summary>
        /// Adds a closeable flag as the first forwarded value, followed by messageType, text and
        /// the params array.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(bool closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }

        /// <summary>
        /// Takes a plain string instead of a LocalizationKey, so the string reaches the
        /// string-typed OnParametersPass overload. Which overload a caller hits depends on the
        /// static type of the text argument.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        /// <summary>
        /// String-text variant with no completion handler. The container stays visible.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: false, hideWait: false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        /// <summary>
        /// String-text variant that hides this container first and shows the Info screen from the
        /// hide callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, string text, params object[] textParameters)
        {
            return this.INTERNAL_FlowFunctionInfoFunction(hide: true, hideWait: true, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        /// <summary>
        /// Routes wrapper for Loader completion callbacks, built the same way as the other two
        /// wrappers.
        /// </summary>
        public class FlowFunctionLoaderFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            public FlowFunctionLoaderFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index)
            {
            }
        }

        /// <summary>
        /// The Loader has only handler and no-handler overloads. None passes parameters, so
        /// onParametersPassCall always reaches Show as null from the shown wrappers.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: false, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: true, hideWait: false, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: true, hideWait: true, onFunctionEnds);
        }

        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction()
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: false, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction()
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: true, hideWait: false, null);
        }

        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction()
        {
            return this.INTERNAL_FlowFunctionLoaderFunction(hide: true, hideWait: true, null);
        }

        /// <summary>
        /// Third copy of the function-show logic, for the Loader screen. Its optional parameter
        /// callback is never supplied by the public wrappers here, yet it is still forwarded to
        /// Show in every branch.
        /// </summary>
        private BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen INTERNAL_FlowFunctionLoaderFunction(bool hide, bool hideWait, System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen> onParametersPassCall = null)
        {
            BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen newWindow = null;
            // The second constant is specific to the Loader target and is repeated in both
            // OnDoTransition calls below.
            UnityEngine.UI.Windows.AttachItem outTransition = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(0x00000053, 0x00000091);
            // Same gate as the other helpers: hide and hideWait together choose the hide-first
            // order.
            if (hide && hideWait == true)
            {
                // Shows the Loader from inside Hide's callback, so the loader appears only once
                // the hide reaches that point.
                this.Hide(() => {
                    if (onFunctionEnds != null)
                    {
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index));
                            });
                        }, outTransition, onParametersPassCall);
                    }
                    else
                    {
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, outTransition, onParametersPassCall);
                    }
                    // Reports the transition after the deferred show, with hide true.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000091, hide);
                }, outTransition);
            }
            else
            {
                // Immediate path: registers the handler only when one was given.
                if (onFunctionEnds != null)
                {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index));
                        });
                    }, outTransition, onParametersPassCall);
                }
                else
                {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, outTransition, onParametersPassCall);
                }
                // Reported before the optional hide, matching the order in the other two helpers.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(outTransition.index, 0x00000053, 0x00000091, hide);
                // Hide runs last. If hide is false, this container stays visible under the loader.
                if (hide) this.Hide(outTransition);
            }
            // The same null caveat as the other helpers applies to the waiting path.
            return newWindow;
        }
    }
}
