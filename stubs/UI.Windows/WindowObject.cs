// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// The elements a window is built of: WindowObject, WindowObjectElement (life cycle, visibility,
// sub-components), WindowLayoutElement, WindowComponent, WindowModule, WindowComponentNavigation.
using System;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Components;

namespace UnityEngine.UI.Windows {

	public class WindowObject : MonoBehaviour, IWindowObject {

		public virtual RectTransform GetRectTransform() {
			return this.transform as RectTransform;
		}

	}

	/// <summary>
	/// An element of a window. It takes the window's life-cycle events (OnInit, OnShowBegin ... OnDeinit)
	/// and passes them on to its sub-components in order; Show()/Hide() change its own visibility.
	/// </summary>
	public class WindowObjectElement : WindowObject {

		[Header("Window Object Element")]
		public bool showOnStart = true;
		public List<WindowObjectElement> subComponents = new List<WindowObjectElement>();

		[NonSerialized] internal WindowBase window;
		[NonSerialized] internal WindowObjectElement parentElement;
		[NonSerialized] internal bool initialized;
		[NonSerialized] internal bool deinitialized;
		[NonSerialized] internal bool? visibleSelf;
		/// <summary>Visible by showOnStart alone (no Show or Hide of the code yet).</summary>
		[NonSerialized] internal bool visibleByDefault;
		[NonSerialized] internal WindowObjectState currentState = WindowObjectState.NotInitialized;

		#region Setup and life cycle plumbing
		internal void SetupInternal(WindowBase window, WindowObjectElement parent) {
			if (window != null) this.window = window;
			if (parent != null) this.parentElement = parent;
			if (this.subComponents == null) this.subComponents = new List<WindowObjectElement>();
			for (int i = 0; i < this.subComponents.Count; ++i) {
				var sub = this.subComponents[i];
				if (sub != null && sub != this) sub.SetupInternal(this.window, this);
			}
		}

		/// <summary>Finds the elements among the children (the nearest ones on each branch) and registers them.</summary>
		internal void CollectChildElements() {
			if (this.subComponents == null) this.subComponents = new List<WindowObjectElement>();
			CollectElementsUnder(this.transform, this.subComponents, this);
		}

		internal static void CollectElementsUnder(Transform root, List<WindowObjectElement> into, WindowObjectElement except) {
			for (int i = 0; i < root.childCount; ++i) {
				var child = root.GetChild(i);
				var elements = child.GetComponents<WindowObjectElement>();
				var found = false;
				for (int k = 0; k < elements.Length; ++k) {
					var e = elements[k];
					if (e == null || e == except) continue;
					found = true;
					if (into.Contains(e) == false) into.Add(e);
				}
				if (found == false) CollectElementsUnder(child, into, except);
			}
		}

		internal void DoInit() {
			if (this.initialized == true) return;
			this.initialized = true;
			this.deinitialized = false;
			this.CollectChildElements();
			this.SetupInternal(this.window, this.parentElement);
			if (this.visibleSelf.HasValue == false) {
				this.visibleSelf = this.showOnStart;
				this.visibleByDefault = true;
			}
			this.currentState = WindowObjectState.Initializing;
			var subs = this.subComponents.ToArray();
			for (int i = 0; i < subs.Length; ++i) if (subs[i] != null && subs[i] != this) subs[i].DoInit();
			this.OnInit();
			if (this.currentState == WindowObjectState.Initializing) this.currentState = WindowObjectState.Initialized;
		}

		internal void DoDeinit() {
			if (this.initialized == false || this.deinitialized == true) return;
			this.deinitialized = true;
			var subs = this.subComponents.ToArray();
			for (int i = 0; i < subs.Length; ++i) if (subs[i] != null && subs[i] != this) subs[i].DoDeinit();
			this.OnDeinit(null);
			this.initialized = false;
			this.currentState = WindowObjectState.NotInitialized;
		}

		internal void ForEachSub(Action<WindowObjectElement> action) {
			if (this.subComponents == null) return;
			var subs = this.subComponents.ToArray();
			for (int i = 0; i < subs.Length; ++i) {
				var sub = subs[i];
				if (sub == null || sub == this) continue;
				action(sub);
			}
		}

