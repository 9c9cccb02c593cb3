/*
 * Gives the main screen typed navigation to each of its target screens and keeps no state between
 * calls. Each plain target has six public wrappers that differ only in the hide, hideWait and
 * async flags they pass. They all call one private INTERNAL_ helper, which hands this window and a
 * fixed pair of ids to WindowSystemFlow.DoFlow. The shop target instead looks up an attach item
 * and shows the window itself. It can hide this screen first, register an end-of-function callback
 * and pass shop parameters, across eighteen overloads.
 */
using Rewired;
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.TvOS.Main
{
	public class MainScreenBase : TvOSContainer
	{
		/// <summary>
		/// Passes no hide flag. The five wrappers below add hide, hide plus hideWait, and then the
		/// same three with async, in this fixed order, and that order repeats for every later
		/// target.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowSettings()
		{
			return this.INTERNAL_FlowSettings(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowHideSettings()
		{
			return this.INTERNAL_FlowSettings(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Sets both hide and hideWait. In the shop helper below, this pair means this screen is
		/// hidden first and the target is opened from the hide callback.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowWaitHideSettings()
		{
			return this.INTERNAL_FlowSettings(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// The async variants pass async=true and keep the hide flags of their non-async
		/// counterparts.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncSettings()
		{
			return this.INTERNAL_FlowSettings(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncHideSettings()
		{
			return this.INTERNAL_FlowSettings(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.Settings.SettingsScreen FlowAsyncWaitHideSettings()
		{
			return this.INTERNAL_FlowSettings(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Forwards the flags and both optional callbacks unchanged. The first id, 148, is the same
		/// in every flow of this class, while the second, 93 here, differs per target. For example,
		/// FlowWaitHideSettings arrives here as hide=true, hideWait=true, async=false.
		/// </summary>
		private BRINOLIO.UI.Menu.Settings.SettingsScreen INTERNAL_FlowSettings(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.Menu.Settings.SettingsScreen> onParametersPassCall = null, Action<BRINOLIO.UI.Menu.Settings.SettingsScreen> onInstance = null)
		{
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.Settings.SettingsScreen>(this, 148, 93, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The same six-wrapper pattern as the settings group, here for the notifications receiver
		/// screen.
		/// </summary>
		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowHideNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowWaitHideNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowAsyncNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowAsyncHideNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen FlowAsyncWaitHideNotificationsReceiver()
		{
			return this.INTERNAL_FlowNotificationsReceiver(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Differs from the settings helper only in the target type and the second id, 115.
		/// </summary>
		private BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen INTERNAL_FlowNotificationsReceiver(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen> onParametersPassCall = null, Action<BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen> onInstance = null)
		{
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen>(this, 148, 115, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The six-wrapper group for the multiplayer type chooser; MainScreen's multiplayer button
		/// uses the hiding, non-waiting variant.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowWaitHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncWaitHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Second id 153; every other argument passes through as in the other INTERNAL_ helpers.
		/// </summary>
		private BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen INTERNAL_FlowMultiplayerTypeChooser(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onParametersPassCall = null, Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onInstance = null)
		{
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen>(this, 148, 153, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The six-wrapper group for the campaign grid; the single-player button uses
		/// FlowHideCampaignGrid.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: false, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowHideCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: true, hideWait: false, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowWaitHideCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: true, hideWait: true, async: false, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: false, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncHideCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: true, hideWait: false, async: true, onParametersPassCall: null, onInstance: null);
		}

		public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncWaitHideCampaignGrid()
		{
			return this.INTERNAL_FlowCampaignGrid(hide: true, hideWait: true, async: true, onParametersPassCall: null, onInstance: null);
		}

		/// <summary>
		/// Second id 168, with the other arguments forwarded unchanged.
		/// </summary>
		private BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen INTERNAL_FlowCampaignGrid(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onParametersPassCall = null, Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onInstance = null)
		{
			return WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen>(this, 148, 168, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		/// <summary>
		/// The shop overloads have no async variants, and each hide mode comes with and without an
		/// onFunctionEnds callback. This one shows the shop without hiding and reports how the
		/// function ended through onFunctionEnds.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, onFunctionEnds, null);
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, onFunctionEnds, null);
		}

		/// <summary>
		/// A waiting variant with an end callback: the callback is registered only when the shop is
		/// shown from inside the hide callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, onFunctionEnds, null);
		}

		/// <summary>
		/// The parameterless, non-hiding shop flow that MainScreen's shop button uses. With no end
		/// callback, no routes object is ever built and nothing is reported back.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction()
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, null, null);
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction()
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, null, null);
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction()
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, null, null);
		}

		/// <summary>
		/// Shows the shop itself instead of going through DoFlow. Only hide and hideWait both true
		/// take the waiting path. hideWait with hide false falls into the other branch and behaves
		/// like a plain, non-hiding show.
		/// </summary>
		private BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen INTERNAL_FlowFunctionShopFunction(bool hide, bool hideWait, Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen> onParametersPassCall = null)
		{
			// Stays null unless a Show call assigns it. In the waiting path that assignment
			// happens inside the hide callback, so if that callback runs after Hide returns, the
			// caller gets null back.
			BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen newWindow = null;
			// The attach item for the id pair 148, 176. It is passed to both Show and Hide, and
			// its index is reused in OnDoTransition.
			AttachItem item = FlowSystem.GetAttachItem(148, 176);
			if (hide == true && hideWait == true)
			{
				// Waiting path: this screen is hidden first, and the shop is shown and the
				// transition recorded only from the completion callback, so the shop opens after
				// the hide reports back.
				this.Hide(() =>
				{
					// With no end callback, no function callback is registered on the new window.
					if (onFunctionEnds != null)
					{
						// The show callback registers a function callback on the new window. When
						// the function ends with an index, for example 2, onFunctionEnds receives
						// routes built from that window and 2.
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
						{
							WindowSystem.RegisterFunctionCallback(w, (int index) =>
							{
								onFunctionEnds.Invoke(new FlowFunctionShopFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					} else
					{
						// The cast fixes which Show overload a null first argument binds to, the
						// one taking an Action of ShopScreen.
						newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>)null, item, onParametersPassCall);
					}

					// Receives hide, which is always true in this branch.
					WindowSystem.OnDoTransition(item.index, 148, 176, hide);
				}, item);
			} else
			{
				// Immediate path: the shop is shown before anything is hidden.
				if (onFunctionEnds != null)
				{
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
					{
						WindowSystem.RegisterFunctionCallback(w, (int index) =>
						{
							onFunctionEnds.Invoke(new FlowFunctionShopFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				} else
				{
					newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>)null, item, onParametersPassCall);
				}

				// Recorded right after Show, whether or not this screen is hidden afterwards.
				WindowSystem.OnDoTransition(item.index, 148, 176, hide);
				// Hiding comes last here, after the shop has been shown. With hide false, this
				// screen is left as it is.
				if (hide == true)
				{
					this.Hide(item);
				}
			}

			return newWindow;
		}

		/// <summary>
		/// Captures shopLayout and onResult in the parameter-pass callback, which calls
		/// OnParametersPass on the shop instance it receives. The remaining overloads follow the
		/// same scheme, with and without onFunctionEnds, and some with an extra onClose.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		/// <summary>
		/// The parameter overloads without onFunctionEnds pass null, so the shop is shown through
		/// the branch that registers no function callback.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult);
			});
		}

		/// <summary>
		/// Adds onClose, forwarded as the third OnParametersPass argument after shopLayout and
		/// onResult.
		/// </summary>
		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(Action<MainScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, onFunctionEnds, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: false, hideWait: false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: false, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, Action<bool> onResult, Action onClose)
		{
			return this.INTERNAL_FlowFunctionShopFunction(hide: true, hideWait: true, null, (BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen w) =>
			{
				w.OnParametersPass(shopLayout, onResult, onClose);
			});
		}

		/// <summary>
		/// The value handed to onFunctionEnds. It pairs the shop window, accepted as an
		/// IFunctionIteration, with the index the function ended on, and construction only forwards
		/// both to WindowRoutes.
		/// </summary>
		public class FlowFunctionShopFunctionRoutes : WindowRoutes
		{
			public FlowFunctionShopFunctionRoutes(IFunctionIteration window, int index) : base(window, index)
			{

			}
		}
	}
}
