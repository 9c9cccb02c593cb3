/*
 * Navigation for the gameplay window. Each Flow method opens one target screen, and the variants
 * differ only in three switches: hide the current window, wait for that hide to finish, or run
 * asynchronously. Plain screen routes call WindowSystemFlow.DoFlow with a fixed source index and
 * route index. Function routes look up an attach item through FlowSystem, show the function's
 * first screen with WindowSystem.Show, and record the transition with WindowSystem.OnDoTransition.
 * If the caller passes onFunctionEnds, the shown window registers a callback that wraps its
 * reported index in a nested Routes object, whose own Flow methods continue the chain.
 */
namespace BRINOLIO.UI.Gameplay.Gameplay
{
	using UnityEngine.UI.Windows.Plugins.Flow;
	using UnityEngine.UI.Windows;
	
	/// <summary>
	/// Base for the gameplay window. It adds only navigation on top of GameplayContainer, and every
	/// public Flow method is virtual, so a derived gameplay screen can override any single route
	/// while keeping the rest.
	/// </summary>
	public class GameplayScreenBase : GameplayContainer
	{
		/// <summary>
		/// Handed to the onFunctionEnds callback when the end-game statistic function finishes. It
		/// holds the window that ended and the index that window reported. It offers a route to the
		/// main menu and to the default screen, and its DoFlow call uses source index 51, the same
		/// index the gameplay window passes to GetAttachItem when it opens this function.
		/// </summary>
		public class FlowFunctionTheEndGameStatisticRoutes : WindowRoutes
		{
			/// <summary>
			/// The window and index are passed to WindowRoutes unchanged; instances are created
			/// inside the RegisterFunctionCallback handler, not by callers directly.
			/// </summary>
			public FlowFunctionTheEndGameStatisticRoutes(IFunctionIteration window, System.Int32 index) : base(window, index)
			{
			}

			/// <summary>
			/// The wrappers below map onto (hide, hideWait, async): the plain form passes all
			/// false, Hide sets only hide, WaitHide sets hide and hideWait, and each Async form
			/// repeats one of these with async set. For example, FlowAsyncWaitHideMainMenu passes
			/// (true, true, true).
			/// </summary>
			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(false, false, false);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, false, false);
			}