		internal void DoWindowShowBegin(AppearanceParameters parameters) {
			if (this.initialized == false) this.DoInit();
			// A part that its window's OnInit set not to show on start (after the defaults were taken) starts hidden, unless the code showed it.
			if (this.visibleByDefault == true && this.showOnStart == false) this.visibleSelf = false;
			this.visibleByDefault = false;
			// A part hidden when its window shows (by its code, or not shown on start) takes its show
			// when it is shown (ShowInternal), as its sub-parts do there.
			if (this.visibleSelf == false) return;
			if (this.visibleSelf == true) this.currentState = WindowObjectState.Showing;
			this.OnWindowOpen();
			this.OnShowBegin();
			WindowSystem.RaiseEvent(this, WindowEventType.OnShowBegin);
			this.ForEachSub(x => x.DoWindowShowBegin(parameters));
		}

		internal void DoWindowShowEnd() {
			if (this.visibleSelf == false) return;
			if (this.visibleSelf == true) this.currentState = WindowObjectState.Shown;
			this.OnShowEnd();
			WindowSystem.RaiseEvent(this, WindowEventType.OnShowEnd);
			this.ForEachSub(x => x.DoWindowShowEnd());
		}

		internal void DoWindowHideBegin() {
			if (this.visibleSelf == true) this.currentState = WindowObjectState.Hiding;
			this.OnHideBegin();
			WindowSystem.RaiseEvent(this, WindowEventType.OnHideBegin);
			this.ForEachSub(x => x.DoWindowHideBegin());
		}

		internal void DoWindowHideEnd() {
			this.currentState = WindowObjectState.Hidden;
			// A part that does not show on start is hidden again with its window: the next show starts without it.
			if (this.showOnStart == false) this.visibleSelf = false;
			this.OnHideEnd();
			this.OnWindowClose();
			WindowSystem.RaiseEvent(this, WindowEventType.OnHideEnd);
			this.ForEachSub(x => x.DoWindowHideEnd());
		}

		internal void DoWindowActive() { this.OnWindowActive(); this.ForEachSub(x => x.DoWindowActive()); }
		internal void DoWindowInactive() { this.OnWindowInactive(); this.ForEachSub(x => x.DoWindowInactive()); }
		internal void DoLocalizationChanged() { this.OnLocalizationChanged(); this.ForEachSub(x => x.DoLocalizationChanged()); }
		internal void DoManualEvent<T>(T data) { this.OnManualEvent<T>(data); this.ForEachSub(x => x.DoManualEvent<T>(data)); }
		#endregion

		#region Life-cycle virtuals
		public virtual void OnInit() { }
		public virtual void OnDeinit(Action callback) { if (callback != null) callback.Invoke(); }
		public virtual void OnShowBegin() { }
		public virtual void OnShowEnd() { }
		public virtual void OnHideBegin() { }
		public virtual void OnHideEnd() { }
		public virtual void OnWindowOpen() { }
		public virtual void OnWindowClose() { }
		public virtual void OnWindowActive() { }
		public virtual void OnWindowInactive() { }
		public virtual void OnLocalizationChanged() { }
		public virtual void OnManualEvent<T>(T data) { }
		#endregion

		#region Window and hierarchy
		public virtual WindowBase GetWindow() {
			if (this.window == null) {
				if (this.parentElement != null) this.window = this.parentElement.GetWindow();
				if (this.window == null) this.window = this.GetComponentInParent<WindowBase>();
			}
			return this.window;
		}

		public virtual T GetWindow<T>() where T : WindowBase {
			return this.GetWindow() as T;
		}

		public virtual WindowLayoutElement GetLayoutRoot() {
			WindowObjectElement e = this;
			WindowLayoutElement last = this as WindowLayoutElement;
			while (e != null) {
				if (e is WindowLayoutElement le) last = le;
				e = e.parentElement;
			}
			if (last == null) {
				last = this.GetComponent<WindowLayoutElement>();
				if (last == null) last = this.gameObject.AddComponent<WindowLayoutElement>();
				last.SetupInternal(this.GetWindow(), null);
				if (last.visibleSelf.HasValue == false) last.visibleSelf = true;
			}
			return last;
		}

