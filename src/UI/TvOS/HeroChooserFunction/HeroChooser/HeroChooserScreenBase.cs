/*
 * Gives the hero chooser window typed methods that open the campaign grid screen, the shop
 * function screen or the are-you-sure function screen, and that return from this window as a
 * function. Every public variant picks a set of flags (hide this window, wait for that hide,
 * async) and an optional parameter callback, then forwards to one private INTERNAL_ method per
 * target. The campaign grid path hands everything to WindowSystemFlow.DoFlow. The two function
 * paths look up an attach item, show the target through WindowSystem.Show, can register a callback
 * that wraps the returned index in a routes object, report the transition and then hide this
 * window.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser {
	/// <summary>
	/// Base window for the hero chooser. It derives from HeroChooserFunctionContainer, and each
	/// method here relies on inherited Hide overloads and on this instance being usable as both
	/// IFunctionIteration and WindowBase.
	/// </summary>
	public class HeroChooserScreenBase : HeroChooserFunctionContainer {

		/// <summary>
		/// Routes object handed to shop callers when the shop window ends its function. It pairs
		/// the shop window with the index passed to the callback registered through
		/// WindowSystem.RegisterFunctionCallback, and it only forwards both to WindowRoutes.
		/// </summary>
		public class FlowFunctionShopFunctionRoutes : WindowRoutes {
			public FlowFunctionShopFunctionRoutes(IFunctionIteration window, int index) : base(window, index) {}
		}

		#region CampaignGrid transitions
		/// <summary>
		/// Opens the campaign grid without hiding this window and without async. The six wrappers
		/// below differ only in the flag triple: Hide sets hide, WaitHide sets hide and hideWait,
		/// and Async sets async.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(false, false, false);
		}

		/// <summary>
		/// Opens the campaign grid and asks DoFlow to hide this window, without waiting for that
		/// hide to finish.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowHideCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(true, false, false);
		}

		/// <summary>
		/// Sets both hide and hideWait, so how the show waits for the hide is decided inside DoFlow
		/// and not in this class.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowWaitHideCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(true, true, false);
		}

		/// <summary>
		/// Same as FlowCampaignGrid except that the async flag is true, which DoFlow receives as
		/// its last argument.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(false, false, true);
		}

		/// <summary>
		/// Async show with hide and no wait, the flag triple (true, false, true).
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncHideCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(true, false, true);
		}

		/// <summary>
		/// Async show with hide and waiting for the hide, the flag triple (true, true, true).
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncWaitHideCampaignGrid() {
			return this.INTERNAL_FlowCampaignGrid(true, true, true);
		}

		/// <summary>
		/// Private worker for every campaign grid transition. The public wrappers pass no
		/// onParametersPassCall and no onInstance, so both reach DoFlow as null. Unlike the
		/// function paths below, this path does not call GetAttachItem or OnDoTransition itself.
		/// </summary>
		private BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen INTERNAL_FlowCampaignGrid(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onInstance = null) {
			// DoFlow takes the async flag last, after the two callbacks, while this method takes
			// it third. Keep that order if arguments are added. The literal pair 159, 168 is
			// passed as given, and the cast supplies this window as the IFunctionIteration source.
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen>((IFunctionIteration)this, 159, 168, hide, hideWait, onParametersPassCall, onInstance, async);
		}
		#endregion CampaignGrid transitions
		#region ShopFunction transitions
		/// <summary>
		/// Opens the shop and registers onFunctionEnds, so the caller gets a
		/// FlowFunctionShopFunctionRoutes each time the shop reports an index. This window stays
		/// visible.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds);
		}

		/// <summary>
		/// Like the previous method, but this window starts hiding right after the shop is shown,
		/// without waiting for the hide.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds);
		}

		/// <summary>
		/// Waits for this window to finish hiding before it shows the shop. The value returned
		/// comes from the deferred path in INTERNAL_FlowFunctionShopFunction, so it is null unless
		/// Hide runs its callback before returning.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds);
		}

		/// <summary>
		/// Passing null for onFunctionEnds makes the worker call Show with a null setup action, so
		/// no function callback is registered for the shop.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction() {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, null);
		}

		/// <summary>
		/// Hides this window right after the shop is shown, with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction() {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, null);
		}

		/// <summary>
		/// Deferred show with no routes callback. The returned reference can still be null, as in
		/// the other wait-hide variants.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction() {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, null);
		}

		/// <summary>
		/// Shows the shop window in one of two orders. When hide and hideWait are both true, the
		/// show, the callback registration and the transition report all run inside the completion
		/// callback of Hide. In every other case they run at once, and this window is hidden
		/// afterwards only if hide is true. onParametersPassCall is forwarded untouched to
		/// WindowSystem.Show.
		/// </summary>
		private BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen INTERNAL_FlowFunctionShopFunction(bool hide, bool hideWait, System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen> onParametersPassCall = null) {
			// Starts as null because in the deferred branch the assignment happens inside the Hide
			// callback, which may run after this method has already returned.
			BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen newWindow = null;
			// The attach item is looked up once, before either branch, and both branches capture
			// it. The same literal pair 159, 169 goes to OnDoTransition, so if either occurrence
			// changes, the others must match.
			var item = FlowSystem.GetAttachItem(159, 169);
			// hideWait only matters together with hide. A call with hide false and hideWait true
			// takes the immediate else branch.
			if (hide == true && hideWait == true) {
				// Hide receives the attach item as well as the continuation, and everything inside
				// the lambda waits for that hide to complete.
				Hide(() => {
					if (onFunctionEnds != null) {
						// The setup lambda receives the created shop window w, and it registers
						// the function callback on that exact instance, so the routes object
						// refers to the window that was really shown.
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {
							WindowSystem.RegisterFunctionCallback(w, (int index) => {
								// A new routes object is built on every invocation. With an index
								// of 2, for example, onFunctionEnds gets new
								// FlowFunctionShopFunctionRoutes(w, 2).
								onFunctionEnds(new HeroChooserScreenBase.FlowFunctionShopFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					} else {
						// With no routes callback, Show gets a null setup action but still gets
						// the attach item and any parameter callback.
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(null, item, onParametersPassCall);
					}
					// The transition is reported after the shop is shown, using the item's index
					// and the same pair as the lookup. hide is always true on this path.
					WindowSystem.OnDoTransition(item.index, 159, 169, hide);
				}, item);
			} else {
				// Immediate path: the shop is shown synchronously, so newWindow is set before the
				// method returns.
				if (onFunctionEnds != null) {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => {
						WindowSystem.RegisterFunctionCallback(w, (int index) => {
							onFunctionEnds(new HeroChooserScreenBase.FlowFunctionShopFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				} else {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(null, item, onParametersPassCall);
				}
				// Reported before this window is hidden, with hide passed so the window system
				// knows whether the source is leaving.
				WindowSystem.OnDoTransition(item.index, 159, 169, hide);
				// Hiding only after Show keeps this window visible until the shop has been
				// created. This Hide overload takes the attach item and no continuation.
				if (hide == true) Hide(item);
			}
			// Non-null on the immediate path if Show returned a window. On the wait-hide path it
			// is whatever the Hide callback has assigned so far.
			return newWindow;
		}

		#region ShopFunction overloads
		/// <summary>
		/// Parameter overloads wrap shopLayout and onResult into an onParametersPassCall lambda.
		/// WindowSystem.Show invokes it with the new shop window, which then receives the values
		/// through OnParametersPass. The values are captured, so they are read when Show runs the
		/// lambda, not when this method is called.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// Same parameters as the previous overload, with this window hidden right after the shop
		/// is shown.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// Same parameters, but the lambda is only handed to Show once the hide of this window
		/// completes.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// No routes callback: the shop still gets shopLayout and onResult, but no function-end
		/// callback is registered.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// Hide without waiting, passing only the layout and result callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// Deferred show with layout and result callback and no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult); });
		}

		/// <summary>
		/// Adds onClose, which picks the three-argument OnParametersPass on the shop window.
		/// Otherwise it matches the layout and result overloads.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}

		/// <summary>
		/// Hides this window without waiting, and forwards layout, result and close callbacks.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}

		/// <summary>
		/// Waits for the hide before the shop receives layout, result and close callbacks.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<HeroChooserScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}

		/// <summary>
		/// Layout, result and close callbacks with no routes callback and no hide.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(false, false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}

		/// <summary>
		/// Layout, result and close callbacks, hiding this window right after the show, with no
		/// routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(true, false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}

		/// <summary>
		/// Deferred show with layout, result and close callbacks and no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
			return this.INTERNAL_FlowFunctionShopFunction(true, true, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) => { w.OnParametersPass(shopLayout, onResult, onClose); });
		}
		#endregion ShopFunction overloads
		#endregion ShopFunction transitions
		#region AreYouSureFunction transitions
		/// <summary>
		/// Routes object handed to callers when the are-you-sure window ends its function, built
		/// from that window and the reported index.
		/// </summary>
		public class FlowFunctionAreYouSureFunctionRoutes : WindowRoutes {
			public FlowFunctionAreYouSureFunctionRoutes(IFunctionIteration window, int index) : base(window, index) {}
		}

		/// <summary>
		/// Opens the are-you-sure window and registers onFunctionEnds, keeping this window visible.
		/// The flag pattern matches the shop wrappers.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds);
		}

		/// <summary>
		/// Shows the are-you-sure window, then starts hiding this one without waiting.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds);
		}

		/// <summary>
		/// Defers the show until this window has hidden, so the returned reference may still be
		/// null.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds);
		}

		/// <summary>
		/// No routes callback, so no function-end notification is registered.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction() {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null);
		}

		/// <summary>
		/// Hides this window right after the show, with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction() {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null);
		}

		/// <summary>
		/// Deferred show with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction() {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null);
		}

		/// <summary>
		/// Same structure as INTERNAL_FlowFunctionShopFunction, but it shows AreYouSureScreen and
		/// uses the literal pair 159, 170 for both the attach lookup and the transition report.
		/// </summary>
		private BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen INTERNAL_FlowFunctionAreYouSureFunction(bool hide, bool hideWait, System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen> onParametersPassCall = null) {
			BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen newWindow = null;
			// The same pair must appear in both OnDoTransition calls below for lookup and report
			// to refer to the same link.
			var item = FlowSystem.GetAttachItem(159, 170);
			// Deferred branch only when both flags are true. Any other combination takes the
			// immediate branch.
			if (hide == true && hideWait == true) {
				// Show, callback registration and transition report all wait for this window's
				// hide to finish.
				Hide(() => {
					if (onFunctionEnds != null) {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => {
							// Registers on the created window w, so each reported index yields a
							// new FlowFunctionAreYouSureFunctionRoutes for that instance.
							WindowSystem.RegisterFunctionCallback(w, (int index) => {
								onFunctionEnds(new HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					} else {
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, item, onParametersPassCall);
					}
					// Reported only after the show, inside the hide continuation. hide is true
					// here.
					WindowSystem.OnDoTransition(item.index, 159, 170, hide);
				}, item);
			} else {
				if (onFunctionEnds != null) {
					// Immediate show: newWindow is set before the transition is reported.
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => {
						WindowSystem.RegisterFunctionCallback(w, (int index) => {
							onFunctionEnds(new HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				} else {
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, item, onParametersPassCall);
				}
				// The transition is reported before any hide begins.
				WindowSystem.OnDoTransition(item.index, 159, 170, hide);
				// Hides this window last, and only if hide was requested.
				if (hide == true) Hide(item);
			}
			// As in the shop path, this is null on the deferred path unless Hide ran its callback
			// before returning.
			return newWindow;
		}

		#region AreYouSureFunction overloads
		/// <summary>
		/// Single-key overloads pass text alone to OnParametersPass. Key order differs by count:
		/// one key is text, two are header then text, three are text, yes, no, and four are header,
		/// text, yes, no. Swapping arguments of the same type compiles silently.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// Single text key, hiding this window right after the show.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// Single text key, passed only after this window finishes hiding.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// Single text key with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// Single text key, hide right after the show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// Single text key, deferred show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text); });
		}

		/// <summary>
		/// The three-key form passes text followed by the two button keys, yes and no, in that
		/// order.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// Text and button keys, hiding this window right after the show.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// Text and button keys, deferred until the hide completes.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// Text and button keys with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// Text and button keys, hide right after the show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// Text and button keys, deferred show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(text, yes, no); });
		}

		/// <summary>
		/// The two-key form treats its first key as header and its second as text, unlike the
		/// three-key form, which starts with text.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// Header and text, hiding this window right after the show.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// Header and text, deferred until the hide completes.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// Header and text with no routes callback. Its signature differs from the routes-plus-text
		/// overload only by the type of the first parameter.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// Header and text, hide right after the show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// Header and text, deferred show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text); });
		}

		/// <summary>
		/// The four-key form passes header, text, yes and no to OnParametersPass in that order.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}

		/// <summary>
		/// All four keys, hiding this window right after the show.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}

		/// <summary>
		/// All four keys, deferred until the hide completes.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<HeroChooserScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}

		/// <summary>
		/// All four keys with no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}

		/// <summary>
		/// All four keys, hide right after the show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}

		/// <summary>
		/// All four keys, deferred show, no routes callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no) {
			return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(header, text, yes, no); });
		}
		#endregion AreYouSureFunction overloads
		#endregion AreYouSureFunction transitions
		#region FunctionReturn transition
		/// <summary>
		/// Ends this window's function by passing it as WindowBase to WindowSystem.CallFunction
		/// together with the reusable flag, without hiding. This is the counterpart to
		/// RegisterFunctionCallback above.
		/// </summary>
		public void FlowFunctionReturn(bool reusable = false) {
			WindowSystem.CallFunction((WindowBase)this, reusable);
		}

		/// <summary>
		/// Hide is started first and CallFunction follows at once, so the function callback may run
		/// while this window is still animating out.
		/// </summary>
		public void FlowHideFunctionReturn(bool reusable = false) {
			Hide();
			WindowSystem.CallFunction((WindowBase)this, reusable);
		}

		/// <summary>
		/// CallFunction runs only from the completion callback of Hide, so the function callback
		/// sees this window already hidden.
		/// </summary>
		public void FlowWaitHideFunctionReturn(bool reusable = false) {
			Hide(() => {
				WindowSystem.CallFunction((WindowBase)this, reusable);
			});
		}
		#endregion FunctionReturn transition

	}

}
