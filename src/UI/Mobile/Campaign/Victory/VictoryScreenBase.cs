/*
 * Opens the RateUs screen as a flow step from this screen. There are three variants: show it over
 * this screen, show it and then hide this one, or hide this screen first and show it once hiding
 * completes. Each variant has an overload with and without a callback. That callback receives
 * routes, wrapping the shown window and the index it reports when the function ends. All variants
 * go through INTERNAL_FlowFunctionRateUs, which looks up the attach item for a fixed pair of flow
 * ids.
 */
using BRINOLIO.UI.Functions.RateUs.RateUs;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Campaign.Victory
{
    public class VictoryScreenBase : CampaignContainer
    {
        public VictoryScreenBase() : base() { }

        public virtual RateUsScreen FlowFunctionRateUs(Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionRateUs(false, false, onFunctionEnds);
        }
        public virtual RateUsScreen FlowHideFunctionRateUs(Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionRateUs(true, false, onFunctionEnds);
        }
        public virtual RateUsScreen FlowWaitHideFunctionRateUs(Action<FlowFunctionRateUsRoutes> onFunctionEnds)
        {
            return this.INTERNAL_FlowFunctionRateUs(true, true, onFunctionEnds);
        }
        
        public virtual RateUsScreen FlowFunctionRateUs()
        {
            return this.INTERNAL_FlowFunctionRateUs(false, false, null);
        }
        public virtual RateUsScreen FlowHideFunctionRateUs()
        {
            return this.INTERNAL_FlowFunctionRateUs(true, false, null);
        }
        public virtual RateUsScreen FlowWaitHideFunctionRateUs()
        {
            return this.INTERNAL_FlowFunctionRateUs(true, true, null);
        }
        
        /// <summary>
        /// The hide and hideWait flags choose the variant. false/false shows only. true/false
        /// shows, then hides this screen. true/true hides first, then shows. false/true falls into
        /// the else branch and also shows only.
        /// </summary>
        private RateUsScreen INTERNAL_FlowFunctionRateUs(bool hide, bool hideWait, Action<FlowFunctionRateUsRoutes> onFunctionEnds, Action<RateUsScreen> onParametersPassCall = null)
        {
            RateUsScreen newWindow = null;

            var item = FlowSystem.GetAttachItem(227, 229);
            
            // In this branch newWindow is assigned inside the hide completion callback. The
            // returned value is therefore null unless Hide runs that callback before returning.
            if (hide == true && hideWait == true)
            {
                this.Hide(() =>
                {
                    if (onFunctionEnds != null)
                    {
                        newWindow = WindowSystem.Show(
                            (w) =>
                            {
                                // This registers a function callback on the new window, so
                                // onFunctionEnds fires with a routes object when that window ends
                                // its function.
                                WindowSystem.RegisterFunctionCallback(w, (index) =>
                                {
                                    onFunctionEnds(new FlowFunctionRateUsRoutes(w, index));
                                });
                            }, item, onParametersPassCall);
                    }
                    else
                    {
                        newWindow = WindowSystem.Show((Action<RateUsScreen>)null, item, onParametersPassCall);
                    }
                    // The transition is reported after the window is shown, using the attach
                    // item's index and the same id pair.
                    WindowSystem.OnDoTransition(item.index, 227, 229, hide);
                }, item);
            }
            else
            {
                if (onFunctionEnds != null)
                {
                    newWindow = WindowSystem.Show(
                        (w) =>
                        {
                            WindowSystem.RegisterFunctionCallback(w, (index) =>
                            {
                                onFunctionEnds(new FlowFunctionRateUsRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                }
                else
                {
                    newWindow = WindowSystem.Show((Action<RateUsScreen>)null, item, onParametersPassCall);
                }
                WindowSystem.OnDoTransition(item.index, 227, 229, hide);
                // In the non-waiting variant, this screen is hidden only after the RateUs window
                // is already shown.
                if (hide == true)
                {
                    this.Hide(item);
                }
            }

            return newWindow;
        }

        /// <summary>
        /// Routes type passed to onFunctionEnds. It only adds a name to WindowRoutes.
        /// </summary>
        public class FlowFunctionRateUsRoutes : WindowRoutes
        {
            public FlowFunctionRateUsRoutes(IFunctionIteration window, int index) : base(window, index) { }
        }
    }
}