		public virtual List<WindowObjectElement> GetSubComponents() {
			return this.subComponents;
		}

		public virtual void RegisterSubComponent(WindowObjectElement subComponent) {
			if (subComponent == null || subComponent == this) return;
			if (this.subComponents.Contains(subComponent) == false) this.subComponents.Add(subComponent);
			subComponent.SetupInternal(this.GetWindow(), this);
			if (this.initialized == true && subComponent.initialized == false) subComponent.DoInit();
			if (this.IsWindowShowing() == true && subComponent.visibleSelf == true) {
				subComponent.currentState = WindowObjectState.Showing;
				subComponent.OnShowBegin();
				subComponent.currentState = WindowObjectState.Shown;
				subComponent.OnShowEnd();
			}
			var window = this.GetWindow();
			if (window != null && window.sentActive == true) subComponent.DoWindowActive();
		}

		public virtual void UnregisterSubComponent(WindowObjectElement subComponent, Action callback = null, bool recycle = false) {
			if (subComponent != null) {
				this.subComponents.Remove(subComponent);
				if (subComponent.parentElement == this) subComponent.parentElement = null;
			}
			if (callback != null) callback.Invoke();
		}

		public virtual T GetSubComponentInChildren<T>(Func<T, bool> filter = null) where T : class {
			var subs = this.subComponents.ToArray();
			for (int i = 0; i < subs.Length; ++i) {
				if (subs[i] is T t && (filter == null || filter(t) == true)) return t;
			}
			for (int i = 0; i < subs.Length; ++i) {
				if (subs[i] == null || subs[i] == this) continue;
				var r = subs[i].GetSubComponentInChildren<T>(filter);
				if (r != null) return r;
			}
			return null;
		}
		#endregion

		#region Visibility
		internal bool IsWindowShowing() {
			var w = this.GetWindow();
			if (w == null) return true;
			var state = w.GetState();
			return state == WindowObjectState.Showing || state == WindowObjectState.Shown;
		}

		public virtual WindowObjectState GetComponentState() {
			if (this.visibleSelf == false) return WindowObjectState.Hidden;
			if (this.initialized == false) return WindowObjectState.NotInitialized;
			return this.currentState;
		}

		/// <summary>Visible by its own state (Show/Hide), whatever its parents are.</summary>
		public virtual bool IsVisibleSelf() {
			return this.visibleSelf != false;
		}

		/// <summary>Visible by its own state, its parents' and its window's.</summary>
		public virtual bool IsVisible() {
			WindowObjectElement e = this;
			while (e != null) {
				if (e.visibleSelf == false) return false;
				e = e.parentElement;
			}
			if (this == null || this.gameObject.activeInHierarchy == false) return false;
			return this.IsWindowShowing();
		}

		// The stand-in has no animation: the flags of these overloads (named as the game calls them) change nothing.
		public virtual void Show() { this.ShowInternal(AppearanceParameters.Default()); }
		public virtual void Show(AppearanceParameters appearance) { this.ShowInternal(appearance); }
		public virtual void Show(Action callback, bool instant = false) { this.ShowInternal(AppearanceParameters.Default().ReplaceImmediately(instant).ReplaceCallback(callback)); }
		public virtual void Show(bool immediately = false, bool isAnimated = true, bool animate = true, bool instant = false) { this.ShowInternal(AppearanceParameters.Default().ReplaceImmediately(immediately || instant)); }

		public virtual void Hide() { this.HideInternal(AppearanceParameters.Default()); }
		public virtual void Hide(AppearanceParameters appearance) { this.HideInternal(appearance); }
		public virtual void Hide(Action callback, bool immediately = false) { this.HideInternal(AppearanceParameters.Default().ReplaceImmediately(immediately).ReplaceCallback(callback)); }
		public virtual void Hide(bool immediately = false, bool isAnimated = true, bool instant = false) { this.HideInternal(AppearanceParameters.Default().ReplaceImmediately(immediately || instant)); }

