// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// WindowBase (the window, its states and life cycle), its events, preferences and layout.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI.Windows.Components;

namespace UnityEngine.UI.Windows {

	/// <summary>Plain values the framework keeps per window (depth, fullscreen, history flags; dontDestroyOnClean: HideAllAndClean and Clean leave the window as it is).</summary>
	[Serializable]
	public class WindowPreferences {
		public int depth;
		public bool fullScreen = true;
		public bool addInHistory = true;
		public bool singleInstance = false;
		public bool dontDestroyOnClean = false;
	}

	[Serializable]
	public class WindowAudio {
		public int id;
		public Audio.ClipType clipType = Audio.ClipType.Music;
		public virtual void Unload() { }
	}

	/// <summary>What the window does on its back action (back button, Escape): a callback set on it, else its BackAction.</summary>
	[Serializable]
	public class BackButtonBehaviour {

		public enum BackAction : byte {
			/// <summary>The back action does nothing (closing by back is locked).</summary>
			None = 0,
			HideCurrentWindow = 1,
		}

		public BackAction backAction = BackAction.HideCurrentWindow;
		[NonSerialized] private Action callback;
		[NonSerialized] internal WindowBase window;

		public void SetCallback(Action callback) { this.callback = callback; }
		public void Clear() { this.callback = null; }

		/// <summary>The back key (Escape) while the window is the one on top (WindowSystem.GetBackKeyWindow) runs the back action.</summary>
		public void LateUpdate(WindowBase window) {
			if (window == null || Input.GetKeyDown(KeyCode.Escape) == false) return;
			if (WindowSystem.GetBackKeyWindow() != window) return;
			window.events.backButtonBehaviour.Call();
		}

		/// <summary>A back button's click: the window's back action.</summary>
		public void OnClick(WindowBase window) {
			if (window == null) return;
			window.events.backButtonBehaviour.Call();
		}

		/// <summary>The callback set on it; else the window's OnBackButtonAction, then its hiding unless the back action is None.</summary>
		public void Call() {
			if (this.callback != null) {
				this.callback.Invoke();
				return;
			}
			if (this.window == null) return;
			this.window.OnBackButtonAction();
			if (this.backAction == BackAction.HideCurrentWindow) this.window.Hide();
		}

	}

	/// <summary>Callbacks per window event.</summary>
	public class WindowEventsList {

		private readonly Dictionary<WindowEventType, List<Action>> callbacks = new Dictionary<WindowEventType, List<Action>>();
		private readonly Dictionary<WindowEventType, List<Action>> once = new Dictionary<WindowEventType, List<Action>>();

		public void Register(WindowEventType eventType, Action callback) { Get(this.callbacks, eventType).Add(callback); }
		public void RegisterOnce(WindowEventType eventType, Action callback) { Get(this.once, eventType).Add(callback); }

		public void Unregister(WindowEventType eventType) {
			this.callbacks.Remove(eventType);
			this.once.Remove(eventType);
		}

		public void Unregister(WindowEventType eventType, Action callback) {
			if (this.callbacks.TryGetValue(eventType, out var list) == true) list.Remove(callback);
			if (this.once.TryGetValue(eventType, out var listOnce) == true) listOnce.Remove(callback);
		}

		public void Clear() { this.callbacks.Clear(); this.once.Clear(); }

		internal void Raise(WindowEventType eventType) {
			if (this.callbacks.TryGetValue(eventType, out var list) == true) {
				var arr = list.ToArray();
				for (int i = 0; i < arr.Length; ++i) if (arr[i] != null) arr[i].Invoke();
			}
			if (this.once.TryGetValue(eventType, out var listOnce) == true) {
				this.once.Remove(eventType);
				var arr = listOnce.ToArray();
				for (int i = 0; i < arr.Length; ++i) if (arr[i] != null) arr[i].Invoke();
			}
		}

		private static List<Action> Get(Dictionary<WindowEventType, List<Action>> dic, WindowEventType eventType) {
			if (dic.TryGetValue(eventType, out var list) == false) {
				list = new List<Action>();
				dic.Add(eventType, list);
			}
			return list;
		}

	}

	/// <summary>The UnityAction forms (extensions, so that a lambda takes the Action form without ambiguity).</summary>
	public static class WindowEventsListExtensions {
		public static void Register(this WindowEventsList list, WindowEventType eventType, UnityAction callback) { if (callback != null) list.Register(eventType, new Action(callback.Invoke)); }
		public static void RegisterOnce(this WindowEventsList list, WindowEventType eventType, UnityAction callback) { if (callback != null) list.RegisterOnce(eventType, new Action(callback.Invoke)); }
		public static void Unregister(this WindowEventsList list, WindowEventType eventType, UnityAction callback) { if (callback != null) list.Unregister(eventType, new Action(callback.Invoke)); }
	}

