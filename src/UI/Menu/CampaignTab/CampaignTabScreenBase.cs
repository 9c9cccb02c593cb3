/*
 * Opens four other screens from this menu container: campaign map info, campaign-to-multiplayer,
 * carousel movies and shop. Each public method only fixes a combination of hide, wait-for-hide and
 * async flags, plus optional parameter and instance callbacks, and then calls one private
 * INTERNAL_ helper for its target screen. The map info, multiplayer and movies helpers pass
 * everything to WindowSystemFlow.DoFlow along with this container and a fixed integer pair. The
 * shop helper builds its own sequence from FlowSystem.GetAttachItem, WindowSystem.Show,
 * WindowSystem.OnDoTransition and this.Hide. Overloads that take arguments capture them in a
 * lambda that calls the new window's OnParametersPass.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using BRINOLIO.UI.Menu.CampaignMapInfo;
using BRINOLIO.UI.Other.CarouselMovies;
using BRINOLIO.UI.Menu.CampaignToMultiplayer;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.Database;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.Menu.CampaignTab
{
    /// <summary>
    /// Every Flow method is virtual, so a subclass can override one route and leave the others
    /// alone. The DoFlow-based routes all pass this instance as the source of the flow.
    /// </summary>
    public class CampaignTabScreenBase : MenuContainer
    {
        public CampaignTabScreenBase() : base()
        {
        }

        /// <summary>
        /// The names follow one pattern. With no prefix the flags are hide=false and
        /// hideWait=false; Hide sets hide=true; WaitHide sets hide and hideWait both true; an Async
        /// prefix sets the third flag. For example, FlowAsyncWaitHideCampaignMapInfo passes (true,
        /// true, true).
        /// </summary>
        public virtual CampaignMapInfoScreen FlowCampaignMapInfo()
        {
            // Both callbacks are null here, so no OnParametersPass call is arranged for the map
            // info screen from this overload.
            return INTERNAL_FlowCampaignMapInfo(false, false, false, null, null);
        }

        /// <summary>
        /// Same as FlowCampaignMapInfo except that hide is true. How the hide is carried out is
        /// left entirely to DoFlow.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo()
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, false, null, null);
        }

        /// <summary>
        /// Sets hideWait as well as hide. Passing hideWait without hide is never done by these
        /// wrappers.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo()
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, false, null, null);
        }

        /// <summary>
        /// Only the async flag differs from the plain route; both callbacks stay null.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo()
        {
            return INTERNAL_FlowCampaignMapInfo(false, false, true, null, null);
        }

        public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo()
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, true, null, null);
        }

        public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo()
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, true, null, null);
        }

        /// <summary>
        /// This is the single path for every map info route. The pair 78, 119 goes to DoFlow
        /// unchanged. 78 is the first value in every flow call in this class, while the second
        /// value differs per target screen: 119, 177, 197 and 140. Both callbacks default to null,
        /// which the parameterless overloads rely on.
        /// </summary>
        private CampaignMapInfoScreen INTERNAL_FlowCampaignMapInfo(bool hide, bool hideWait, bool @async, System.Action<CampaignMapInfoScreen> onParametersPassCall = null, System.Action<CampaignMapInfoScreen> onInstance = null)
        {
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen>(this, 78, 119, hide, hideWait, onParametersPassCall, onInstance, @async);
        }


        /// <summary>
        /// The lambda captures mapInfo and onStart and is passed to DoFlow as onParametersPassCall.
        /// The arguments therefore reach the screen through its OnParametersPass and are not set on
        /// it here. onStart is typed to take an AIComplexity and two ints.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(false, false, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        /// <summary>
        /// Same as the overload above, but it also forwards onInstance, so the caller gets a second
        /// hook on the created window besides the parameter pass.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(false, false, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        /// <summary>
        /// Hide variant of the parameter route; mapInfo and onStart are captured exactly as in the
        /// plain form.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        /// <summary>
        /// Wait-hide variant: hide and hideWait are both true, and the captured arguments are the
        /// same.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, false, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        /// <summary>
        /// The async parameter routes differ from their sync twins only in the third flag passed to
        /// DoFlow.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(false, false, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(false, false, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, false, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        /// <summary>
        /// This route and its onInstance twin below set all three flags and still forward the same
        /// captured arguments.
        /// </summary>
        public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, null);
        }

        public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(System.Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, System.Action<AIComplexity, int, int> onStart)
        {
            return INTERNAL_FlowCampaignMapInfo(true, true, true, (w) => { w.OnParametersPass(mapInfo, onStart); }, onInstance);
        }

        /// <summary>
        /// The multiplayer group has no overloads that take arguments, so DoFlow always receives
        /// null for both callbacks from this group.
        /// </summary>
        public virtual CampaignToMultiplayerScreen FlowCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(false, false, false, null, null);
        }

        public virtual CampaignToMultiplayerScreen FlowHideCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(true, false, false, null, null);
        }

        public virtual CampaignToMultiplayerScreen FlowWaitHideCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(true, true, false, null, null);
        }

        public virtual CampaignToMultiplayerScreen FlowAsyncCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(false, false, true, null, null);
        }

        public virtual CampaignToMultiplayerScreen FlowAsyncHideCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(true, false, true, null, null);
        }

        public virtual CampaignToMultiplayerScreen FlowAsyncWaitHideCampaignToMultiplayer()
        {
            return INTERNAL_FlowCampaignToMultiplayer(true, true, true, null, null);
        }

        /// <summary>
        /// Uses the pair 78, 177; otherwise it has the same shape as the map info helper.
        /// </summary>
        private CampaignToMultiplayerScreen INTERNAL_FlowCampaignToMultiplayer(bool hide, bool hideWait, bool @async, System.Action<CampaignToMultiplayerScreen> onParametersPassCall = null, System.Action<CampaignToMultiplayerScreen> onInstance = null)
        {
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.CampaignToMultiplayer.CampaignToMultiplayerScreen>(this, 78, 177, hide, hideWait, onParametersPassCall, onInstance, @async);
        }

        /// <summary>
        /// Parameterless movie routes; the flag combinations match the map info group one for one.
        /// </summary>
        public virtual CarouselMoviesScreen FlowCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(false, false, false, null, null);
        }

        public virtual CarouselMoviesScreen FlowHideCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(true, false, false, null, null);
        }

        public virtual CarouselMoviesScreen FlowWaitHideCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(true, true, false, null, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(false, false, true, null, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncHideCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(true, false, true, null, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies()
        {
            return INTERNAL_FlowCarouselMovies(true, true, true, null, null);
        }

        /// <summary>
        /// Uses the pair 78, 197 and forwards the flags and callbacks unchanged.
        /// </summary>
        private CarouselMoviesScreen INTERNAL_FlowCarouselMovies(bool hide, bool hideWait, bool @async, System.Action<CarouselMoviesScreen> onParametersPassCall = null, System.Action<CarouselMoviesScreen> onInstance = null)
        {
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen>(this, 78, 197, hide, hideWait, onParametersPassCall, onInstance, @async);
        }


        /// <summary>
        /// Forwards one CarouselMoviesScreen.Movies value. A null data is passed through as is,
        /// because nothing here checks it.
        /// </summary>
        public virtual CarouselMoviesScreen FlowCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(false, false, false, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(false, false, false, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        /// <summary>
        /// Hide variant with data; it differs from the plain form only in the first flag.
        /// </summary>
        public virtual CarouselMoviesScreen FlowHideCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, false, false, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowHideCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, false, false, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        public virtual CarouselMoviesScreen FlowWaitHideCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, true, false, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowWaitHideCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, true, false, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        /// <summary>
        /// Async movie route with data; onInstance is null in this form and supplied only in the
        /// twin overload below.
        /// </summary>
        public virtual CarouselMoviesScreen FlowAsyncCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(false, false, true, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(false, false, true, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        public virtual CarouselMoviesScreen FlowAsyncHideCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, false, true, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncHideCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, false, true, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        public virtual CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies(CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, true, true, (w) => { w.OnParametersPass(data); }, null);
        }

        public virtual CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies(System.Action<CarouselMoviesScreen> onInstance, CarouselMoviesScreen.Movies data)
        {
            return INTERNAL_FlowCarouselMovies(true, true, true, (w) => { w.OnParametersPass(data); }, onInstance);
        }

        /// <summary>
        /// The shop routes have no async variants. If onFunctionEnds is given, it receives a
        /// FlowFunctionShopFunctionRoutes built from the shop window and the index the window
        /// system reports.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds);
        }

        /// <summary>
        /// Hide variant: the shop is shown first and this container is hidden afterwards.
        /// </summary>
        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds);
        }

        /// <summary>
        /// Wait-hide variant: this container is hidden first, and the shop is shown from inside the
        /// hide callback.
        /// </summary>
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds);
        }

        /// <summary>
        /// Passing null for onFunctionEnds makes the helper show the shop without registering any
        /// function callback.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, null);
        }

        public virtual ShopScreen FlowHideFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, null);
        }

        public virtual ShopScreen FlowWaitHideFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, null);
        }

        /// <summary>
        /// Builds the shop transition by hand. With hide and hideWait both true, this container is
        /// hidden first and the shop is shown inside the hide callback. With only hide true, the
        /// shop is shown and the transition reported before this container is hidden. With hide
        /// false nothing is hidden and hideWait is ignored, so (false, true) behaves like (false,
        /// false).
        /// </summary>
        private ShopScreen INTERNAL_FlowFunctionShopFunction(bool hide, bool hideWait, System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, System.Action<ShopScreen> onParametersPassCall = null)
        {
            // In the wait-hide path this is assigned inside the Hide callback. The caller
            // therefore gets the window only if that callback runs before Hide returns; otherwise
            // the method returns null.
            ShopScreen newWindow = null;

            // Fetched before either branch so that the same item is given to Show, to
            // OnDoTransition through item.index, and to Hide.
            var item = FlowSystem.GetAttachItem(78, 140);

            if (hide == true && hideWait == true)
            {
                // Hide receives the callback and the item; every step that opens the shop runs
                // inside that callback.
                this.Hide(() =>
                {
                    if (onFunctionEnds != null)
                    {
                        // The first argument to Show is run with the new window, which lets
                        // RegisterFunctionCallback bind onFunctionEnds to that exact instance. The
                        // empty object array fills the remaining parameters.
                        newWindow = WindowSystem.Show<ShopScreen>((w) =>
                        {
                            WindowSystem.RegisterFunctionCallback(w, (index) =>
                            {
                                // Each reported index is wrapped together with the window, so
                                // onFunctionEnds gets both the shop instance and the route index.
                                onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall, new object[] {  });
                    }
                    else
                    {
                        // Without onFunctionEnds, Show gets null as its first argument, so nothing
                        // is registered for function ends; onParametersPassCall is still passed.
                        newWindow = WindowSystem.Show<ShopScreen>(null, item, onParametersPassCall, new object[] {  });
                    }

                    // Only hide=true reaches this branch, so the transition is always reported
                    // here with hide true, after Show.
                    WindowSystem.OnDoTransition(item.index, 78, 140, hide);

                }, item);
            }
            else
            {
                // Non-waiting path: the shop is shown immediately, before any hiding.
                if (onFunctionEnds != null)
                {
                    newWindow = WindowSystem.Show<ShopScreen>((w) =>
                    {
                        WindowSystem.RegisterFunctionCallback(w, (index) =>
                        {
                            onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall, new object[] {  });
                }
                else
                {
                    newWindow = WindowSystem.Show<ShopScreen>(null, item, onParametersPassCall, new object[] {  });
                }

                // Reported with the hide flag as given and before this container's Hide, so for
                // hide=true the order is Show, OnDoTransition, Hide.
                WindowSystem.OnDoTransition(item.index, 78, 140, hide);

                if (hide == true)
                {
                    // Called without a callback, so nothing after this depends on the hide
                    // finishing.
                    this.Hide(item);
                }
            }

            // Outside the wait-hide path, this is the window Show returned synchronously.
            return newWindow;
        }


        /// <summary>
        /// The shop overloads with arguments capture shopLayout and onResult in the lambda passed
        /// as onParametersPassCall, which the helper hands to WindowSystem.Show.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        /// <summary>
        /// Same parameter pass as above, but onFunctionEnds is null, so no function callback is
        /// registered on the shop.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, null, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        public virtual ShopScreen FlowHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, null, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        public virtual ShopScreen FlowWaitHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult)
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, null, (w) => { w.OnParametersPass(shopLayout, onResult); });
        }

        /// <summary>
        /// The four-argument forms also capture onClose, so they call a different OnParametersPass
        /// overload on the shop than the forms without it.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        /// <summary>
        /// onClose is forwarded without onFunctionEnds; the hide flags follow the same pattern as
        /// every other shop route.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(false, false, null, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        public virtual ShopScreen FlowHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(true, false, null, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        public virtual ShopScreen FlowWaitHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose)
        {
            return INTERNAL_FlowFunctionShopFunction(true, true, null, (w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
        }

        /// <summary>
        /// The route object handed to onFunctionEnds adds nothing to WindowRoutes; it only forwards
        /// the window and index to the base constructor.
        /// </summary>
        public class FlowFunctionShopFunctionRoutes : WindowRoutes
        {
            public FlowFunctionShopFunctionRoutes(IFunctionIteration window, int index) : base(window, index)
            {
            }
        }
    }
}