		public virtual void ShowHide(bool show) { if (show == true) this.Show(); else this.Hide(); }
		public virtual void ShowHide(bool show, AppearanceParameters parameters) { if (show == true) this.Show(parameters); else this.Hide(parameters); }
		public virtual void ShowHide(bool isEnabled, bool immediately = false) { this.ShowHide(isEnabled, AppearanceParameters.Default().ReplaceImmediately(immediately)); }

		public virtual void ShowExcludeChilds() { this.ShowExcludeChilds(false); }
		public virtual void ShowExcludeChilds(bool immediately) { this.SetVisibleSelf(true, false); }
		public virtual void ShowExcludeChilds(Action callback, bool immediately) { this.SetVisibleSelf(true, false); if (callback != null) callback.Invoke(); }
		public virtual void HideExcludeChilds() { this.HideExcludeChilds(false); }
		public virtual void HideExcludeChilds(bool immediately) { this.SetVisibleSelf(false, false); }
		public virtual void HideExcludeChilds(Action callback, bool immediately) { this.SetVisibleSelf(false, false); if (callback != null) callback.Invoke(); }

		protected virtual void ShowInternal(AppearanceParameters parameters) {
			var wasVisible = (this.visibleSelf != false) && (this.currentState == WindowObjectState.Showing || this.currentState == WindowObjectState.Shown);
			this.visibleSelf = true;
			this.visibleByDefault = false;
			if (this.gameObject.activeSelf == false) this.gameObject.SetActive(true);
			if (wasVisible == false && this.initialized == true && this.IsWindowShowing() == true) {
				this.currentState = WindowObjectState.Showing;
				this.OnShowBegin();
				this.ForEachSub(x => { if (x.visibleSelf != false) x.DoWindowShowBegin(parameters); });
				this.currentState = WindowObjectState.Shown;
				this.OnShowEnd();
				WindowSystem.RaiseEvent(this, WindowEventType.OnShowEnd);
				this.ForEachSub(x => { if (x.visibleSelf != false) x.DoWindowShowEnd(); });
			} else if (wasVisible == false) {
				this.currentState = this.initialized == true ? WindowObjectState.Shown : this.currentState;
			}
			parameters.Call();
		}

		protected virtual void HideInternal(AppearanceParameters parameters) {
			var wasVisible = this.visibleSelf != false && this.currentState != WindowObjectState.Hidden && this.currentState != WindowObjectState.Hiding;
			this.visibleSelf = false;
			this.visibleByDefault = false;
			if (wasVisible == true && this.initialized == true && this.IsWindowShowing() == true) {
				this.currentState = WindowObjectState.Hiding;
				this.OnHideBegin();
				this.currentState = WindowObjectState.Hidden;
				this.OnHideEnd();
				WindowSystem.RaiseEvent(this, WindowEventType.OnHideEnd);
			} else {
				this.currentState = WindowObjectState.Hidden;
			}
			parameters.Call();
		}

		internal void SetVisibleSelf(bool state, bool events) {
			this.visibleSelf = state;
			this.visibleByDefault = false;
			this.currentState = state == true ? WindowObjectState.Shown : WindowObjectState.Hidden;
		}

		public virtual void SetResetState() { }
		public virtual void DoResetState() { this.SetResetState(); }
		public virtual void SetOutState() { }
		public virtual void ResetTransform() { }
		public virtual void ResetTransform(bool resetPosition) { }

		/// <summary>Puts the chosen parts of the transform back to their defaults (zero position, no rotation, unit scale).</summary>
		public virtual void ResetTransform(TransformEntity entity) {
			var t = this.transform;
			if ((entity & (TransformEntity.PositionX | TransformEntity.PositionY | TransformEntity.PositionZ)) != 0) {
				var position = t.localPosition;
				if ((entity & TransformEntity.PositionX) != 0) position.x = 0f;
				if ((entity & TransformEntity.PositionY) != 0) position.y = 0f;
				if ((entity & TransformEntity.PositionZ) != 0) position.z = 0f;
				t.localPosition = position;
			}
			if ((entity & TransformEntity.AnchoredPosition) != 0 && t is RectTransform rect) rect.anchoredPosition = Vector2.zero;
			if ((entity & TransformEntity.Rotation) != 0) t.localRotation = Quaternion.identity;
			if ((entity & TransformEntity.Scale) != 0) t.localScale = Vector3.one;
		}
		#endregion

	}

