/*
 * Builds and drives a row of controller button hints for a window, visible while a joystick is
 * connected, the window is active and the manual show state allows it. Each hint is a
 * ConsoleItemKeyComponent in the list, found by its input key, and adding a key that already
 * exists reuses and re-shows that item. A hint's callback raises a DefaultEvent, and eventsKeys
 * maps each event to one combined delegate, so changing what a button does means swapping the
 * subscription, not the item. A selector frame copies the rect of the selected navigation
 * component, while move events shift the selection and toggle which axis hints are visible.
 * MobileMenuOffset separately scales a layout root by the ratio of the top menu's width to the
 * layout's width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers.Input;
using BRINOLIO.UI.Menu.Modules;
using BRINOLIO.UI.Menu.PopupMenu;
using BRINOLIO.UI.Menu.ProfilePopup;
using BRINOLIO.UI.Menu.TopMenu;
using Rewired;

namespace UnityEngine.UI.Windows.Modules {
	using Windows;
	using Plugins.Localization;
	using Components;
	using Components.Events;
	using Extensions;

	/// <summary>
	/// Implements ILayoutController so layout passes realign the selector through
	/// SetLayoutHorizontal and SetLayoutVertical.
	/// </summary>
	public class ConsoleKeys : WindowModule, ILayoutController {

		/// <summary>
		/// Chooses which movement hint UpdateAxis shows: the combined Move key for Both, or only
		/// the horizontal or vertical one.
		/// </summary>
		public enum Axis : byte {

			Horizontal = 0,
			Vertical = 1,
			Both = 2

		}

		/// <summary>
		/// Keys of eventsKeys; hint items raise these instead of calling their actions directly, so
		/// a handler can be replaced without touching the item.
		/// </summary>
		public enum DefaultEvent : byte {
			
			None = 0,

			Options = 1,
			Start = 2,
			Move = 3,
			Action = 4,
			Back = 5,
			MoveHorizontal = 6,
			MoveVertical = 7,
			Profile = 8

		}

		/// <summary>
		/// One hint as set up in the inspector: the player and key it listens to, its caption, and
		/// the event a press raises.
		/// </summary>
		[Serializable]
		public struct Item {

			public InputPlayerIndex playerIndex;
			public Manager.InputKey key;
			public LocalizationKey caption;
			public DefaultEvent @event;

		}

		/// <summary>
		/// Only when true does Reset rebuild the list with back, action and both-axis selector
		/// hints.
		/// </summary>
		public bool resetToDefaults = false;

		public CanvasLinker canvasLinker;
		public ListComponent list;

		public Item selectorItem;
		public Item selectorHorizontalItem;
		public Item selectorVerticalItem;
		public WindowComponent selector;
		public CanvasLinker selectorCanvasLinker;

		public Item actionItem;
		public Item buyItem;
		public Item backButtonItem;

		public Item[] defaultButtons;

		public WindowComponentNavigation navigationSelected = null;

		/// <summary>
		/// One combined delegate per event; Subscribe appends to it, Unsubscribe(event) drops the
		/// whole entry.
		/// </summary>
		private Dictionary<DefaultEvent, Action<NavigationSide>> eventsKeys = new Dictionary<DefaultEvent, Action<NavigationSide>>();

		private bool customAction = false;
		/// <summary>
		/// Last axis given to AddSelector; UpdateAxis reapplies it, including from ShowSelector
		/// when the selection controls no side itself.
		/// </summary>
		private Axis axis = Axis.Horizontal;
		/// <summary>
		/// Keeps AddSelector from adding the move hints and their handlers twice; Clear sets it
		/// back to false.
		/// </summary>
		private bool selectorAdded = false;
		public RuntimePlatform[] supportedPlatforms;

		/// <summary>
		/// True only when the current runtime platform appears in supportedPlatforms.
		/// </summary>
		public override bool IsSupported() {
			
			return System.Linq.Enumerable.Contains(supportedPlatforms, WindowSystem.GetCurrentRuntimePlatform());
			
		}

		/// <summary>
		/// Lets callers suppress the hints with SetManualState even while a joystick is connected;
		/// every show path checks it, but OnWindowInactive hides regardless.
		/// </summary>
		private bool manualShowState = true;
		/// <summary>
		/// Invoked on show (inputCallback) and on hide (noInputCallback); OnDeinit removes all
		/// their listeners.
		/// </summary>
		private ComponentEvent noInputCallback = new ComponentEvent();
		private ComponentEvent inputCallback = new ComponentEvent();

		public void RegisterNoInput(Action callback) {
			
			this.noInputCallback.AddListener(callback);
			
		}
		public void RegisterInput(Action callback) {
			
			this.inputCallback.AddListener(callback);
			
		}

		public void UnregisterNoInput(Action callback) {
			
			this.noInputCallback.RemoveListener(callback);
			
		}
		public void UnregisterInput(Action callback) {
			
			this.inputCallback.RemoveListener(callback);
			
		}

		public void RaiseInput() {
			
			this.inputCallback.Invoke();
			
		}

		public void RaiseNoInput() {
			
			this.noInputCallback.Invoke();
			
		}

		/// <summary>
		/// Passes null event args because neither joystick handler reads them; both handlers still
		/// act only while the window is active.
		/// </summary>
		public void ChangeInput() {

			if (JoystickInputModule.isJoystickConnected == true) {

				this.OnJoystickConnected(null);

			} else {

				this.OnJoystickDisconnected(null);

			}

		}

		public bool NeedToShow() {

			return JoystickInputModule.isJoystickConnected;

		}

		public override void OnInit() {

			base.OnInit();

			// These are static events, so OnDeinit must remove the same two handlers or they would
			// keep firing on this module after teardown.
			JoystickInputModule.onJoystickConnected.AddListener(this.OnJoystickConnected);
			JoystickInputModule.onJoystickDisconnected.AddListener(this.OnJoystickDisconnected);

			this.manualShowState = true;

			// Applies the joystick state as it is now instead of waiting for the next connect or
			// disconnect event.
			this.ChangeInput();

			// Setup list to current window
			this.list.Setup(this.GetWindow());

		}

		public override void OnDeinit(Action callback) {

			base.OnDeinit(callback);

			JoystickInputModule.onJoystickConnected.RemoveListener(this.OnJoystickConnected);
			JoystickInputModule.onJoystickDisconnected.RemoveListener(this.OnJoystickDisconnected);

			// Drops every event handler while the list items stay, so a later press raises an
			// event with nothing subscribed and does nothing.
			this.eventsKeys.Clear();
			
			this.inputCallback.RemoveAllListeners();
			this.noInputCallback.RemoveAllListeners();

		}

		/// <summary>
		/// Listeners hear of the change before the module's own visibility switches; Hide_INTERNAL
		/// keeps the same order.
		/// </summary>
		private void Show_INTERNAL() {
			
			this.RaiseInput();
			
			this.ShowExcludeChilds();
			
		}

		private void Hide_INTERNAL() {

			this.RaiseNoInput();
			
			this.HideExcludeChilds();
			
		}

		public override void OnWindowActive() {

			base.OnWindowActive();

			// Both the manual state and a connected joystick must allow showing.
			if (this.manualShowState == true && this.NeedToShow() == true) {

				this.Show_INTERNAL();

			}

		}

		public override void OnWindowInactive() {

			base.OnWindowInactive();

			this.Hide_INTERNAL();

		}

		public override void OnShowBegin() {

			base.OnShowBegin();
			
			// Realigned here and again in OnShowEnd, so the selector matches the target's rect at
			// both ends of the show.
			this.UpdateSelector_INTERNAL();

			this.list.Show();

		}

		public override void OnShowEnd() {
			
			base.OnShowEnd();
			
			this.UpdateSelector_INTERNAL();
			
		}

		/// <summary>
		/// Clear(false) keeps navigationSelected and resets selectorAdded, so AddSelector below
		/// adds the move hints and handlers again while the old selection survives.
		/// </summary>
		public void Reset() {
			if (this.resetToDefaults == true) {
				
				this.Clear(false);
				this.AddBackButton();
				this.AddAction();
				this.AddSelector(Axis.Both);
			
			}

		}

		public void SetManualState(bool manualShowState) {
			
			this.manualShowState = manualShowState;
			
		}

		private void OnJoystickConnected(ControllerStatusChangedEventArgs obj) {
			
			// When the window is inactive nothing happens here; OnWindowActive does the showing
			// later.
			if (this.GetWindow().GetActiveState() == ActiveState.Active && this.manualShowState == true) {

				this.Show_INTERNAL();

			}

		}

		private void OnJoystickDisconnected(ControllerStatusChangedEventArgs obj) {

			Debug.LogWarning("OnJoystickDisconnected: " + this.GetWindow().GetActiveState() + " :: " + this.manualShowState + " :: " + JoystickInputModule.isJoystickConnected);

			// The connection flag is re-read, so a disconnect event that arrives while
			// isJoystickConnected is still true shows the hints instead of hiding them.
			if (this.GetWindow().GetActiveState() == ActiveState.Active && this.manualShowState == true) {

				if (JoystickInputModule.isJoystickConnected == false) {

					this.Hide_INTERNAL();

				} else {

					this.Show_INTERNAL();

				}

			}

		}

		/// <summary>
		/// The selector canvas sits one order below the hints: depth 10 gives the hints orderDelta
		/// 10 and the selector 9.
		/// </summary>
		public void SetDepth(int depth) {
			
			this.canvasLinker.orderDelta = depth;
			this.canvasLinker.Init();

			this.selectorCanvasLinker.orderDelta = depth - 1;
			this.selectorCanvasLinker.Init();

		}

		public void SetLayoutHorizontal() {

			this.UpdateSelector_INTERNAL();

		}

		public void SetLayoutVertical() {

			this.UpdateSelector_INTERNAL();

		}

		public void AddSelector(UI.Windows.Components.LinkerComponent navigationSelected, Axis axis = Axis.Both) {
			
			this.AddSelector(navigationSelected.Get<IWindowNavigation>(), axis);
			
		}
		
		public void AddSelector(WindowComponent navigationSelected, Axis axis = Axis.Both) {
			
			// The as cast yields null for a component that is not IWindowNavigation, and a null
			// selection is skipped below, leaving the current one.
			this.AddSelector(navigationSelected as IWindowNavigation, axis);
			
		}

		public void AddSelector(IWindowNavigation navigationSelected, Axis axis = Axis.Both) {

			this.axis = axis;

			// First call only: adds the combined Move hint with its handler, then the horizontal
			// and vertical hints; later calls just change the axis and selection.
			if (this.selectorAdded == false) {

				this.selectorAdded = true;

				this.Add(this.selectorItem);

				this.Unsubscribe(DefaultEvent.Move);
				// The selected component is asked to navigate; only when it responds and the Move
				// hint is visible does the selector jump to its neighbour in that direction.
				this.Subscribe(DefaultEvent.Move, (direction) => {
					
					var responded = false;
					if (this.navigationSelected != null) {
						
						responded = this.navigationSelected.NavigateSendEvents(this.navigationSelected, direction);
						
					}
					
					if (responded == true) {
						
						// navigationSelected is read at press time, not captured from this call,
						// so the handler follows later selections.
						var item = this.FindByKey(Manager.InputKey.Move);
						if (item != null && item.IsVisible() == true) {
							
							var navigation = this.navigationSelected.GetNavigation(direction);
							if (navigation != null) {
								
								this.ShowSelector(navigation);
								
							}
							
						}

					}
				});
				
				this.AddHorizontal();

				this.AddVertical();

			}
			
			// Runs on every call so a new axis takes effect even when the hints already exist.
			this.UpdateAxis();
			
			if (navigationSelected != null) {
				
				this.ShowSelector(navigationSelected);
				
			}
			
		}

		public void AddSelector(Axis axis) {

			this.AddSelector((IWindowNavigation)null, axis);

		}

		/// <summary>
		/// Hides all three movement hints, then shows only the one for axis, so at most one is
		/// visible afterwards.
		/// </summary>
		public void UpdateAxis() {

			this.SetBothAxisState(false);
			this.SetHorizontalAxisState(false);
			this.SetVerticalAxisState(false);
			
			if (this.axis == Axis.Both) {

				this.SetBothAxisState(true);

			} else if (this.axis == Axis.Horizontal) {

				this.SetHorizontalAxisState(true);

			} else if (this.axis == Axis.Vertical) {

				this.SetVerticalAxisState(true);

			}

		}

		public void AddHorizontal() {

			this.Add(this.selectorHorizontalItem);
			
			this.Unsubscribe(DefaultEvent.MoveHorizontal);
			// Up and Down are ignored here, so only a left or right press moves the selection.
			this.Subscribe(DefaultEvent.MoveHorizontal, (direction) => {

				if (direction == NavigationSide.Left || direction == NavigationSide.Right) {
					
					var responded = false;
					if (this.navigationSelected != null) {
					
						responded = this.navigationSelected.NavigateSendEvents(this.navigationSelected, direction);

					}

					if (responded == true) {

						var item = this.FindByKey(Manager.InputKey.MoveHorizontal);
						if (item != null && item.IsVisible() == true) {

							var navigation = this.navigationSelected.GetNavigation(direction);
							if (navigation != null) {

								this.ShowSelector(navigation);

							}

						}

					}

				}

			});

		}

		public void AddVertical() {

			this.Add(this.selectorVerticalItem);
			
			this.Unsubscribe(DefaultEvent.MoveVertical);
			// Mirror of the horizontal handler: only Up and Down are acted on.
			this.Subscribe(DefaultEvent.MoveVertical, (direction) => {

				if (direction == NavigationSide.Up || direction == NavigationSide.Down) {
				
					var responded = false;
					if (this.navigationSelected != null) {

						responded = this.navigationSelected.NavigateSendEvents(this.navigationSelected, direction);
					
					}

					if (responded == true) {
					
						var item = this.FindByKey(Manager.InputKey.MoveVertical);
						if (item != null && item.IsVisible() == true) {
						
							var navigation = this.navigationSelected.GetNavigation(direction);
							if (navigation != null) {
							
								this.ShowSelector(navigation);
							
							}
						
						}

					}

				}

			});

		}

		public void SetHorizontalAxisState(bool state) {
			
			var item = this.FindByKey(Manager.InputKey.MoveHorizontal);
			if (item != null) {
				
				item.ShowHide(state);
				
			}
			
		}		
		public void SetVerticalAxisState(bool state) {
			
			var item = this.FindByKey(Manager.InputKey.MoveVertical);
			if (item != null) {
				
				item.ShowHide(state);
				
			}
			
		}
		public void SetBothAxisState(bool state) {
			
			var item = this.FindByKey(Manager.InputKey.Move);
			if (item != null) {
				
				item.ShowHide(state);
				
			}
			
		}

		/// <summary>
		/// Moves the selection from the old component to a new one, updating hover, input
		/// selection, custom selectors, the action hint and the axis hints on the way.
		/// </summary>
		public void ShowSelector(IWindowNavigation navigationSelected, bool forced = false) {

			// Selecting the current component again does nothing unless forced, so hover exit and
			// enter are not repeated.
			if (this.navigationSelected == navigationSelected && forced == false) return;

			var addActionItem = false;
			var deselect = false;
			var showCustomSelector = false;
			
			var interactable = this.navigationSelected as IInteractableComponent;
			if (interactable != null) {
				
				interactable.SetHoverExit();
				WindowSystemInput.Deselect(interactable);
				
				// Remembered so the action hint is added only when the previous selection was not
				// interactable.
				deselect = true;
				
			}

			if (this.navigationSelected != null) {
				
				if (this.navigationSelected.HasNavigationCustomSelector() == true) {
					
					var customSelector = this.navigationSelected.GetNavigationCustomSelectorObject();
					if (customSelector != null) {
						
						customSelector.Hide();
						
					}
					
				}

				this.navigationSelected.OnNavigationLeave();
				
			}
			
			// An IWindowNavigation that is not a WindowComponentNavigation becomes null here,
			// clearing the selection.
			this.navigationSelected = navigationSelected as WindowComponentNavigation;

			if (this.navigationSelected != null && this.navigationSelected.HasNavigationCustomSelector() == true) {

				var customSelector = this.navigationSelected.GetNavigationCustomSelectorObject();
				if (customSelector != null) {
					
					customSelector.Show();
					
				}
				
				showCustomSelector = true;

			}
			
			interactable = this.navigationSelected as IInteractableComponent;
			if (interactable != null) {
				
				interactable.SetHoverEnter();
				WindowSystemInput.Select(interactable);
				
				if (deselect == false) {
					
					addActionItem = true;
					
				}
				
				// The action hint is visible only while the new selection is interactable and has
				// events.
				if (interactable.IsInteractableAndHasEvents() == false) {
					
					this.Hide(this.actionItem.key);
					
				} else {
					
					this.Show(this.actionItem.key);
					
				}

				// Either branch hides the combined Move hint and shows both single-axis hints;
				// only a component that controls no side falls back to UpdateAxis.
				if (interactable.IsNavigationControlledSide(NavigationSide.Left) == true ||
				    interactable.IsNavigationControlledSide(NavigationSide.Right) == true) {
					
					this.SetBothAxisState(false);
					
					this.SetHorizontalAxisState(true);
					this.SetVerticalAxisState(true);
					
				} else if (interactable.IsNavigationControlledSide(NavigationSide.Up) == true ||
				           interactable.IsNavigationControlledSide(NavigationSide.Down) == true) {
					
					this.SetBothAxisState(false);
					
					this.SetVerticalAxisState(true);
					this.SetHorizontalAxisState(true);
					
				} else {

					this.UpdateAxis();

				}

			}

			// Adding the action item also rebinds it to the default click handler.
			if (addActionItem == true) {

				this.Add(this.actionItem);
				this.SetActionDefault();
				
			}

			// A component with its own selector gets that one and the shared selector is hidden;
			// otherwise the shared selector is shown first, since SetSelectorTo_INTERNAL skips a
			// hidden selector.
			if (showCustomSelector == true) {
			
				this.selector.Hide();
				
			} else {
				
				this.selector.Show();
				
				this.UpdateSelector_INTERNAL();
				
			}

			if (this.navigationSelected != null) {
				
				this.navigationSelected.OnNavigationEnter();
				
			}

		}

		/// <summary>
		/// Realigns the selector each time it runs so it keeps following a target that moves.
		/// </summary>
		public void LateUpdate() {

			this.UpdateSelector_INTERNAL();

		}

		private void UpdateSelector_INTERNAL() {

			if (this.navigationSelected != null) {

				this.SetSelectorTo_INTERNAL(this.navigationSelected.GetRectTransform());

			}

		}

		/// <summary>
		/// Copies size, world position, local rotation, scale and pivot from the target rect; does
		/// nothing while the selector is missing or hidden.
		/// </summary>
		private void SetSelectorTo_INTERNAL(RectTransform rect) {

			if (this.selector == null || this.selector.IsVisible() == false) return;

			var selectorRect = this.selector.GetRectTransform();

			selectorRect.sizeDelta = rect.rect.size;
			
			selectorRect.position = rect.position;
			selectorRect.localRotation = rect.localRotation;
			selectorRect.localScale = rect.localScale;
			
			selectorRect.pivot = rect.pivot;

		}

		public void AddDefaults() {

			// item is declared inside the loop, so each lambda captures its own copy and raises
			// that button's event.
			for (int i = 0; i < this.defaultButtons.Length; ++i) {

				var item = this.defaultButtons[i];

				this.Add(item.playerIndex, item.key, item.caption, (direction) => {

					this.RaiseEvent(item.@event, direction);

				});

			}

			// Options and Profile get fixed handlers that open their popup screens, replacing any
			// earlier handlers.
			this.Unsubscribe(DefaultEvent.Options);
			this.Subscribe(DefaultEvent.Options, (direction) => {
				
				WindowSystem.Show<PopupMenuScreen>();
				
			});
			
			this.Unsubscribe(DefaultEvent.Profile);
			this.Subscribe(DefaultEvent.Profile, (direction) => {
				
				WindowSystem.Show<ProfilePopupScreen>();
				
			});

		}

		/// <summary>
		/// Linear scan for the first item with the key, or null; Add relies on this to keep one
		/// item per key.
		/// </summary>
		private ConsoleItemKeyComponent FindByKey(Manager.InputKey inputKey) {

			var items = this.list.GetItems<ConsoleItemKeyComponent>();
			
			for (int i = 0; i < items.Count; ++i) {

				var item = items[i];

				if (item.GetInputKey() == inputKey) {

					return item;

				}

			}
			
			return null;
			
		}

		public void SetCaption(Manager.InputKey inputKey, LocalizationKey caption) {

			var item = this.FindByKey(inputKey);
			if (item != null) {

				item.SetCaption(caption);

			}

		}
		
		public void SetCallback(DefaultEvent @event, Action<NavigationSide> callback) {
			
			this.Unsubscribe(@event);
			this.Subscribe(@event, callback);
			
		}

		public void SetStartDefault(Action<NavigationSide> callback) {
			
			this.Unsubscribe(DefaultEvent.Start);
			this.Subscribe(DefaultEvent.Start, callback);
			
			// defaultButtons must hold an entry whose event is Start, since First throws when none
			// matches.
			this.SetCaption(Manager.InputKey.Y, this.defaultButtons.First(x => x.@event == DefaultEvent.Start).caption);

		}

		public void SetStartBuy(Action<NavigationSide> callback) {

			this.Unsubscribe(DefaultEvent.Start);
			this.Subscribe(DefaultEvent.Start, callback);
			
			this.SetCaption(Manager.InputKey.Y, this.buyItem.caption);

		}

		/// <summary>
		/// SetActionDefault rebinds the action item; the default click handler it subscribes is
		/// then dropped, leaving only callback.
		/// </summary>
		public void SetAction(Action<NavigationSide> callback) {

			this.SetActionDefault();
			
			this.Unsubscribe(DefaultEvent.Action);
			this.Subscribe(DefaultEvent.Action, callback);

		}

		public void AddStart() {
			
			// Item is a struct, so with no Y entry FirstOrDefault returns an Item with every field
			// at its default, and that is what gets added.
			var item = this.defaultButtons.FirstOrDefault(x => x.key == Manager.InputKey.Y);
			this.Add(item);
			
		}
		
		public void SetStart(Action<NavigationSide> callback) {
			
			this.Unsubscribe(DefaultEvent.Start);
			this.Subscribe(DefaultEvent.Start, callback);
			
		}

		/// <summary>
		/// With a callback the action handlers are replaced by it; without one, the
		/// click-forwarding default is bound.
		/// </summary>
		public void AddAction(Action<NavigationSide> callback = null) {

			this.Add(this.actionItem);

			if (callback != null) {
				
				this.SetCallback(DefaultEvent.Action, callback);
				
			} else {
				
				this.SetActionDefault();
				
			}

		}
		
		public void SetActionDefault() {
			
			// The selection is read at press time, and it is clicked only if it is an
			// IInteractableControllerComponent that is active and enabled.
			this.Rewrite(DefaultEvent.Action, this.actionItem.key, this.actionItem.playerIndex, this.actionItem.key, this.actionItem.caption, callback: (direction) => {
				
				if (this.navigationSelected is IInteractableControllerComponent && this.navigationSelected.isActiveAndEnabled == true) {
					
					((IInteractableControllerComponent)this.navigationSelected).Click();
				
				}
				
			});
			
		}
		
		/// <summary>
		/// Hides every item, movement hints included, without touching the event subscriptions.
		/// </summary>
		public void HideAll() {

			var items = this.list.GetItems<ConsoleItemKeyComponent>();
			
			for (int i = 0; i < items.Count; ++i) {

				var item = items[i];
				
				item.Hide();

			}

		}

		/// <summary>
		/// Shows every item, including movement hints that UpdateAxis would otherwise keep hidden.
		/// </summary>
		public void ShowAll() {

			var items = this.list.GetItems<ConsoleItemKeyComponent>();

			for (int i = 0; i < items.Count; ++i) {

				var item = items[i];

				item.Show();

			}

		}

		public void Hide(Manager.InputKey inputKey) {

			var item = this.FindByKey(inputKey);
			if (item != null) {
			
				item.Hide();
			
			}
			
		}

		public void Show(Manager.InputKey inputKey) {

			var item = this.FindByKey(inputKey);
			if (item != null) {
			
				item.Show();
			
			}
			
		}

		/// <summary>
		/// Rewrite drops every handler for the event, reassigns the first list item whose key is
		/// oldInputKey, and then re-subscribes. A null callback leaves the item's own callback, which
		/// raises the event, in place. If no item has oldInputKey, only the subscription changes.
		/// </summary>
		public void Rewrite(DefaultEvent @event, Manager.InputKey oldInputKey, InputPlayerIndex playerIndex, Manager.InputKey inputKey, LocalizationKey caption, Action<NavigationSide> callback) {

			this.eventsKeys.Remove(@event);
			
			var items = this.list.GetItems<ConsoleItemKeyComponent>();
			
			for (int i = 0; i < items.Count; ++i) {

				var item = items[i];

				if (item.GetInputKey() == oldInputKey) {

					item.SetInfo(playerIndex, inputKey, caption, null);

					break;
					
				}

			}
			
			this.Subscribe(@event, callback);

		}
		
		/// <summary>
		/// The back item is added or reused like any other; only the handler subscribed below
		/// differs.
		/// </summary>
		public void AddBackButton(Action callback = null) {
			
			this.Add(this.backButtonItem);

			if (callback != null) {
				
				// Subscribe without Unsubscribe: if Back already has a handler, this new one runs
				// after it.
				this.Subscribe(DefaultEvent.Back, (direction) => {
					
					callback();
					
				});
				
			} else {

				// Without a callback, Back runs the window's own back-button behaviour.
				this.Subscribe(DefaultEvent.Back, (direction) => {
				
					this.GetWindow().events.backButtonBehaviour.Call();
				
				});

			}
			
		}

		/// <summary>
		/// The lambda captures the item parameter, a struct copy, so later edits to the field it
		/// came from do not change which event is raised.
		/// </summary>
		public void Add(Item item) {

			this.Add(item.playerIndex, item.key, item.caption, (direction) => {

				this.RaiseEvent(item.@event, direction);

			});

		}

		public void Add(InputPlayerIndex playerIndex, Manager.InputKey inputKey, LocalizationKey caption, Action callback) {

			this.Add(playerIndex, inputKey, caption, (direction) => { callback(); });

		}
		
		/// <summary>
		/// An existing item with this key is reconfigured and shown again rather than duplicated;
		/// otherwise a new item is appended to the list.
		/// </summary>
		public void Add(InputPlayerIndex playerIndex, Manager.InputKey inputKey, LocalizationKey caption, Action<NavigationSide> callback) {

			var item = this.FindByKey(inputKey);
			if (item != null) {

				item.SetInfo(playerIndex, inputKey, caption, callback);
				item.Show();
				
			} else {

				var newItem = this.list.AddItem<ConsoleItemKeyComponent>();
				newItem.SetInfo(playerIndex, inputKey, caption, callback);

			}

		}

		/// <summary>
		/// Only hides the item; it stays in the list, and a later Add with the same key reuses it
		/// and shows it.
		/// </summary>
		public void Remove(Item item) {

			var found = this.FindByKey(item.key);
			if (found != null) {

				found.Hide();

			}

		}

		/// <summary>
		/// Each item's own Clear runs before the list is emptied; withSelector false keeps
		/// navigationSelected so a rebuilt selector can follow it.
		/// </summary>
		public void Clear(bool withSelector = true) {
		
			for (int i = 0; i < this.list.Count(); ++i) {

				var item = this.list.GetItem<ConsoleItemKeyComponent>(i);
				item.Clear();

			}
			this.list.Clear();

			this.eventsKeys.Clear();
			
			if (withSelector == true) {
				
				this.navigationSelected = null;
				
			}
			
			this.selectorAdded = false;
		}

		/// <summary>
		/// Each event keeps one combined delegate in eventsKeys. Because delegates are immutable,
		/// "outValue += callback" makes a new delegate, which is then written back to eventsKeys.
		/// Callers call Unsubscribe(event) first when the new callback should replace the old
		/// ones.
		/// </summary>
		public void Subscribe(DefaultEvent @event, Action<NavigationSide> callback) {

			Action<NavigationSide> outValue;
			if (this.eventsKeys.TryGetValue(@event, out outValue) == true) {

				outValue += callback;
				this.eventsKeys[@event] = outValue;

			} else {

				// Starting from an empty lambda keeps the stored delegate non-null even after
				// Unsubscribe(event, callback) removes the last real callback, so RaiseEvent can
				// invoke it.
				outValue = (direction) => { };
				outValue += callback;

				this.eventsKeys.Add(@event, outValue);

			}

		}

		public void Unsubscribe(DefaultEvent @event) {
			
			this.eventsKeys.Remove(@event);

		}
		
		/// <summary>
		/// Removal uses delegate equality, so only the same delegate that was subscribed is taken
		/// out.
		/// </summary>
		public void Unsubscribe(DefaultEvent @event, Action<NavigationSide> callback) {

			if (this.eventsKeys.ContainsKey(@event) == true) {

				this.eventsKeys[@event] -= callback;

			}

		}

		/// <summary>
		/// Events with no entry are ignored, so pressing a hint whose event was never subscribed
		/// does nothing.
		/// </summary>
		public void RaiseEvent(DefaultEvent @event, NavigationSide direction) {
			
			if (this.eventsKeys.ContainsKey(@event) == true) {
				
				this.eventsKeys[@event].Invoke(direction);
				
			}

		}

	}

	/// <summary>
	/// Fits a layout root to the top menu by scaling configured values by one width ratio; a 1920
	/// wide top menu over a 960 wide layout doubles both size and offset.
	/// </summary>
	public class MobileMenuOffset : WindowModule {

		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		
		public TargetPreferences targetPreferences = new TargetPreferences();

		public override bool IsDestroyable() {

			return false;

		}

		public override bool IsInstantiate() {
			
			return false;
			
		}

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			this.OnTransformChanged();
			
		}

		public void OnTransformChanged() {

			if (this.targetPreferences.IsValid() == true) {

				var window = this.GetWindow<UI.Windows.Types.LayoutWindowType>();
				if (window != null) {
					
					// The same width factor scales height too, so the configured aspect of
					// sizeDelta is kept.
					var shouldWidth = 1f;
					var currentLayout = window.GetCurrentLayout().GetLayoutInstance();
					var parentSize = WindowSystem.FindOpened<TopMenuScreen>().GetSize();
					shouldWidth = parentSize.x / currentLayout.GetSize().x;
					
					var rootElement = currentLayout.root;

					// Resets the root while keeping its position, then overwrites its size and
					// anchored position with the scaled values.
					rootElement.Reset(resetPosition: false);
					
					var rect = rootElement.rectTransform;
					rect.sizeDelta = this.sizeDelta * shouldWidth;
					rect.anchoredPosition = this.anchoredPosition * shouldWidth;

				}
				
			}

		}
		
	}

}