			/// <summary>
			/// hideWait is only ever set together with hide; no wrapper passes hideWait without
			/// hide.
			/// </summary>
			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowWaitHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, true, false);
			}

			/// <summary>
			/// The async forms differ from their counterparts only in the async argument handed to
			/// DoFlow; the hide switches are the same as in the non-async form of the same name.
			/// </summary>
			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(false, false, true);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, false, true);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncWaitHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, true, true);
			}

			/// <summary>
			/// Every main-menu variant goes through this method. It passes this routes object as
			/// the source window with index 51 and route index 40, and forwards
			/// onParametersPassCall as onParametersPass and onInstance as onCompleteCallFunction.
			/// The wrappers above supply neither callback, so both reach DoFlow as null.
			/// </summary>
			private BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen INTERNAL_FlowMainMenu(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen> onInstance = null)
			{
			    return WindowSystemFlow.DoFlow(window: this, index: 51, routeIndex: 40, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
			}

			/// <summary>
			/// Skips the route table and asks WindowSystem for its default screen. The params array
			/// is forwarded as given; calling with no arguments passes an empty array.
			/// </summary>
			public virtual void FlowDefault(params System.Object[] parameters)
			{
				WindowSystem.ShowDefault(parameters: parameters);
			}
		}

		/// <summary>
		/// Has no routes of its own. A caller that receives it from onFunctionEnds has only the
		/// members inherited from WindowRoutes.
		/// </summary>
		public class FlowFunctionOnDisconnectFunctionRoutes : WindowRoutes
		{
			public FlowFunctionOnDisconnectFunctionRoutes(IFunctionIteration window, System.Int32 index) : base(window, index)
			{
			}
		}

		/// <summary>
		/// Routes available after the campaign-end function ends: main menu, campaign map info, the
		/// default screen and the shop function. Every DoFlow call and attach-item lookup here uses
		/// 125, the index the gameplay window passes to GetAttachItem when it opens the
		/// campaign-end function, so these routes continue from that function.
		/// </summary>
		public class FlowFunctionTheEndCampaignRoutes : WindowRoutes
		{
			public FlowFunctionTheEndCampaignRoutes(IFunctionIteration window, System.Int32 index) : base(window, index)
			{
			}

			/// <summary>
			/// Same six flag combinations as the statistic routes' main-menu wrappers, but they
			/// resolve through this class's own helper and therefore use source index 125.
			/// </summary>
			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(false, false, false);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, false, false);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowWaitHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, true, false);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(false, false, true);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, false, true);
			}

			public virtual BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen FlowAsyncWaitHideMainMenu()
			{
				return this.INTERNAL_FlowMainMenu(true, true, true);
			}

			/// <summary>
			/// Uses route index 40, the same as the statistic routes' main-menu flow, but with
			/// source index 125. The transition is therefore recorded against the campaign-end
			/// function rather than the statistic one.
			/// </summary>
			private BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen INTERNAL_FlowMainMenu(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Mobile.MainMenu.MainMenuScreen> onInstance = null)
			{
			    return WindowSystemFlow.DoFlow(window: this, index: 125, routeIndex: 40, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
			}

			/// <summary>
			/// Parameterless map-info wrappers open the screen without calling OnParametersPass, so
			/// the screen receives no map or start callback from them.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, false);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, false);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, false);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, true);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, true);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo()
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, true);
			}

			/// <summary>
			/// Route index 119 from source 125. As in the main-menu helper, both optional callbacks
			/// are forwarded to DoFlow, and callers that omit them pass null.
			/// </summary>
			private BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen INTERNAL_FlowCampaignMapInfo(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance = null)
			{
			    return WindowSystemFlow.DoFlow(window: this, index: 125, routeIndex: 119, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
			}

			/// <summary>
			/// The parameter overloads delay the hand-off. The lambda captures mapInfo and onStart
			/// and calls OnParametersPass on the CampaignMapInfoScreen instance DoFlow gives it, so
			/// the values reach the screen only when DoFlow invokes that callback. onStart receives
			/// an AIComplexity and two integers.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			/// <summary>
			/// Overloads that take onInstance first also forward it as onCompleteCallFunction,
			/// alongside the parameter lambda. The caller thus gets a separate callback with the
			/// screen instance, independent of the parameter pass.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			/// <summary>
			/// Wait-hide form with parameters: the captured mapInfo and onStart are the same as in
			/// the plain form; only the hide switches passed to DoFlow change.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, false, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			/// <summary>
			/// The async parameter overloads keep hide and hideWait off and set only async,
			/// matching the parameterless FlowAsyncCampaignMapInfo.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(false, false, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, false, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			/// <summary>
			/// The most complete combination: hide, wait for the hide, and async, all set. The
			/// parameters are still delivered through the same deferred lambda.
			/// </summary>
			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);});
			}

			public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(System.Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, System.Int32, System.Int32> onStart)
			{
				return this.INTERNAL_FlowCampaignMapInfo(true, true, true, onParametersPassCall: (BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen w) => {w.OnParametersPass(mapInfo, onStart);}, onInstance: onInstance);
			}

			public virtual void FlowDefault(params System.Object[] parameters)
			{
				WindowSystem.ShowDefault(parameters: parameters);
			}

			/// <summary>
			/// Nested inside the campaign-end routes because the shop is opened from there. It adds
			/// nothing beyond WindowRoutes and only wraps the window and index reported when the
			/// shop function ends.
			/// </summary>
			public class FlowFunctionShopFunctionRoutes : WindowRoutes
			{
				public FlowFunctionShopFunctionRoutes(IFunctionIteration window, System.Int32 index) : base(window, index)
				{
				}
			}
			/// <summary>
			/// Shop flows take no async switch; hide and hideWait are the only options.
			/// onFunctionEnds may be null, which is exactly what the overloads without it pass.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds);
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds);
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds);
			}

			/// <summary>
			/// Without onFunctionEnds, the shop opens but no function callback is registered, so
			/// the caller never receives a routes object when the shop ends.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction()
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, null);
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction()
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, null);
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction()
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, null);
			}

			/// <summary>
			/// Opens the shop function from the campaign-end routes. The attach item for screen 125
			/// and index 172 serves as the Show item, the Hide target and the transition's first
			/// screen index, so all three refer to one flow link. With both hide and hideWait set,
			/// the shop is shown only after this routes object's Hide completes. Otherwise the shop
			/// is shown at once, and Hide follows when hide is set.
			/// </summary>
			private BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen INTERNAL_FlowFunctionShopFunction(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen> onParametersPassCall = null)
			{
			    // Stays null until a Show call assigns it. In the wait-hide path the assignment
			    // happens in the Hide completion callback, so the method returns the shop window
			    // only if that callback has already run; otherwise it returns null.
			    BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen newWindow = null;
			    var item = FlowSystem.GetAttachItem(screenIndex: 125, index: 172);
			    // hideWait without hide falls through to the immediate path and hides nothing. For
			    // example, (false, true) behaves the same as (false, false).
			    if (hide == true && hideWait == true)
			    {
			        // Show and OnDoTransition sit inside onComplete so the shop is created only
			        // after the hide aimed at the attach item has finished.
			        this.Hide(onComplete: () =>
			        {
			            if (onFunctionEnds != null)
			            {
			                // The function callback is registered from onInstance on the newly
			                // created window w. The index w later reports is paired with that same
			                // w in a FlowFunctionShopFunctionRoutes passed to onFunctionEnds.
			                newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(onInstance: (w) =>
			                {
			                    WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
			                    {
			                        onFunctionEnds(obj: new FlowFunctionShopFunctionRoutes(window: w, index: index));
			                    });
			                }, item: item, onParametersPass: onParametersPassCall);
			            }
			            else
			            {
			                newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(item: item, onParametersPass: onParametersPassCall);
			            }
			            
			            // The transition is recorded with the attach item's own index as the first
			            // screen and 125 and 172 as source and link. hide is always true in this
			            // branch.
			            WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 125, index: 172, hide: hide);
			        }, target: item);
			    }
			    else
			    {
			        if (onFunctionEnds != null)
			        {
			            // Same registration as the wait-hide path, but it runs right away rather
			            // than after a hide, so the callback is attached before this method
			            // returns.
			            newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(onInstance: (w) =>
			            {
			                WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
			                {
			                    onFunctionEnds(obj: new FlowFunctionShopFunctionRoutes(window: w, index: index));
			                });
			            }, item: item, onParametersPass: onParametersPassCall);
			        }
			        else
			        {
			            newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(item: item, onParametersPass: onParametersPassCall);
			        }

			        // In the immediate path the transition is recorded after Show and before any
			        // hide, so the new window already exists when the source starts hiding.
			        WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 125, index: 172, hide: hide);
            
			        // Hide is issued only after the shop has been shown and the transition
			        // recorded, and only when hide was requested.
			        if (hide == true)
			        {
			            this.Hide(target: item);
			        }
			    }
                
			    return newWindow;
			}
			/// <summary>
			/// The shop parameter overloads forward shopLayout and onResult through the same
			/// deferred lambda, so ShopScreen receives them when the show invokes onParametersPass.
			/// onResult takes a Boolean reported by the shop screen.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			/// <summary>
			/// Identical to the overload above except that onFunctionEnds is null, so no routes
			/// object is produced when the shop ends.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult);});
			}

			/// <summary>
			/// The four-argument forms call the three-parameter OnParametersPass on ShopScreen,
			/// adding onClose alongside shopLayout and onResult.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}

			/// <summary>
			/// Same three values as the overload above, without an end-of-function callback; hide
			/// switches follow the name as elsewhere.
			/// </summary>
			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(false, false, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, false, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}

			public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
			{
				return this.INTERNAL_FlowFunctionShopFunction(true, true, null, onParametersPassCall: (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {w.OnParametersPass(shopLayout, onResult, onClose);});
			}
		}

		/// <summary>
		/// The gameplay window's own screen routes. HUD, background and editor HUD all use source
		/// index 34 and differ only in route index: 33, 42 and 44. Each has the same six flag
		/// combinations as the routes classes.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowHUD()
		{
			return this.INTERNAL_FlowHUD(false, false, false);
		}

		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowHideHUD()
		{
			return this.INTERNAL_FlowHUD(true, false, false);
		}

		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowWaitHideHUD()
		{
			return this.INTERNAL_FlowHUD(true, true, false);
		}

		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowAsyncHUD()
		{
			return this.INTERNAL_FlowHUD(false, false, true);
		}

		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowAsyncHideHUD()
		{
			return this.INTERNAL_FlowHUD(true, false, true);
		}

		public virtual BRINOLIO.UI.Gameplay.HUD.HUDScreen FlowAsyncWaitHideHUD()
		{
			return this.INTERNAL_FlowHUD(true, true, true);
		}

		/// <summary>
		/// Forwards this gameplay window as the DoFlow source. No public HUD wrapper passes
		/// callbacks, so onParametersPassCall and onInstance are always null here.
		/// </summary>
		private BRINOLIO.UI.Gameplay.HUD.HUDScreen INTERNAL_FlowHUD(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.Gameplay.HUD.HUDScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Gameplay.HUD.HUDScreen> onInstance = null)
		{
		    return WindowSystemFlow.DoFlow(window: this, index: 34, routeIndex: 33, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(false, false, false);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowHideGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(true, false, false);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowWaitHideGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(true, true, false);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowAsyncGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(false, false, true);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowAsyncHideGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(true, false, true);
		}

		public virtual BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen FlowAsyncWaitHideGameplayBackground()
		{
			return this.INTERNAL_FlowGameplayBackground(true, true, true);
		}

		/// <summary>
		/// Route index 42 from source 34; otherwise identical to the HUD helper, including the null
		/// callbacks from every shown wrapper.
		/// </summary>
		private BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen INTERNAL_FlowGameplayBackground(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen> onInstance = null)
		{
		    return WindowSystemFlow.DoFlow(window: this, index: 34, routeIndex: 42, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(false, false, false);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowHideEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(true, false, false);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowWaitHideEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(true, true, false);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowAsyncEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(false, false, true);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowAsyncHideEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(true, false, true);
		}

		public virtual BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen FlowAsyncWaitHideEditorHUD()
		{
			return this.INTERNAL_FlowEditorHUD(true, true, true);
		}

		/// <summary>
		/// Route index 44 from source 34. The editor HUD is reached through the same DoFlow call as
		/// the gameplay HUD, with no extra checks in this method.
		/// </summary>
		private BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen INTERNAL_FlowEditorHUD(System.Boolean hide, System.Boolean hideWait, System.Boolean async, System.Action<BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.EditorTools.EditorHUD.EditorHUDScreen> onInstance = null)
		{
		    return WindowSystemFlow.DoFlow(window: this, index: 34, routeIndex: 44, hide: hide, hideWait: hideWait, onParametersPass: onParametersPassCall, onCompleteCallFunction: onInstance, async: async);
		}

		/// <summary>
		/// Function flows from the gameplay window: end-game statistic, disconnect and campaign
		/// end. Each has variants with and without onFunctionEnds, and none accepts async.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(false, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowHideFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowWaitHideFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, true, onFunctionEnds);
		}

		/// <summary>
		/// Opens the statistic screen with no end callback and no parameters, so the screen keeps
		/// whatever history item it held before.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowFunctionTheEndGameStatistic()
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(false, false, null);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowHideFunctionTheEndGameStatistic()
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, false, null);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowWaitHideFunctionTheEndGameStatistic()
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, true, null);
		}

		/// <summary>
		/// Same two-path logic as the shop function, using attach item (34, 51). The routes handed
		/// to onFunctionEnds are FlowFunctionTheEndGameStatisticRoutes, whose own flows use 51 and
		/// so continue from this function.
		/// </summary>
		private BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen INTERNAL_FlowFunctionTheEndGameStatistic(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen> onParametersPassCall = null)
		{
		    // Returned as null from the wait-hide path unless the Hide completion has already run,
		    // exactly as in the shop function.
		    BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen newWindow = null;
		    var item = FlowSystem.GetAttachItem(screenIndex: 34, index: 51);
		    if (hide == true && hideWait == true)
		    {
		        // Here this.Hide is the gameplay window's own hide, aimed at the attach item.
		        // TheEndScreen is created only in its completion callback.
		        this.Hide(onComplete: () =>
		        {
		            if (onFunctionEnds != null)
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen>(onInstance: (w) =>
		                {
		                    WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                    {
		                        onFunctionEnds(obj: new FlowFunctionTheEndGameStatisticRoutes(window: w, index: index));
		                    });
		                }, item: item, onParametersPass: onParametersPassCall);
		            }
		            else
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen>(item: item, onParametersPass: onParametersPassCall);
		            }
                    
		            // The transition is recorded from the attach item's index back to gameplay
		            // source 34 and link 51, after the new window has been requested.
		            WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 51, hide: hide);
		        }, target: item);
		    }
		    else
		    {
		        if (onFunctionEnds != null)
		        {
		            // onInstance registers the end callback on the new TheEndScreen, so the index
		            // that screen reports when its function returns becomes the routes index.
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen>(onInstance: (w) =>
		            {
		                WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                {
		                    onFunctionEnds(obj: new FlowFunctionTheEndGameStatisticRoutes(window: w, index: index));
		                });
		            }, item: item, onParametersPass: onParametersPassCall);
		        }
		        else
		        {
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen>(item: item, onParametersPass: onParametersPassCall);
		        }

		        WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 51, hide: hide);
            
		        if (hide == true)
		        {
		            // The gameplay window hides only after TheEndScreen has been shown and the
		            // transition logged.
		            this.Hide(target: item);
		        }
		    }
                
		    return newWindow;
		}
		/// <summary>
		/// Passes historyItem and matchParameters to TheEndScreen.OnParametersPass through the
		/// deferred lambda. TheEndScreen reads its stored history item in OnShowBegin, so opening
		/// it through a parameterless overload leaves that field unset by this call.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(false, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowHideFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowWaitHideFunctionTheEndGameStatistic(System.Action<FlowFunctionTheEndGameStatisticRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, true, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		/// <summary>
		/// Parameter overload without an end callback. The screen gets its history item, but the
		/// caller receives no routes when the function ends.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowFunctionTheEndGameStatistic(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(false, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowHideFunctionTheEndGameStatistic(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen FlowWaitHideFunctionTheEndGameStatistic(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowFunctionTheEndGameStatistic(true, true, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd.TheEndScreen w) => {w.OnParametersPass(historyItem, matchParameters);});
		}

		/// <summary>
		/// Disconnect function flows follow the same hide and wait rules; the callback gets routes
		/// with no navigation methods of their own.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowFunctionOnDisconnectFunction(System.Action<FlowFunctionOnDisconnectFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(false, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowHideFunctionOnDisconnectFunction(System.Action<FlowFunctionOnDisconnectFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(true, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowWaitHideFunctionOnDisconnectFunction(System.Action<FlowFunctionOnDisconnectFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(true, true, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowFunctionOnDisconnectFunction()
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(false, false, null);
		}

		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowHideFunctionOnDisconnectFunction()
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(true, false, null);
		}

		public virtual BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen FlowWaitHideFunctionOnDisconnectFunction()
		{
			return this.INTERNAL_FlowFunctionOnDisconnectFunction(true, true, null);
		}

		/// <summary>
		/// Uses attach item (34, 62). No overload supplies parameters, so every shown caller leaves
		/// onParametersPassCall null.
		/// </summary>
		private BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen INTERNAL_FlowFunctionOnDisconnectFunction(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionOnDisconnectFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen> onParametersPassCall = null)
		{
		    BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen newWindow = null;
		    var item = FlowSystem.GetAttachItem(screenIndex: 34, index: 62);
		    if (hide == true && hideWait == true)
		    {
		        // The disconnect screen is shown only after the gameplay window finishes hiding
		        // toward the attach item.
		        this.Hide(onComplete: () =>
		        {
		            if (onFunctionEnds != null)
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen>(onInstance: (w) =>
		                {
		                    WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                    {
		                        onFunctionEnds(obj: new FlowFunctionOnDisconnectFunctionRoutes(window: w, index: index));
		                    });
		                }, item: item, onParametersPass: onParametersPassCall);
		            }
		            else
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen>(item: item, onParametersPass: onParametersPassCall);
		            }
                    
		            WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 62, hide: hide);
		        }, target: item);
		    }
		    else
		    {
		        // Immediate path: the window is shown first, the transition is recorded, then an
		        // optional hide follows.
		        if (onFunctionEnds != null)
		        {
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen>(onInstance: (w) =>
		            {
		                WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                {
		                    onFunctionEnds(obj: new FlowFunctionOnDisconnectFunctionRoutes(window: w, index: index));
		                });
		            }, item: item, onParametersPass: onParametersPassCall);
		        }
		        else
		        {
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect.OnDisconnectScreen>(item: item, onParametersPass: onParametersPassCall);
		        }

		        // The transition uses the same (34, 62) pair the attach item was looked up with,
		        // keeping the lookup and the record consistent.
		        WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 62, hide: hide);
            
		        if (hide == true)
		        {
		            this.Hide(target: item);
		        }
		    }
                
		    return newWindow;
		}
		/// <summary>
		/// Campaign-end flows. The routes returned here offer main menu, map info, the default
		/// screen and the shop.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, onFunctionEnds);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign()
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, null);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign()
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, null);
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign()
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, null);
		}

		/// <summary>
		/// Uses attach item (34, 125). FlowFunctionTheEndCampaignRoutes reuses 125 in all its
		/// flows, so routes returned from this function continue from the campaign-end screen.
		/// </summary>
		private BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen INTERNAL_FlowFunctionTheEndCampaign(System.Boolean hide, System.Boolean hideWait, System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen> onParametersPassCall = null)
		{
		    BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen newWindow = null;
		    var item = FlowSystem.GetAttachItem(screenIndex: 34, index: 125);
		    if (hide == true && hideWait == true)
		    {
		        // The campaign-end screen is created inside the hide completion. Its return
		        // through this method depends on that callback having run.
		        this.Hide(onComplete: () =>
		        {
		            if (onFunctionEnds != null)
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen>(onInstance: (w) =>
		                {
		                    WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                    {
		                        onFunctionEnds(obj: new FlowFunctionTheEndCampaignRoutes(window: w, index: index));
		                    });
		                }, item: item, onParametersPass: onParametersPassCall);
		            }
		            else
		            {
		                newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen>(item: item, onParametersPass: onParametersPassCall);
		            }
                    
		            WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 125, hide: hide);
		        }, target: item);
		    }
		    else
		    {
		        // With onFunctionEnds set, the end callback is attached to the new
		        // CampaignEndScreen from onInstance, before this method returns.
		        if (onFunctionEnds != null)
		        {
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen>(onInstance: (w) =>
		            {
		                WindowSystem.RegisterFunctionCallback(window: w, callback: (index) =>
		                {
		                    onFunctionEnds(obj: new FlowFunctionTheEndCampaignRoutes(window: w, index: index));
		                });
		            }, item: item, onParametersPass: onParametersPassCall);
		        }
		        else
		        {
		            newWindow = WindowSystem.Show<BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen>(item: item, onParametersPass: onParametersPassCall);
		        }

		        // Recorded after Show; hide is passed through so the transition reflects whether
		        // the source is being hidden.
		        WindowSystem.OnDoTransition(screenIndex: item.index, screenIndex2: 34, index: 125, hide: hide);
            
		        if (hide == true)
		        {
		            this.Hide(target: item);
		        }
		    }
                
		    return newWindow;
		}
		/// <summary>
		/// Two parameter families reach CampaignEndScreen.OnParametersPass: one passes battle
		/// Results, the other a server HistoryItem. The lambda's argument type selects which screen
		/// overload runs.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		/// <summary>
		/// Results variant without an end callback; the screen gets the battle results but produces
		/// no routes for the caller.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign(BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign(BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign(BRINOLIO.Gameplay.Battle.Results results)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(results);});
		}

		/// <summary>
		/// HistoryItem family: the same flag combinations as the Results family, passing a history
		/// record instead of live battle results.
		/// </summary>
		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign(System.Action<FlowFunctionTheEndCampaignRoutes> onFunctionEnds, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, onFunctionEnds, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowFunctionTheEndCampaign(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(false, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowHideFunctionTheEndCampaign(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, false, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}

		public virtual BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen FlowWaitHideFunctionTheEndCampaign(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			// Wait-hide with a history item and no callback. As with every wait-hide form, the
			// returned screen is null unless the hide has already completed.
			return this.INTERNAL_FlowFunctionTheEndCampaign(true, true, null, onParametersPassCall: (BRINOLIO.UI.Gameplay.TheEndCampaign.CampaignEnd.CampaignEndScreen w) => {w.OnParametersPass(historyItem);});
		}
	}
}