	/// <summary>A window's events: its own, those of every instance of its type, and its back action.</summary>
	[Serializable]
	public class WindowEvents : WindowEventsList {

		private static readonly Dictionary<Type, WindowEventsList> perType = new Dictionary<Type, WindowEventsList>();

		public BackButtonBehaviour backButtonBehaviour = new BackButtonBehaviour();
		[NonSerialized] internal Type windowType;

		public WindowEventsList onEveryInstance {
			get {
				var type = this.windowType ?? typeof(WindowBase);
				if (perType.TryGetValue(type, out var list) == false) {
					list = new WindowEventsList();
					perType.Add(type, list);
				}
				return list;
			}
		}

		internal void RaiseAll(WindowEventType eventType) {
			this.Raise(eventType);
			if (this.windowType != null && perType.TryGetValue(this.windowType, out var list) == true) list.Raise(eventType);
		}

	}

	public static class WindowBaseExtensions {

		/// <summary>Hide with the attach item named attachItem (as some generated screens call it).</summary>
		public static bool Hide(this WindowBase window, Action onComplete, AttachItem attachItem) {
			return window.Hide(onComplete, (AttachItem)attachItem);
		}

	}

	/// <summary>
	/// A window: created by type by WindowSystem, initialized once, shown and hidden any number of
	/// times, passing its life-cycle events on to its elements (layout containers, components, modules).
	/// </summary>
	public class WindowBase : WindowObject, IWindow, IFunctionIteration {

		public WindowPreferences preferences = new WindowPreferences();
		public WindowEvents events = new WindowEvents();
		public WindowAudio audio = new WindowAudio();
		public Camera workCamera;

		[NonSerialized] internal WindowObjectState currentState = WindowObjectState.NotInitialized;
		[NonSerialized] internal ActiveState activeState = ActiveState.None;
		/// <summary>OnWindowActive was sent last (not OnWindowInactive): see WindowSystem.SendActiveStates.</summary>
		[NonSerialized] internal bool sentActive;
		[NonSerialized] internal bool initialized;
		[NonSerialized] internal bool paused;
		[NonSerialized] internal int showWaitCounter;
		[NonSerialized] internal bool showBeginDone;
		[NonSerialized] internal int showVersion;
		[NonSerialized] internal int hideVersion;
		[NonSerialized] internal AttachItem attachItem;
		[NonSerialized] internal WindowBase sourcePrefab;
		[NonSerialized] internal readonly List<WindowObjectElement> rootElements = new List<WindowObjectElement>();
		[NonSerialized] internal readonly List<WindowModule> modules = new List<WindowModule>();
		[NonSerialized] private List<Action> hideCallbacks = new List<Action>();

		public string windowId { get { return this.GetType().Name; } }

		public virtual WindowBase GetWindow() { return this; }
		public virtual T GetWindow<T>() where T : WindowBase { return this as T; }

		#region States
		public virtual WindowObjectState GetState() { return this.currentState; }

		public virtual ActiveState GetActiveState() {
			if (this.currentState != WindowObjectState.Shown && this.currentState != WindowObjectState.Showing) return ActiveState.None;
			return this.activeState == ActiveState.Inactive ? ActiveState.Inactive : ActiveState.Active;
		}

		public virtual bool IsVisible() {
			var state = this.GetState();
			return state == WindowObjectState.Shown || state == WindowObjectState.Showing;
		}
		#endregion

		#region Life-cycle virtuals
		public virtual void OnPreInit() { }
		public virtual void OnInit() { }
		public virtual void OnDeinit(Action callback) { if (callback != null) callback.Invoke(); }
		public virtual void OnEmptyPass() { }
		public virtual void OnShowBegin(AppearanceParameters parameters) { this.OnShowBegin(); }
		public virtual void OnShowBegin() { }
		public virtual void OnShowEnd() { }
		public virtual void OnShowEndLate() { }
		public virtual void OnHideBegin() { }
		public virtual void OnHideEnd() { }
		public virtual void OnHideEndLate() { }
		public virtual void OnWindowActive() { }
		public virtual void OnWindowInactive() { }
		public virtual void OnLocalizationChanged() { }
		public virtual void OnManualEvent<T>(T data) { }
		public virtual void OnCameraReset() { }
		public virtual void OnBackButtonAction() { }
		public virtual void OnWindowLayoutComplete() { }
		#endregion