	public class WindowLayoutBase : WindowObjectElement {

		/// <summary>Makes a copy of the resource's component in this container and calls back with it.</summary>
		public virtual void Load(ResourceBase resource, Action<WindowComponent> onLoaded) {
			WindowComponent source = null;
			if (resource != null && resource.IsValid() == true) {
				var go = resource.Load<GameObject>();
				source = go != null ? go.GetComponent<WindowComponent>() : resource.Load<WindowComponent>();
			}
			this.Load<WindowComponent>(source, onLoaded);
		}

		/// <summary>Makes a copy of the source component (or of T's prefab, or a new T) in this container and calls back with it.</summary>
		public virtual void Load<T>(T source, Action<T> onLoaded, Action<WindowObjectElement> onElement = null, bool async = false) where T : WindowComponent {
			T component;
			if (source != null) {
				var copy = Object.Instantiate(source.gameObject);
				copy.SetActive(true);
				component = copy.GetComponent<T>();
			} else {
				component = (T)WindowPrefabs.MakeComponent(typeof(T), this.transform);
			}
			component.transform.SetParent(this.transform, false);
			component.visibleSelf = true;
			this.RegisterSubComponent(component);
			if (onElement != null) onElement.Invoke(component);
			if (onLoaded != null) onLoaded.Invoke(component);
		}

	}

	/// <summary>A layout container: an element that holds other elements, shown or hidden as one.</summary>
	public class WindowLayoutElement : WindowLayoutBase {

		public LayoutTag tag = LayoutTag.None;

		/// <summary>Makes a copy of the resource's component (or a new T) in this container and calls back with it.</summary>
		public virtual void Load<T>(ResourceAuto resource, Action<T> onLoaded, Action<WindowObjectElement> onElement = null, bool async = false) where T : WindowComponent {
			T source = null;
			if (resource != null && resource.IsValid() == true) {
				var go = resource.Load<GameObject>();
				source = go != null ? go.GetComponent<T>() : resource.Load<T>();
			}
			this.Load<T>(source, onLoaded, onElement, async);
		}

		public virtual void Unload() { }
		public virtual void Unload(Action callback) { if (callback != null) callback.Invoke(); }

	}

	public interface IComponentParametersHolder { }

	public class WindowComponentBase : WindowLayoutElement { }

	/// <summary>The base of every window component (each one can be a navigation target).</summary>
	public class WindowComponent : WindowComponentBase, IWindowNavigation {

		public virtual NavigationType GetNavigationType() { return NavigationType.None; }

		public virtual void Setup(IComponentParameters parameters) { }
		public virtual void Setup(WindowBase window) { this.SetupInternal(window, this.parentElement); }

		/// <summary>Gives the component back to the pool it was spawned from (one that no pool gave out is destroyed).</summary>
		public virtual void Recycle() { UnityEngine.Extensions.ObjectPool.Recycle(this); }

	}

	/// <summary>A window module (background closer, console keys...): an element attached to the window.</summary>
	public class WindowModule : WindowObjectElement {

		[NonSerialized] private bool enableState = true;

		public virtual bool IsSupported() { return true; }
		public virtual bool IsDestroyable() { return true; }
		public virtual bool IsInstantiate() { return true; }

		public virtual void SetEnableState(bool state) { this.enableState = state; }
		public bool GetEnableState() { return this.enableState; }

	}

	/// <summary>A component the keyboard or pad can move to and from.</summary>
	public class WindowComponentNavigation : WindowComponent, UnityEngine.UI.Windows.Modules.IInteractableControllerComponent {

		[Serializable]
		public class NavigationInfo {
			public bool stop;
			[NonSerialized] public WindowComponentNavigation next;
		}

