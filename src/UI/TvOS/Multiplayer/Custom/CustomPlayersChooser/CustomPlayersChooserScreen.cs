/*
 * Lets the player pick a custom-match group from a grid, then opens the room screen with the
 * matching player count and mode. OnInit finds the grid and sends the back button to the
 * multiplayer type chooser. OnShowBegin fills the grid, and OnShowEnd then sets console keys whose
 * selector starts at the grid's first item, so filling must come first. A clicked item becomes its
 * index in gridInfo.items, which maps to a count and Mode for FlowHideCustomRoom. The base class
 * holds flow wrappers that pass fixed hide, hideWait and async flags to one private helper per
 * target screen.
 */
using BRINOLIO.TvOS.Common;
using BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom;
using BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Database.Map;

namespace BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser
{
	public class CustomPlayersChooserScreen : CustomPlayersChooserScreenBase, UnityEngine.UI.Windows.Modules.IConsoleSelector
	{
		/// <summary>
		/// Looked up in OnInit; ShowGrid and GetNavigationDefault both read it, so neither works
		/// before OnInit has run.
		/// </summary>
		GridComponent grid;
		/// <summary>
		/// Holds the grid entries. An item's position in its items array picks the group in
		/// OnSelectGroup, so entries 0 to 3 must follow the order of the cases there.
		/// </summary>
		public GridListInfo gridInfo;

		public override void OnInit()
		{
			base.OnInit();

			// Fetched here, before any show callback, so that ShowGrid finds the grid already set.
			this.GetLayoutComponent(out this.grid);
			// Back leaves for the multiplayer type chooser through the hide variant, so this
			// screen is hidden as the chooser opens.
			this.events.backButtonBehaviour.SetCallback(this.OnBackButton);
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			// Filled at show begin so that the items exist when OnShowEnd asks for item 0.
			this.ShowGrid();
		}

		public override void OnShowEnd()
		{
			base.OnShowEnd();

			var consoleKeys = this.GetModule<ConsoleKeys>();
			if (consoleKeys != null)
			{
				// Cleared first so keys from an earlier show don't pile up with the ones added
				// below.
				consoleKeys.Clear();

				consoleKeys.AddBackButton();
				consoleKeys.AddAction();

				consoleKeys.RegisterInput(() =>
				{
					// The selector is added only on the input path and puts focus on the first
					// grid item.
					consoleKeys.AddSelector(this.GetNavigationDefault());
				});

				consoleKeys.RegisterNoInput(() =>
				{
				});

				consoleKeys.ChangeInput();
			}
		}

		public IWindowNavigation GetNavigationDefault()
		{
			// Item 0 is the first grid entry, which OnSelectGroup maps to the two-player group.
			return this.grid.GetItem<IWindowNavigation>(0);
		}

		private void OnBackButton()
		{
			this.FlowHideMultiplayerTypeChooser();
		}

		private void ShowGrid()
		{
			this.grid.SetInfo(this.gridInfo, (info) =>
			{
				// Array.IndexOf finds the clicked info by equality in gridInfo.items and gives -1
				// if it is absent; OnSelectGroup matches no case for -1.
				var idx = System.Array.IndexOf(this.gridInfo.items, info);
				this.OnSelectGroup(idx);
			});
		}

		private void OnSelectGroup(int index)
		{
			// Both locals keep their defaults (0 players, FFA) unless a case below sets them.
			var playersCount = 0;
			Mode mode = Mode.FFA;
			// Index to group: 0 gives 2 players, 1 gives 3, 2 gives 4, all FFA; 3 gives 4 players
			// in COOP. Any other index, such as -1, keeps 0 and FFA.
			switch (index)
			{
				case 0:
					playersCount = 2;
					break;
				case 1:
					playersCount = 3;
					break;
				case 2:
					playersCount = 4;
					break;
				case 3:
					playersCount = 4;
					mode = Mode.COOP;
					break;
			}

			// Hides this screen and opens the room; the count and mode reach the new screen
			// through its OnParametersPass.
			this.FlowHideCustomRoom(playersCount, mode);
		}
	}

