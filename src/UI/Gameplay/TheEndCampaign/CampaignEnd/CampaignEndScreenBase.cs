/*
 * Flow helpers for the campaign end screen. The public RateUs variants all go through one internal
 * method. It opens the rate-us screen at a fixed flow attach item, optionally hides this screen
 * first or alongside, and can route that screen's function result back to a caller. The return
 * variants report this screen's own function result to the window system: directly, together with
 * a hide call, or only after the hide completes.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using BRINOLIO.UI.Functions.RateUs;
using RateUsScreen = BRINOLIO.UI.Functions.RateUs.RateUs.RateUsScreen;

namespace BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd {

    public class CampaignEndScreenBase : TheEndCampaignContainer {

        /// <summary>
        /// Passed to a RateUs completion callback, wrapping the rate-us window and the route index
        /// it ended with.
        /// </summary>
        public class FlowFunctionRateUsRoutes : WindowRoutes {

            public FlowFunctionRateUsRoutes(IFunctionIteration window, int index) : base(window, index) {}
        }

        public virtual RateUsScreen FlowFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds) {

            return this.INTERNAL_FlowFunctionRateUs(false, false, onFunctionEnds);
        }

        public virtual RateUsScreen FlowHideFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds) {

            return this.INTERNAL_FlowFunctionRateUs(true, false, onFunctionEnds);
        }

        public virtual RateUsScreen FlowWaitHideFunctionRateUs(System.Action<FlowFunctionRateUsRoutes> onFunctionEnds) {

            return this.INTERNAL_FlowFunctionRateUs(true, true, onFunctionEnds);
        }

        public virtual RateUsScreen FlowFunctionRateUs() {

            return this.INTERNAL_FlowFunctionRateUs(false, false, null);
        }

        public virtual RateUsScreen FlowHideFunctionRateUs() {

            return this.INTERNAL_FlowFunctionRateUs(true, false, null);
        }

        public virtual RateUsScreen FlowWaitHideFunctionRateUs() {

            return this.INTERNAL_FlowFunctionRateUs(true, true, null);
        }

        /// <summary>
        /// With hide and hideWait both set, the rate-us screen opens only inside the hide
        /// completion, so newWindow may still be null when returned. With hide alone, the screen is
        /// shown and the transition recorded before this screen hides.
        /// </summary>
        private RateUsScreen INTERNAL_FlowFunctionRateUs(bool hide, bool hideWait, System.Action<FlowFunctionRateUsRoutes> onFunctionEnds, System.Action<RateUsScreen> onParametersPassCall = null) {
            RateUsScreen newWindow = null;
            // The attach item and both OnDoTransition calls use the same pair of ids, so they must
            // change together.
            var item = FlowSystem.GetAttachItem(123, 184);
            if (hide == true && hideWait == true) {

                this.Hide(() => {

                    if (onFunctionEnds != null) {

                        newWindow = WindowSystem.Show<RateUsScreen>((w) => {

                            // Links the rate-us window's function result to onFunctionEnds,
                            // wrapped with that window and the index.
                            WindowSystem.RegisterFunctionCallback(w,
                                (index) => { onFunctionEnds.Invoke(new FlowFunctionRateUsRoutes(w, index)); });
                        }, item, onParametersPassCall);
                    } else {

                        newWindow = WindowSystem.Show<RateUsScreen>(null, item, onParametersPassCall);
                    }

                    WindowSystem.OnDoTransition(item.index, 123, 184, hide);
                }, item);

            } else {

                if (onFunctionEnds != null) {

                    newWindow = WindowSystem.Show<RateUsScreen>((w) => {

                        WindowSystem.RegisterFunctionCallback(w,
                            (index) => { onFunctionEnds.Invoke(new FlowFunctionRateUsRoutes(w, index)); });
                    }, item, onParametersPassCall);

                } else {

                    newWindow = WindowSystem.Show<RateUsScreen>(null, item, onParametersPassCall);
                }

                WindowSystem.OnDoTransition(item.index, 123, 184, hide);

                if (hide == true) {

                    this.Hide(item);
                }
            }

            return newWindow;
        }

        public void FlowFunctionReturn(bool reusable = false) {

            WindowSystem.CallFunction(this, reusable);
        }

        /// <summary>
        /// Hides and calls the function in the same step, without waiting for the hide to finish.
        /// </summary>
        public void FlowHideFunctionReturn(bool reusable = false) {
            
            this.Hide();
            WindowSystem.CallFunction(this, reusable);
        }

        /// <summary>
        /// The function is called only from the hide completion callback.
        /// </summary>
        public void FlowWaitHideFunctionReturn(bool reusable = false) {

            this.Hide(() => { WindowSystem.CallFunction(this, reusable); });
        }
    }

}
