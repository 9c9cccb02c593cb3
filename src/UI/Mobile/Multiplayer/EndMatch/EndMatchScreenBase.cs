/*
 * Opens two follow-up windows from the end-of-match container: a roulette screen and a rate-us
 * function screen. Every public roulette method funnels into INTERNAL_FlowRoulette, differing only
 * in the hide, hideWait and async flags it passes. The overloads that take a hero array add a
 * callback that hands the array to the new screen's OnParametersPass. The rate-us methods funnel
 * into INTERNAL_FlowFunctionRateUs, which shows the window itself and reports the transition. It
 * then hides this container either before the show, when hide and hideWait are both set, or after
 * it, when only hide is set.
 */
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch
{

    public class EndMatchScreenBase : MultiplayerContainer
    {

        public EndMatchScreenBase() { }

        /// <summary>
        /// Shows the roulette with no hide and async false. The five siblings below cover the
        /// remaining hide/hideWait/async combinations that the callers use, and all six leave both
        /// callbacks null.
        /// </summary>
        public virtual RouletteScreen FlowRoulette()
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: false);
        }
        public virtual RouletteScreen FlowHideRoulette()
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: false);
        }
        public virtual RouletteScreen FlowWaitHideRoulette()
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: false);
        }
        public virtual RouletteScreen FlowAsyncRoulette()
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: true);
        }
        public virtual RouletteScreen FlowAsyncHideRoulette()
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: true);
        }
        public virtual RouletteScreen FlowAsyncWaitHideRoulette()
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: true);
        }

        /// <summary>
        /// Forwards to WindowSystemFlow.DoFlow with this container as the source and the fixed pair
        /// 232, 250, used by every roulette path. A callback left at its default reaches DoFlow as
        /// null.
        /// </summary>
        private RouletteScreen INTERNAL_FlowRoulette(bool hide, bool hideWait, bool async, System.Action<RouletteScreen> onParametersPassCall = null, System.Action<RouletteScreen> onInstance = null)
        {
            return WindowSystemFlow.DoFlow<RouletteScreen>(this, 232, 250, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        /// <summary>
        /// The lambda captures heroInfos and passes it on when DoFlow calls onParametersPassCall.
        /// The array is not checked here, so a null or empty array reaches OnParametersPass
        /// unchanged.
        /// </summary>
        public virtual RouletteScreen FlowRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        /// <summary>
        /// Same as the overload above, plus a caller-supplied onInstance that is forwarded
        /// untouched to DoFlow.
        /// </summary>
        public virtual RouletteScreen FlowRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }
        public virtual RouletteScreen FlowHideRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        public virtual RouletteScreen FlowHideRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }
        public virtual RouletteScreen FlowWaitHideRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        public virtual RouletteScreen FlowWaitHideRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: false, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }
        public virtual RouletteScreen FlowAsyncRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        public virtual RouletteScreen FlowAsyncRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: false, hideWait: false, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }
        public virtual RouletteScreen FlowAsyncHideRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        public virtual RouletteScreen FlowAsyncHideRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: false, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }
        public virtual RouletteScreen FlowAsyncWaitHideRoulette(global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            });
        }
        public virtual RouletteScreen FlowAsyncWaitHideRoulette(System.Action<RouletteScreen> onInstance, global::BRINOLIO.Database.HeroInfo[] heroInfos)
        {
            return INTERNAL_FlowRoulette(hide: true, hideWait: true, async: true, onParametersPassCall: (w) =>
            {
                w.OnParametersPass(heroInfos);
            }, onInstance: onInstance);
        }

        /// <summary>
        /// Carries the function window and the index reported when the function ends, both handed
        /// straight to the WindowRoutes base constructor.
        /// </summary>
        public class FlowFunctionRateUsRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            public FlowFunctionRateUsRoutes(IFunctionIteration window, int index) : base(window, index) { }
        }

        /// <summary>
        /// The rate-us methods come in three flag combinations: no hide, hide, and hide with
        /// hideWait. None of them passes async or onParametersPassCall, so the internal method
        /// always receives null for the latter.
        /// </summary>
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: false, hideWait: false, onFunctionEnds: onFunctionEnds
            );
        }
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowHideFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: true, hideWait: false, onFunctionEnds: onFunctionEnds
            );
        }
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowWaitHideFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: true, hideWait: true, onFunctionEnds: onFunctionEnds
            );
        }
        /// <summary>
        /// These overloads pass a null onFunctionEnds, so no function callback is registered and
        /// the window is shown with a null init action.
        /// </summary>
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowFunctionRateUs()
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: false, hideWait: false, onFunctionEnds: null
            );
        }
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowHideFunctionRateUs()
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: true, hideWait: false, onFunctionEnds: null
            );
        }
        public virtual global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen FlowWaitHideFunctionRateUs()
        {
            return INTERNAL_FlowFunctionRateUs(
             hide: true, hideWait: true, onFunctionEnds: null
            );
        }

        /// <summary>
        /// The attach item is looked up once and shared by Show, Hide and OnDoTransition. hideWait
        /// only has an effect together with hide; hideWait alone takes the else branch and behaves
        /// like a plain show with no hide.
        /// </summary>
        private global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen INTERNAL_FlowFunctionRateUs(bool hide, bool hideWait, System.Action<FlowFunctionRateUsRoutes> onFunctionEnds, System.Action<global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen> onParametersPassCall = null)
        {
            global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen newWindow = null;
            var item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(232, 248);
            // When both hide and hideWait are set, showing and reporting the transition happen
            // inside Hide's callback, after this container has been asked to hide.
            if (hide && hideWait)
            {
                Hide(() =>
                {
                    if (onFunctionEnds != null)
                    {
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen>((w) =>
                        {
                            // When the function reports an end index, that index and the window w
                            // are wrapped into a routes object for onFunctionEnds.
                            WindowSystem.RegisterFunctionCallback(w, (index) =>
                            {
                                onFunctionEnds(new FlowFunctionRateUsRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    }
                    else
                    {
                        newWindow = WindowSystem.Show<global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen>(null, item, onParametersPassCall);
                    }
                    // This runs inside the Hide callback, so the transition is reported after the
                    // new window is shown, never before the hide starts.
                    WindowSystem.OnDoTransition(item.index, 232, 248, hide);
                }, item);
            }
            else
            {
                if (onFunctionEnds != null)
                {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen>((w) =>
                    {
                        WindowSystem.RegisterFunctionCallback(w, (index) =>
                        {
                            onFunctionEnds(new FlowFunctionRateUsRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                }
                else
                {
                    newWindow = WindowSystem.Show<global::BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen>(null, item, onParametersPassCall);
                }
                // Without hideWait, the order is show, then report the transition, then hide this
                // container if hide is set, so the new window is requested before the old one goes
                // away.
                WindowSystem.OnDoTransition(item.index, 232, 248, hide);
                if (hide)
                {
                    Hide(item);
                }
            }
            return newWindow;
        }

    }

}