	/// <summary>
	/// Wrapper names encode the flags passed to the helpers: Hide sets hide, Wait adds hideWait,
	/// Async sets async. For example, FlowAsyncWaitHideCustomRoom passes (true, true, true), and
	/// the plain FlowCustomRoom passes (false, false, false).
	/// </summary>
	public class CustomPlayersChooserScreenBase : CustomContainer
	{
		public virtual MultiplayerTypeChooserScreen FlowMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, false);
		}

		public virtual MultiplayerTypeChooserScreen FlowHideMultiplayerTypeChooser()
		{
			// Used by OnBackButton: hide true, hideWait and async false.
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, false);
		}

		public virtual MultiplayerTypeChooserScreen FlowWaitHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, false);
		}

		public virtual MultiplayerTypeChooserScreen FlowAsyncMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, true);
		}

		public virtual MultiplayerTypeChooserScreen FlowAsyncHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, true);
		}

		public virtual MultiplayerTypeChooserScreen FlowAsyncWaitHideMultiplayerTypeChooser()
		{
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, true);
		}



		/// <summary>
		/// Every MultiplayerTypeChooser wrapper ends here with only the three flags, so both
		/// callbacks keep their null defaults.
		/// </summary>
		private MultiplayerTypeChooserScreen INTERNAL_FlowMultiplayerTypeChooser(bool hide, bool hideWait, bool async, System.Action<MultiplayerTypeChooserScreen> onParametersPassCall = null, System.Action<MultiplayerTypeChooserScreen> onInstance = null)
		{
			// This call differs from the one in the CustomRoom helper only in its third argument
			// (153 here, 161 there) and in its result type.
			return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this, 157, 153, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		public virtual CustomRoomScreen FlowCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(false, false, false);
		}

		public virtual CustomRoomScreen FlowHideCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(true, false, false);
		}

		public virtual CustomRoomScreen FlowWaitHideCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(true, true, false);
		}

		public virtual CustomRoomScreen FlowAsyncCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(false, false, true);
		}

		public virtual CustomRoomScreen FlowAsyncHideCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(true, false, true);
		}

		public virtual CustomRoomScreen FlowAsyncWaitHideCustomRoom()
		{
			return this.INTERNAL_FlowCustomRoom(true, true, true);
		}



		/// <summary>
		/// Shared by all CustomRoom wrappers. The parameterless ones leave both callbacks null, and
		/// the overloads with arguments supply onParametersPassCall and sometimes onInstance.
		/// </summary>
		private CustomRoomScreen INTERNAL_FlowCustomRoom(bool hide, bool hideWait, bool async, System.Action<CustomRoomScreen> onParametersPassCall = null, System.Action<CustomRoomScreen> onInstance = null)
		{
			return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this, 157, 161, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		public virtual CustomRoomScreen FlowCustomRoom(ClientType clientType)
		{
			// The lambda captures clientType and calls OnParametersPass with it on the screen it
			// is invoked with.
			return this.INTERNAL_FlowCustomRoom(false, false, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			// onInstance is forwarded unchanged next to the parameter callback; a null value
			// matches the helper's default.
			return this.INTERNAL_FlowCustomRoom(false, false, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowHideCustomRoom(ClientType clientType)
		{
			// Same flags as the parameterless FlowHideCustomRoom, plus the clientType callback.
			return this.INTERNAL_FlowCustomRoom(true, false, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowHideCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowWaitHideCustomRoom(ClientType clientType)
		{
			// Wait variants set hideWait only together with hide.
			return this.INTERNAL_FlowCustomRoom(true, true, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowWaitHideCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, false, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncCustomRoom(ClientType clientType)
		{
			// Async-only variant: hide and hideWait stay false.
			return this.INTERNAL_FlowCustomRoom(false, false, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowAsyncCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(false, false, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncHideCustomRoom(ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowAsyncHideCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncWaitHideCustomRoom(ClientType clientType)
		{
			// All three flags true, with the clientType callback.
			return this.INTERNAL_FlowCustomRoom(true, true, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); });
		}

		public virtual CustomRoomScreen FlowAsyncWaitHideCustomRoom(System.Action<CustomRoomScreen> onInstance, ClientType clientType)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, true, onParametersPassCall: (w) => { w.OnParametersPass(clientType); }, onInstance: onInstance);
		}

		/// <summary>
		/// Same pattern as the ClientType overloads, but passing playersCount and mode to
		/// OnParametersPass.
		/// </summary>
		public virtual CustomRoomScreen FlowCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(false, false, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		public virtual CustomRoomScreen FlowCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(false, false, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}

		/// <summary>
		/// The overload OnSelectGroup calls, with the count and mode derived from the chosen grid
		/// index.
		/// </summary>
		public virtual CustomRoomScreen FlowHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		public virtual CustomRoomScreen FlowHideCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowWaitHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		public virtual CustomRoomScreen FlowWaitHideCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, false, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			// Async without hiding: this screen stays shown while the room screen opens.
			return this.INTERNAL_FlowCustomRoom(false, false, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		public virtual CustomRoomScreen FlowAsyncCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(false, false, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		public virtual CustomRoomScreen FlowAsyncHideCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, false, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}

		public virtual CustomRoomScreen FlowAsyncWaitHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); });
		}

		/// <summary>
		/// Last variant: all three flags true, with both the count-and-mode callback and onInstance
		/// forwarded.
		/// </summary>
		public virtual CustomRoomScreen FlowAsyncWaitHideCustomRoom(System.Action<CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode)
		{
			return this.INTERNAL_FlowCustomRoom(true, true, true, onParametersPassCall: (w) => { w.OnParametersPass(playersCount, mode); }, onInstance: onInstance);
		}
	}

}