		#region Elements
		/// <summary>Every element of the window (containers, components, modules and their sub-elements), in order.</summary>
		public List<WindowObjectElement> GetComponentsForListing() {
			var result = new List<WindowObjectElement>();
			var roots = this.rootElements.ToArray();
			for (int i = 0; i < roots.Length; ++i) AddWithSubs(roots[i], result);
			return result;
		}

		/// <summary>
		/// What the window shows, for a player program: its type and state, then one line per text,
		/// button, input, image and progress component ("[index] Type \"text\""), the index being the
		/// component's place in GetComponentsForListing(); "(awaited click)" marks the element a guide waits for.
		/// </summary>
		public string GetListing(bool onlyVisible = true) {
			var sb = new System.Text.StringBuilder();
			sb.Append(this.GetType().Name).Append(" [").Append(this.GetState()).Append(']').Append('\n');
			var list = this.GetComponentsForListing();
			for (int i = 0; i < list.Count; ++i) {
				var e = list[i];
				if (e == null || (onlyVisible == true && e.IsVisible() == false)) continue;
				if (e is TextComponent || e is ButtonComponent || e is ImageComponent || e is ProgressComponent) {
					sb.Append("  [").Append(i).Append("] ").Append(e.ToString());
					// A guide's awaited click (WaitForClickOnElement), which the game highlights.
					if (e is IInteractableComponent c && WindowSystemInput.IsAwaited(c) == true) sb.Append(" (awaited click)");
					// The pad's selection (the console keys' selector), which the game frames.
					if (e is IInteractableComponent s && WindowSystemInput.GetSelected() == s) sb.Append(" (selected)");
					sb.Append('\n');
				}
			}
			return sb.ToString();
		}

		private static void AddWithSubs(WindowObjectElement element, List<WindowObjectElement> result) {
			if (element == null || result.Contains(element) == true) return;
			result.Add(element);
			if (element.subComponents == null) return;
			var subs = element.subComponents.ToArray();
			for (int i = 0; i < subs.Length; ++i) AddWithSubs(subs[i], result);
		}

		internal void RegisterRootElement(WindowObjectElement element) {
			if (element == null || this.rootElements.Contains(element) == true) return;
			this.rootElements.Add(element);
			element.SetupInternal(this, null);
			if (this.initialized == true && element.initialized == false) element.DoInit();
			if (this.IsVisible() == true && element.visibleSelf != false) {
				element.DoWindowShowBegin(AppearanceParameters.Default());
				if (this.currentState == WindowObjectState.Shown) element.DoWindowShowEnd();
			}
			if (this.sentActive == true) element.DoWindowActive();
		}

		internal void ForEachRoot(Action<WindowObjectElement> action) {
			var roots = this.rootElements.ToArray();
			for (int i = 0; i < roots.Length; ++i) if (roots[i] != null) action(roots[i]);
		}

		[NonSerialized] private readonly List<Type> unsupportedModules = new List<Type>();

		/// <summary>The window's module of type T: made once (a copy of its prefab in UI/Components/ when there is one) when the module is supported on this platform, else null.</summary>
		public virtual T GetModule<T>() where T : WindowModule {
			for (int i = 0; i < this.modules.Count; ++i) if (this.modules[i] is T found && found != null) return found;
			if (this.unsupportedModules.Contains(typeof(T)) == true) return null;
			var prefab = WindowPrefabs.Find(WindowPrefabs.COMPONENTS, typeof(T));
			var go = prefab != null ? Object.Instantiate(prefab.gameObject) : new GameObject(typeof(T).Name);
			go.SetActive(true);
			go.transform.SetParent(this.transform, false);
			var module = prefab != null ? go.GetComponent<T>() : go.AddComponent<T>();
			var supported = false;
			try { supported = module.IsSupported(); } catch (Exception) { supported = false; }
			if (supported == false) {
				this.unsupportedModules.Add(typeof(T));
				Object.Destroy(go);
				return null;
			}
			this.modules.Add(module);
			this.RegisterRootElement(module);
			return module;
		}
		#endregion

		#region Show / Hide
		public virtual void Show() { WindowSystem.ShowInstance(this, null, null, null, null, null); }
		public virtual void Show(AppearanceParameters appearance) { WindowSystem.ShowInstance(this, null, null, null, null, null); appearance.Call(); }