		public NavigationType navigationType = NavigationType.None;
		public NavigationInfo navigateLeftInfo = new NavigationInfo();
		public NavigationInfo navigateRightInfo = new NavigationInfo();
		public NavigationInfo navigateUpInfo = new NavigationInfo();
		public NavigationInfo navigateDownInfo = new NavigationInfo();
		public Audio.Component sfxOnClick = new Audio.Component();
		[NonSerialized] public WindowComponent navigationCustomSelector;

		public override NavigationType GetNavigationType() { return this.navigationType; }

		/// <summary>The console keys' click on the selected component.</summary>
		UnityEngine.UI.Windows.Modules.IInteractableControllerComponent UnityEngine.UI.Windows.Modules.IInteractableControllerComponent.Click() {
			this.OnControllerClick();
			return this;
		}

		protected virtual void OnControllerClick() { }

		public virtual IWindowNavigation GetNavigation(NavigationSide side) {
			NavigationInfo info = null;
			switch (side) {
				case NavigationSide.Left: info = this.navigateLeftInfo; break;
				case NavigationSide.Right: info = this.navigateRightInfo; break;
				case NavigationSide.Up: info = this.navigateUpInfo; break;
				case NavigationSide.Down: info = this.navigateDownInfo; break;
			}
			if (info == null || info.stop == true) return null;
			if (info.next != null || this.navigationType != NavigationType.Auto) return info.next;
			return this.FindAutoNavigation(side);
		}

		/// <summary>
		/// Auto navigation, among the window's components (as Unity's goes by the places on the
		/// screen). The stand-in lays nothing out, so the neighbour goes by the order of the window's
		/// objects: the previous (up, left) or next (down, right) visible component with navigation.
		/// </summary>
		private WindowComponentNavigation FindAutoNavigation(NavigationSide side) {
			var window = this.GetWindow();
			if (window == null) return null;
			var list = new List<WindowComponentNavigation>();
			foreach (var c in window.GetComponentsInChildren<WindowComponentNavigation>(true)) {
				if (c == this || (c.navigationType != NavigationType.None && c.IsVisible() == true)) list.Add(c);
			}
			var index = list.IndexOf(this) + (side == NavigationSide.Up || side == NavigationSide.Left ? -1 : 1);
			return index >= 0 && index < list.Count ? list[index] : null;
		}

		public virtual bool IsNavigationControlledSide(NavigationSide side) { return false; }

		/// <summary>Sends the move's events when the component takes that side itself or has a neighbour there; false: nothing answers it.</summary>
		public virtual bool NavigateSendEvents(IWindowNavigation navigation, NavigationSide side) {
			if (this.IsNavigationControlledSide(side) == false && this.GetNavigation(side) == null) return false;
			this.OnNavigate(side);
			switch (side) {
				case NavigationSide.Left: this.OnNavigateLeft(); break;
				case NavigationSide.Right: this.OnNavigateRight(); break;
				case NavigationSide.Up: this.OnNavigateUp(); break;
				case NavigationSide.Down: this.OnNavigateDown(); break;
			}
			return true;
		}

		public virtual WindowComponentNavigation NavigationFindLeft() { return this.GetNavigation(NavigationSide.Left) as WindowComponentNavigation; }
		public virtual WindowComponentNavigation NavigationFindRight() { return this.GetNavigation(NavigationSide.Right) as WindowComponentNavigation; }

		public virtual bool HasNavigationCustomSelector() { return this.navigationCustomSelector != null; }
		public virtual WindowComponent GetNavigationCustomSelectorObject() { return this.navigationCustomSelector; }

		protected virtual bool ValidateHoverPointer() { return true; }

		public virtual void SetHoverEnter() { }
		public virtual void SetHoverExit() { }

		public virtual void OnNavigate(NavigationSide side) { }
		public virtual void OnNavigateLeft() { }
		public virtual void OnNavigateRight() { }
		public virtual void OnNavigateUp() { }
		public virtual void OnNavigateDown() { }
		public virtual void OnNavigationEnter() { }
		public virtual void OnNavigationLeave() { }

	}

}