		public virtual bool Hide() { return this.HideInternal(null, AppearanceParameters.Default()); }
		public virtual bool Hide(AttachItem target) { return this.HideInternal(null, AppearanceParameters.Default()); }
		public virtual bool Hide(Action onComplete, AttachItem target = null) { return this.HideInternal(onComplete, AppearanceParameters.Default()); }
		public virtual bool Hide(AppearanceParameters appearance) { return this.HideInternal(null, appearance); }
		public virtual bool Hide(float delay) { return this.HideInternal(null, AppearanceParameters.Default().ReplaceDelay(delay)); }
		public virtual bool Hide(Action onComplete, bool immediately, bool forced = false) { return this.HideInternal(onComplete, AppearanceParameters.Default().ReplaceImmediately(immediately).ReplaceForced(forced)); }
		public virtual bool Hide(bool immediately) { return this.HideInternal(null, AppearanceParameters.Default().ReplaceImmediately(immediately)); }

		public virtual void Pause() { this.paused = true; }
		public virtual void Resume() { this.paused = false; }

		/// <summary>Show waits for one more AppearanceParameters.Call() before it ends.</summary>
		public virtual void AddShowWaitCounter() { ++this.showWaitCounter; }

		internal bool HideInternal(Action onComplete, AppearanceParameters parameters) {
			if (this == null) return false;
			if (this.currentState == WindowObjectState.Hidden || this.currentState == WindowObjectState.NotInitialized) {
				if (onComplete != null) onComplete.Invoke();
				parameters.Call();
				return false;
			}
			if (onComplete != null) this.hideCallbacks.Add(onComplete);
			if (this.currentState == WindowObjectState.Hiding) return true;
			WindowSystem.HideInstance(this, parameters);
			return true;
		}

		internal void RunHideCallbacks() {
			var callbacks = this.hideCallbacks.ToArray();
			this.hideCallbacks.Clear();
			for (int i = 0; i < callbacks.Length; ++i) callbacks[i].Invoke();
		}
		#endregion

		/// <summary>Camera mode helpers: the stand-in keeps the camera's projection flag.</summary>
		public virtual void SetAsOrthoraphic() { if (this.workCamera != null) this.workCamera.orthographic = true; }
		public virtual void SetAsPerspective() { if (this.workCamera != null) this.workCamera.orthographic = false; }

		public virtual Vector2 GetSize() { return new Vector2(Screen.width, Screen.height); }

		public virtual T DoFlow<T>(int from, int to, bool hide, bool hideWait, Action<T> onParametersPassCall = null, Action<T> onInstance = null, bool async = false) where T : WindowBase {
			return WindowSystemFlow.DoFlow<T>(this, from, to, hide, hideWait, onParametersPassCall, onInstance, async);
		}

	}

}

namespace UnityEngine.UI.Windows.Types {

	using UnityEngine.UI.Windows.Components;

	/// <summary>A window layout as the layout window type holds them.</summary>
	[Serializable]
	public class Layout {
		public bool enabled = true;
		public WindowLayout layout;
	}

	/// <summary>The window type every screen derives from: a window built of a layout with tagged containers.</summary>
	public class LayoutWindowType : WindowBase {

		[NonSerialized] private WindowLayout currentLayout;
		[NonSerialized] private readonly Dictionary<LayoutTag, WindowLayoutElement> containers = new Dictionary<LayoutTag, WindowLayoutElement>();
		[NonSerialized] private readonly List<KeyValuePair<LayoutTag, WindowComponent>> layoutComponents = new List<KeyValuePair<LayoutTag, WindowComponent>>();

		public virtual WindowLayout GetCurrentLayout() {
			if (this.currentLayout == null) {
				var go = new GameObject("Layout");
				go.transform.SetParent(this.transform, false);
				this.currentLayout = go.AddComponent<WindowLayout>();
				this.currentLayout.SetupInternal(this, null);
			}
			return this.currentLayout;
		}

		/// <summary>The layout container with the tag: the window prefab's (Prefabs.cs), else made once and kept.</summary>
		public virtual WindowLayoutElement GetLayoutContainer(LayoutTag tag) {
			if (this.containers.TryGetValue(tag, out var container) == true && container != null) return container;
			container = WindowPrefabs.FindContainer(this, tag);
			if (container != null) {
				this.containers[tag] = container;
				return container;
			}
			var root = this.GetCurrentLayout().GetLayoutInstance().root;
			var go = new GameObject("Container " + tag);
			go.transform.SetParent(root.transform, false);
			container = go.AddComponent<WindowLayoutElement>();
			container.tag = tag;
			this.containers[tag] = container;
			this.RegisterRootElement(container);
			return container;
		}

		/// <summary>
		/// The component of type T with the tag: found among those already given, else the window
		/// prefab's (Prefabs.cs), else made once under the tag's container (from its component
		/// prefab when there is one) and kept.
		/// </summary>
		public virtual T GetLayoutComponent<T>(LayoutTag tag = LayoutTag.None) where T : class {
			for (int i = 0; i < this.layoutComponents.Count; ++i) {
				var item = this.layoutComponents[i];
				if (item.Key == tag && item.Value != null && item.Value is T found) return found;
			}
			var inPrefab = WindowPrefabs.FindComponent<T>(this, tag);
			if (inPrefab != null) {
				this.layoutComponents.Add(new KeyValuePair<LayoutTag, WindowComponent>(tag, inPrefab as WindowComponent));
				return inPrefab;
			}
			var componentType = typeof(T);
			if (componentType.IsInterface == true || componentType.IsAbstract == true || typeof(WindowComponent).IsAssignableFrom(componentType) == false) {
				// An interface or abstract request takes the first matching component of any tag, else a plain component.
				for (int i = 0; i < this.layoutComponents.Count; ++i) {
					if (this.layoutComponents[i].Value is T any) return any;
				}
				componentType = typeof(WindowComponent);
				if (typeof(T).IsAssignableFrom(componentType) == false) return null;
			}
			var container = this.GetLayoutContainer(tag);
			var component = WindowPrefabs.MakeComponent(componentType, container.transform);
			this.layoutComponents.Add(new KeyValuePair<LayoutTag, WindowComponent>(tag, component));
			container.RegisterSubComponent(component);
			return component as T;
		}

		public virtual T GetLayoutComponent<T>(out T component, LayoutTag tag = LayoutTag.None, bool useCache = true, int index = -1) where T : class {
			component = this.GetLayoutComponent<T>(tag);
			return component;
		}

		public virtual void ApplyInnerCameras(Camera[] cameras, bool front) {
			if (cameras == null || this.workCamera == null) return;
			for (int i = 0; i < cameras.Length; ++i) {
				var c = cameras[i];
				if (c == null) continue;
				c.depth = this.workCamera.depth + (front == true ? 0.5f : -0.5f);
			}
		}

	}

	/// <summary>A flow container: the base the generated screens derive from.</summary>
	public class Container : LayoutWindowType { }

	/// <summary>A tip window: a small window shown next to a hovered button.</summary>
	public class TipWindowType : LayoutWindowType {

		public override void OnInit() { base.OnInit(); }
		public override void OnShowBegin() { base.OnShowBegin(); }

	}

}

namespace UnityEngine.UI.Windows {

	using UnityEngine.UI.Windows.Types;

	/// <summary>The root of a layout instance (its rect and transform).</summary>
	public class WindowLayoutRoot : MonoBehaviour {
		public RectTransform rectTransform { get { return this.transform as RectTransform; } }
		public virtual void Reset(bool resetPosition = true) { }
	}

	/// <summary>Layout sizes for a window's layout (reference resolution).</summary>
	[Serializable]
	public class WindowLayoutPreferences {
		public Vector2 fixedScale = new Vector2(1920f, 1080f);
		public float matchWidthOrHeight = 0.5f;
	}

	/// <summary>The live layout of a window: canvas, scaler and root.</summary>
	public class WindowLayout : WindowLayoutBase {

		public WindowLayoutPreferences layoutPreferences = new WindowLayoutPreferences();
		public Canvas canvas;
		public UnityEngine.UI.CanvasScaler canvasScaler;
		public WindowLayoutRoot root;

		public virtual WindowLayout GetLayoutInstance() {
			if (this.root == null) {
				var go = new GameObject("Root");
				go.transform.SetParent(this.transform, false);
				this.root = go.AddComponent<WindowLayoutRoot>();
			}
			if (this.canvas == null) this.canvas = this.gameObject.GetComponent<Canvas>();
			if (this.canvas == null) this.canvas = this.gameObject.AddComponent<Canvas>();
			if (this.canvasScaler == null) this.canvasScaler = this.gameObject.GetComponent<UnityEngine.UI.CanvasScaler>();
			if (this.canvasScaler == null) this.canvasScaler = this.gameObject.AddComponent<UnityEngine.UI.CanvasScaler>();
			// The scaler follows the layout's preferences (a window may set them before its layout is made).
			if (this.layoutPreferences != null) this.canvasScaler.referenceResolution = this.layoutPreferences.fixedScale;
			return this;
		}

		public virtual Vector2 GetSize() {
			if (this.canvasScaler != null) return this.canvasScaler.referenceResolution;
			return new Vector2(Screen.width, Screen.height);
		}

	}

}
