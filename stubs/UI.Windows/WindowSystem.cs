// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// WindowSystem: creates windows by type (a copy of the type's prefab when Resources holds one, see
// Prefabs.cs), runs their life cycle, keeps the list and history of windows, function callbacks,
// manual events, the async loader and the queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI.Windows.Audio;
using UnityEngine.UI.Windows.Components;

namespace UnityEngine.UI.Windows {

	/// <summary>Window events of any window or component, registered per object.</summary>
	public class WindowSystemEvents {

		private readonly Dictionary<WindowObject, WindowEventsList> perWindow = new Dictionary<WindowObject, WindowEventsList>();

		public void Register(WindowObject window, WindowEventType eventType, Action callback) {
			if (window == null) return;
			if (this.perWindow.TryGetValue(window, out var list) == false) {
				list = new WindowEventsList();
				this.perWindow.Add(window, list);
			}
			list.Register(eventType, callback);
		}

		public void Unregister(WindowObject window, WindowEventType eventType, Action callback) {
			if (window != null && this.perWindow.TryGetValue(window, out var list) == true) list.Unregister(eventType, callback);
		}

		internal void Raise(WindowObject window, WindowEventType eventType) {
			if (this.perWindow.Count > 0 && window != null && this.perWindow.TryGetValue(window, out var list) == true) list.Raise(eventType);
		}

		internal void Forget(WindowObject window) { if (window != null) this.perWindow.Remove(window); }

	}

	public static class WindowSystemPointExtensions {

		public static Vector3 ConvertPointWindowToGLScreen(this Vector2 point, WindowObject window) { return WindowSystem.ConvertPointWindowToGLScreen((Vector3)point, window); }
		public static Vector3 ConvertPointWindowToGLScreen(this Vector3 point, WindowObject window) { return WindowSystem.ConvertPointWindowToGLScreen(point, window); }

	}

	public class WindowSystem : MonoBehaviour {

		private static WindowSystem instanceInternal;

		/// <summary>Every live window (shown or hidden), in creation order.</summary>
		private static readonly List<WindowBase> windows = new List<WindowBase>();
		/// <summary>Shown windows in the order they were shown (the last is the current one).</summary>
		private static readonly List<WindowBase> history = new List<WindowBase>();
		private static readonly Dictionary<Type, WindowBase> sources = new Dictionary<Type, WindowBase>();
		private static readonly Dictionary<WindowBase, Action<int>> functions = new Dictionary<WindowBase, Action<int>>();
		private static readonly WindowSystemEvents events = new WindowSystemEvents();
		private static readonly Dictionary<ClipType, float> volumes = new Dictionary<ClipType, float>();

		public static event Action<WindowBase> onWindowOpened;
		public static event Func<WindowBase, bool> onShowValidation;
		/// <summary>Raised on each flow transition with (attach item index, from id, to id, hide).</summary>
		public static readonly ComponentEvent<int, int, int, bool> onTransition = new ComponentEvent<int, int, int, bool>();


		#region Instance
		public static WindowSystem instance { get { return GetInstance(); } }

		/// <summary>The window system's object: made on first use (or by the start program) and kept.</summary>
		public static WindowSystem GetInstance() {
			if (instanceInternal == null) {
				instanceInternal = Object.FindObjectOfType<WindowSystem>();
				if (instanceInternal == null) {
					var go = new GameObject("WindowSystem");
					instanceInternal = go.AddComponent<WindowSystem>();
				}
				if (instanceInternal.transform.parent == null) Object.DontDestroyOnLoad(instanceInternal.gameObject);
			}
			return instanceInternal;
		}

		public virtual void Awake() {
			if (instanceInternal == null) instanceInternal = this;
		}

		/// <summary>The current window as the frame began (the first update of the scene).</summary>
		private WindowBase currentAtFrameStart;

		public virtual void Update() {
			this.currentAtFrameStart = GetBackKeyWindow();
			WindowSystemInput.PollInput();
		}

		/// <summary>
		/// The back key (Escape) goes to the back-button behaviour of the window on top at the frame's
		/// end, after the scripts' end-of-frame work; not when that window changed during the frame (the
		/// key did something else, e.g. the input manager's menu key opened a window, or the console
		/// keys' back, which they run at the frame's end, went back).
		/// </summary>
		public virtual void LateUpdate() {
			var current = GetBackKeyWindow();
			if (current != null && current == this.currentAtFrameStart && Input.GetKeyDown(KeyCode.Escape) == true) this.StartCoroutine(this.BackAtFrameEnd(current));
		}

		private IEnumerator BackAtFrameEnd(WindowBase window) {
			yield return new WaitForEndOfFrame();
			window.events.backButtonBehaviour.LateUpdate(window);
		}

		/// <summary>The window the back key is for: of the shown windows that keep history (overlays don't), the one drawn on top (the highest depth, the last shown of those).</summary>
		internal static WindowBase GetBackKeyWindow() {
			WindowBase top = null;
			foreach (var w in history) {
				if (w != null && w.preferences.addInHistory == true && w.IsVisible() == true && (top == null || w.preferences.depth >= top.preferences.depth)) top = w;
			}
			return top;
		}

		public virtual void OnDestroy() {
			if (instanceInternal == this) instanceInternal = null;
		}

		/// <summary>Forgets every window and setting (for a fresh start or a test).</summary>
		public static void ResetState() {
			windows.Clear();
			history.Clear();
			sources.Clear();
			functions.Clear();
			volumes.Clear();
			onWindowOpened = null;
			onShowValidation = null;
			onTransition.RemoveAllListeners();
			instanceInternal = null;
			WindowSystemFlow.ResetState();
			WindowSystemInput.ResetState();
		}
		#endregion

		#region Show
		public static T Show<T>() where T : WindowBase {
			return ShowInternal<T>(null, null, null, null, null, false);
		}

		public static T Show<T>(params object[] parameters) where T : WindowBase {
			return ShowInternal<T>(null, null, null, null, parameters, false);
		}

		/// <summary>Show&lt;T&gt;(w =&gt; w.OnParametersPass(...)): the one callback is the window's parameters pass (no OnEmptyPass after it).</summary>
		public static T Show<T>(Action<T> onParametersPass) where T : WindowBase {
			return ShowInternal<T>(null, null, onParametersPass, null, null, false);
		}

		public static T Show<T>(Action<T> onInstance = null, AttachItem item = null, Action<T> onParametersPass = null, params object[] parameters) where T : WindowBase {
			return ShowInternal<T>(onInstance, item, onParametersPass, null, parameters, false);
		}

		public static T Show<T>(Action<T> onBeforeCreateMethod, AttachItem attachItem, Action<T> onParametersPassCall) where T : WindowBase {
			return ShowInternal<T>(onBeforeCreateMethod, attachItem, onParametersPassCall, null, null, false);
		}

		public static T Show<T>(Action<T> onParametersPass, Action<T> onShown) where T : WindowBase {
			return ShowInternal<T>(null, null, onParametersPass, onShown, null, false);
		}

		/// <summary>Shows a window made from a source window (a prefab-like object registered or held by the game).</summary>
		public static T Show<T>(T source, params object[] parameters) where T : WindowBase {
			if (source == null) return null;
			var instance = CreateFrom(source.GetType(), source);
			return (T)ShowInstance(instance, null, null, null, null, parameters);
		}

		/// <summary>Shows a window by its type (as Show&lt;T&gt;(parameters) does).</summary>
		public static WindowBase ShowByType(Type windowType, params object[] parameters) {
			if (windowType == null || typeof(WindowBase).IsAssignableFrom(windowType) == false) return null;
			var window = GetOrCreate(windowType, false);
			return ShowInstance(window, null, null, null, null, parameters);
		}

		public static void ShowAsync<T>(Action<T> onParametersPass = null, Action<T> onShown = null) where T : WindowBase {
			ShowInternal<T>(null, null, onParametersPass, onShown, null, false);
		}

		private static T ShowInternal<T>(Action<T> onInstance, AttachItem item, Action<T> onParametersPass, Action<T> onShown, object[] parameters, bool forceNew) where T : WindowBase {
			var window = GetOrCreate(typeof(T), forceNew) as T;
			if (window == null) return null;
			return (T)ShowInstance(window,
				onInstance != null ? (Action<WindowBase>)(w => onInstance((T)w)) : null,
				item,
				onParametersPass != null ? (Action<WindowBase>)(w => onParametersPass((T)w)) : null,
				onShown != null ? (Action<WindowBase>)(w => onShown((T)w)) : null,
				parameters);
		}

		/// <summary>Reuses the window of the type, shown or hidden, when its preferences say singleInstance, else makes a new one (a new one inits again: its data as of this show).</summary>
		private static WindowBase GetOrCreate(Type type, bool forceNew) {
			if (forceNew == false) {
				for (int i = 0; i < windows.Count; ++i) {
					var w = windows[i];
					if (w != null && w.GetType() == type && w.preferences.singleInstance == true) return w;
				}
			}
			return CreateFrom(type, FindSource(type));
		}

		/// <summary>The registered source of the type, else its prefab from Resources (UI/Windows/, Prefabs.cs), else null.</summary>
		private static WindowBase FindSource(Type type) {
			if (sources.TryGetValue(type, out var source) == true && source != null) return source;
			return WindowPrefabs.Find(WindowPrefabs.WINDOWS, type) as WindowBase;
		}

		private static WindowBase CreateFrom(Type type, WindowBase source) {
			var root = GetInstance();
			WindowBase window;
			if (source != null) {
				window = (WindowBase)Object.Instantiate(source);
				window.gameObject.SetActive(true);
			} else {
				var go = new GameObject(type.Name);
				go.SetActive(false);
				go.transform.SetParent(root.transform, false);
				window = (WindowBase)go.AddComponent(type);
				go.SetActive(true);
			}
			window.transform.SetParent(root.transform, false);
			window.sourcePrefab = source;
			window.events.windowType = type;
			window.events.backButtonBehaviour.window = window;
			window.currentState = WindowObjectState.NotInitialized;
			windows.Add(window);
			return window;
		}

		internal static WindowBase ShowInstance(WindowBase window, Action<WindowBase> onInstance, AttachItem item, Action<WindowBase> onParametersPass, Action<WindowBase> onShown, object[] parameters) {
			if (window == null) return null;
			if (windows.Contains(window) == false) windows.Add(window);
			if (window.events.windowType == null) window.events.windowType = window.GetType();
			window.events.backButtonBehaviour.window = window;

			if (onShowValidation != null) {
				foreach (Func<WindowBase, bool> validate in onShowValidation.GetInvocationList()) {
					if (validate(window) == false) {
						if (window.initialized == false) DestroyWindow(window);
						return null;
					}
				}
			}

			if (window.gameObject.activeSelf == false) window.gameObject.SetActive(true);
			window.attachItem = item;
			if (onInstance != null) onInstance.Invoke(window);

			// Parameters first (the game's OnPreInit reads what they set), then the one-time init.
			if (onParametersPass != null) {
				onParametersPass.Invoke(window);
			} else if (parameters != null && parameters.Length > 0) {
				PassParameters(window, parameters);
			} else {
				window.OnEmptyPass();
			}

			if (window.initialized == false) InitWindow(window);

			BeginShow(window, onShown);
			return window;
		}

		private static void InitWindow(WindowBase window) {
			window.currentState = WindowObjectState.Initializing;
			window.OnPreInit();
			// The window's own elements (blank children of its serialized fields) take the life cycle too.
			var found = new List<WindowObjectElement>();
			WindowObjectElement.CollectElementsUnder(window.transform, found, null);
			for (int i = 0; i < found.Count; ++i) {
				var element = found[i];
				if (element is WindowLayout) continue;
				if (element is WindowModule module && window.modules.Contains(module) == false) window.modules.Add(module);
				element.SetupInternal(window, null);
				if (window.rootElements.Contains(element) == false) window.rootElements.Add(element);
			}
			window.initialized = true;
			window.ForEachRoot(x => x.DoInit());
			window.OnInit();
			window.OnWindowLayoutComplete();
			window.events.RaiseAll(WindowEventType.OnInit);
			if (window.currentState == WindowObjectState.Initializing) window.currentState = WindowObjectState.Initialized;
		}

		/// <summary>Calls the window's OnParametersPass whose parameter list fits the values.</summary>
		private static void PassParameters(WindowBase window, object[] parameters) {
			var methods = window.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			MethodInfo best = null;
			object[] bestArgs = null;
			foreach (var m in methods) {
				if (m.Name != "OnParametersPass" || m.IsGenericMethodDefinition == true) continue;
				var args = FitArguments(m.GetParameters(), parameters);
				if (args == null) continue;
				if (best == null || m.GetParameters().Length == parameters.Length) {
					best = m;
					bestArgs = args;
				}
			}
			if (best == null) {
				Debug.LogWarning(string.Format("[WindowSystem] {0}: no OnParametersPass takes ({1} values)", window.GetType().Name, parameters.Length));
				window.OnEmptyPass();
				return;
			}
			best.Invoke(window, bestArgs);
		}

		private static object[] FitArguments(ParameterInfo[] ps, object[] values) {
			var result = new object[ps.Length];
			int vi = 0;
			for (int pi = 0; pi < ps.Length; ++pi) {
				var p = ps[pi];
				var isParams = pi == ps.Length - 1 && p.ParameterType.IsArray && p.GetCustomAttribute<ParamArrayAttribute>() != null;
				if (isParams == true) {
					var elementType = p.ParameterType.GetElementType();
					if (vi == values.Length - 1 && (values[vi] == null || p.ParameterType.IsInstanceOfType(values[vi]))) {
						result[pi] = values[vi++];
						continue;
					}
					var rest = Array.CreateInstance(elementType, values.Length - vi);
					for (int k = 0; vi < values.Length; ++vi, ++k) {
						if (Fits(elementType, values[vi]) == false) return null;
						rest.SetValue(values[vi], k);
					}
					result[pi] = rest;
					continue;
				}
				if (vi < values.Length) {
					if (Fits(p.ParameterType, values[vi]) == false) return null;
					result[pi] = values[vi++];
				} else if (p.HasDefaultValue == true) {
					result[pi] = p.DefaultValue;
				} else {
					return null;
				}
			}
			return vi == values.Length ? result : null;
		}

		private static bool Fits(Type type, object value) {
			if (value == null) return type.IsValueType == false || Nullable.GetUnderlyingType(type) != null;
			return type.IsInstanceOfType(value);
		}

		private static void BeginShow(WindowBase window, Action<WindowBase> onShown) {
			if (window.currentState == WindowObjectState.Showing || window.currentState == WindowObjectState.Shown) {
				history.Remove(window);
				history.Add(window);
				if (onShown != null) onShown.Invoke(window);
				return;
			}
			window.currentState = WindowObjectState.Showing;
			window.activeState = ActiveState.Active;
			history.Remove(window);
			history.Add(window);
			var version = ++window.showVersion;
			window.showWaitCounter = 0;
			window.showBeginDone = false;
			var parameters = AppearanceParameters.Default().ReplaceCallback(() => {
				--window.showWaitCounter;
				TryEndShow(window, version, onShown);
			});
			SendActiveStates(window);
			window.OnShowBegin(parameters);
			window.ForEachRoot(x => x.DoWindowShowBegin(parameters));
			window.events.RaiseAll(WindowEventType.OnShowBegin);
			events.Raise(window, WindowEventType.OnShowBegin);
			if (onWindowOpened != null) onWindowOpened.Invoke(window);
			window.showBeginDone = true;
			TryEndShow(window, version, onShown);
		}

		private static void TryEndShow(WindowBase window, int version, Action<WindowBase> onShown) {
			if (window == null || window.showVersion != version || window.showBeginDone == false || window.showWaitCounter > 0) return;
			window.showBeginDone = false;
			// Ends on the next frame, as the show animation would.
			GetInstance().StartCoroutine(EndShowNextFrame(window, version, onShown));
		}

		private static IEnumerator EndShowNextFrame(WindowBase window, int version, Action<WindowBase> onShown) {
			yield return null;
			if (window == null || window.showVersion != version || window.currentState != WindowObjectState.Showing) yield break;
			window.currentState = WindowObjectState.Shown;
			window.OnShowEnd();
			window.ForEachRoot(x => x.DoWindowShowEnd());
			window.events.RaiseAll(WindowEventType.OnShowEnd);
			events.Raise(window, WindowEventType.OnShowEnd);
			window.OnShowEndLate();
			window.events.RaiseAll(WindowEventType.OnShowEndLate);
			if (onShown != null) onShown.Invoke(window);
		}
		#endregion

		#region Hide and clean
		internal static void HideInstance(WindowBase window, AppearanceParameters parameters) {
			window.currentState = WindowObjectState.Hiding;
			var version = ++window.hideVersion;
			++window.showVersion;
			window.OnHideBegin();
			window.ForEachRoot(x => x.DoWindowHideBegin());
			window.events.RaiseAll(WindowEventType.OnHideBegin);
			events.Raise(window, WindowEventType.OnHideBegin);
			SendActiveStates(null);
			if (parameters.immediately == true) {
				EndHide(window, version);
				parameters.Call();
			} else {
				GetInstance().StartCoroutine(EndHideNextFrame(window, version, parameters));
			}
		}

		private static IEnumerator EndHideNextFrame(WindowBase window, int version, AppearanceParameters parameters) {
			if (parameters.delay > 0f) yield return new WaitForSeconds(parameters.delay);
			yield return null;
			EndHide(window, version);
			parameters.Call();
		}

		private static void EndHide(WindowBase window, int version) {
			if (window == null || window.hideVersion != version || window.currentState != WindowObjectState.Hiding) return;
			window.currentState = WindowObjectState.Hidden;
			window.activeState = ActiveState.None;
			window.sentActive = false;
			history.Remove(window);
			window.OnHideEnd();
			window.ForEachRoot(x => x.DoWindowHideEnd());
			window.events.RaiseAll(WindowEventType.OnHideEnd);
			events.Raise(window, WindowEventType.OnHideEnd);
			window.OnHideEndLate();
			window.events.RaiseAll(WindowEventType.OnHideEndLate);
			events.Raise(window, WindowEventType.OnHideEndLate);
			window.RunHideCallbacks();
			if (window != null && window.currentState == WindowObjectState.Hidden) window.gameObject.SetActive(false);
		}

		private static List<WindowBase> ToExceptList(object except) {
			var result = new List<WindowBase>();
			if (except is WindowBase w) result.Add(w);
			else if (except is IEnumerable<WindowBase> list) foreach (var x in list) if (x != null) result.Add(x);
			return result;
		}

		/// <summary>Hides every shown window but the ones given (a window or a list of windows), then calls back.</summary>
		public static void HideAll(object except = null, Action callback = null) {
			HideAllInternal(ToExceptList(except), false, callback);
		}

		public static void HideAll(Action callback) { HideAll(null, callback); }

		/// <summary>Hides every window but the ones given, destroys the hidden ones, then calls back.</summary>
		public static void HideAllAndClean(object except, Action callback = null, bool destroy = true, bool immediately = false) {
			HideAllInternal(ToExceptList(except), true, callback);
		}

		public static void HideAllAndClean(Action callback = null, bool destroy = true, bool immediately = false) {
			HideAllAndClean(null, callback, destroy, immediately);
		}

		/// <summary>A window kept by a clean: its preferences say dontDestroyOnClean (an overlay that lives through HideAllAndClean and Clean).</summary>
		private static bool KeptByClean(WindowBase w) {
			return w.preferences != null && w.preferences.dontDestroyOnClean == true;
		}

		private static void HideAllInternal(List<WindowBase> except, bool clean, Action callback) {
			var toHide = new List<WindowBase>();
			foreach (var w in windows.ToArray()) {
				if (w == null || except.Contains(w) == true || (clean == true && KeptByClean(w) == true)) continue;
				var state = w.GetState();
				if (state == WindowObjectState.Showing || state == WindowObjectState.Shown || state == WindowObjectState.Hiding) toHide.Add(w);
			}
			var pending = toHide.Count + 1;
			Action done = () => {
				if (--pending > 0) return;
				if (clean == true) {
					foreach (var w in windows.ToArray()) {
						if (w == null || except.Contains(w) == true || KeptByClean(w) == true) continue;
						var state = w.GetState();
						if (state == WindowObjectState.Showing || state == WindowObjectState.Shown) continue;
						DestroyWindow(w);
					}
				}
				if (callback != null) callback.Invoke();
			};
			foreach (var w in toHide) {
				if (w.currentState == WindowObjectState.Hiding) w.HideInternal(done, AppearanceParameters.Default());
				else w.HideInternal(done, AppearanceParameters.Default().ReplaceImmediately(true));
			}
			done();
		}

		/// <summary>Destroys every hidden window (or every window, forced).</summary>
		public static void Clean(bool forced = false) {
			foreach (var w in windows.ToArray()) {
				if (w == null || (forced == false && KeptByClean(w) == true)) continue;
				var state = w.GetState();
				if (forced == false && (state == WindowObjectState.Showing || state == WindowObjectState.Shown)) continue;
				DestroyWindow(w);
			}
		}

		public static void CleanWindow(WindowBase window, bool forced = false, Action callback = null) {
			if (window != null) DestroyWindow(window);
			if (callback != null) callback.Invoke();
		}

		private static void DestroyWindow(WindowBase window) {
			windows.Remove(window);
			history.Remove(window);
			functions.Remove(window);
			events.Forget(window);
			if (window == null) return;
			if (window.initialized == true) {
				window.currentState = WindowObjectState.Deinitializing;
				window.ForEachRoot(x => x.DoDeinit());
				window.OnDeinit(null);
				window.events.RaiseAll(WindowEventType.OnDeinit);
				window.initialized = false;
			}
			window.currentState = WindowObjectState.NotInitialized;
			Object.Destroy(window.gameObject);
		}
		#endregion

		#region Lists and history
		/// <summary>Every live window (shown or hidden).</summary>
		public static List<WindowBase> GetCurrentList() { windows.RemoveAll(x => x == null); return new List<WindowBase>(windows); }

		/// <summary>The shown windows, in the order they were shown.</summary>
		public static List<WindowBase> GetActiveWindows() { history.RemoveAll(x => x == null); return new List<WindowBase>(history); }

		public static List<WindowBase> GetHistory() { return GetActiveWindows(); }

		public static WindowBase GetCurrentWindow() {
			for (int i = history.Count - 1; i >= 0; --i) {
				var w = history[i];
				if (w != null && w.preferences.addInHistory == true) return w;
			}
			return null;
		}

		public static WindowBase GetTopWindow() {
			for (int i = history.Count - 1; i >= 0; --i) if (history[i] != null) return history[i];
			return null;
		}

		public static WindowBase GetWindow(Func<WindowBase, bool> filter) {
			foreach (var w in windows) if (w != null && filter(w) == true) return w;
			return null;
		}

		public static List<WindowBase> GetWindows(Func<WindowBase, bool> filter = null) {
			var result = new List<WindowBase>();
			foreach (var w in windows) if (w != null && (filter == null || filter(w) == true)) result.Add(w);
			return result;
		}

		public static T FindOpened<T>() where T : WindowBase { return FindOpened<T>(null, true); }

		/// <summary>The last shown window of type T (or any live one, with checkVisibility false) that the filter accepts.</summary>
		public static T FindOpened<T>(Func<T, bool> filter, bool checkVisibility = true) where T : WindowBase {
			for (int i = history.Count - 1; i >= 0; --i) {
				if (history[i] is T t && t != null && (filter == null || filter(t) == true)) return t;
			}
			if (checkVisibility == false) {
				for (int i = windows.Count - 1; i >= 0; --i) {
					if (windows[i] is T t && t != null && (filter == null || filter(t) == true)) return t;
				}
			}
			return null;
		}

		/// <summary>The source (a registered source or a live instance) of a window type; made when there is none.</summary>
		public static T GetSource<T>() where T : WindowBase {
			if (sources.TryGetValue(typeof(T), out var source) == true && source != null) return (T)source;
			var opened = FindOpened<T>(null, false);
			if (opened != null) return opened;
			var created = (T)CreateFrom(typeof(T), WindowPrefabs.Find(WindowPrefabs.WINDOWS, typeof(T)) as WindowBase);
			created.gameObject.SetActive(false);
			created.currentState = WindowObjectState.Hidden;
			return created;
		}

		/// <summary>Registers a source window; later shows of its type are made from it.</summary>
		public static void RegisterWindow(WindowBase source) {
			if (source == null) return;
			sources[source.GetType()] = source;
		}

		public static void AddToHistory(WindowBase window, WindowObjectState state) {
			if (window == null) return;
			history.Remove(window);
			history.Add(window);
		}

		public static void RemoveFromHistory(WindowBase window) { history.Remove(window); }

		public static void RefreshHistory() { history.RemoveAll(x => x == null || x.GetState() == WindowObjectState.Hidden); }

		public static WindowSystemEvents GetEvents() { return events; }

		internal static void RaiseEvent(WindowObject obj, WindowEventType eventType) { events.Raise(obj, eventType); }

		/// <summary>
		/// Active states: the window shown last is the active one,
		/// the others shown under it are inactive (OnWindowActive/OnWindowInactive to the window and its
		/// elements, on a change). shown: the window now shown, else (a window hides) the last shown one of
		/// the history takes over.
		/// </summary>
		private static void SendActiveStates(WindowBase shown) {
			var open = history.Where(x => x != null && (x.currentState == WindowObjectState.Showing || x.currentState == WindowObjectState.Shown)).ToList();
			var top = shown != null ? shown : open.LastOrDefault();
			foreach (var other in open) {
				if (other != top && other.sentActive == true) SendInactiveStateByWindow(other);
			}
			if (top != null && top.sentActive == false) SendActiveStateByWindow(top);
		}

		public static void SendActiveStateByWindow(WindowBase window) {
			if (window == null) return;
			window.activeState = ActiveState.Active;
			window.sentActive = true;
			window.OnWindowActive();
			window.ForEachRoot(x => x.DoWindowActive());
		}

		public static void SendInactiveStateByWindow(WindowBase window) {
			if (window == null) return;
			window.activeState = ActiveState.Inactive;
			window.sentActive = false;
			window.OnWindowInactive();
			window.ForEachRoot(x => x.DoWindowInactive());
		}
		#endregion

		#region Flow: default windows, transitions, functions
		/// <summary>Shows the flow's default windows (WindowSystemFlow.SetDefaults / SetStart).</summary>
		public static void ShowDefault(params object[] parameters) {
			WindowSystemFlow.ShowDefault(parameters);
		}

		/// <summary>Shows the flow's start window.</summary>
		public static void ShowRoot() { WindowSystemFlow.ShowStart(); }

		public static void SetDefaultsForRuntime(WindowBase window) {
			if (window != null) WindowSystemFlow.SetDefaultsForRuntime(window.GetType());
		}

		public static void OnDoTransition(int screenIndex, int screenIndex2, int index, bool hide) {
			WindowSystemFlow.RecordTransition(screenIndex, screenIndex2, index, hide);
			onTransition.Invoke(screenIndex, screenIndex2, index, hide);
		}

		public static void RegisterFunctionCallback(WindowBase window, Action<int> callback) {
			if (window == null) return;
			functions[window] = callback;
		}

		public static void RegisterFunctionCallback(IFunctionIteration window, Action<int> callback) {
			RegisterFunctionCallback(window as WindowBase, callback);
		}

		/// <summary>Returns from a flow function: runs the callback registered for the window (kept only when reusable).</summary>
		public static void CallFunction(WindowBase window, bool reusable = false) {
			if (window == null) return;
			if (functions.TryGetValue(window, out var callback) == false) return;
			if (reusable == false) functions.Remove(window);
			var index = window.attachItem != null ? window.attachItem.index : -1;
			if (callback != null) callback.Invoke(index);
		}

		public static void CallFunction(IFunctionIteration window, bool reusable = false) { CallFunction(window as WindowBase, reusable); }

		/// <summary>A function's window that hides itself for the next one (its flow goes on there) hands the function's return on to it.</summary>
		internal static void PassFunction(WindowBase from, WindowBase to) {
			if (from == null || to == null || from == to || functions.ContainsKey(to)) return;
			if (functions.TryGetValue(from, out var callback) == false) return;
			functions.Remove(from);
			functions[to] = callback;
		}

		public static void RemoveFunction(WindowBase window) { if (window != null) functions.Remove(window); }
		#endregion

		#region Manual events
		public static void SendManualEvent<T>(T data, bool onlyActive = true) {
			foreach (var w in windows.ToArray()) {
				if (w == null) continue;
				if (onlyActive == true && w.IsVisible() == false) continue;
				w.OnManualEvent<T>(data);
				w.ForEachRoot(x => x.DoManualEvent<T>(data));
			}
		}

		/// <summary>Tells every window and component that the language changed.</summary>
		public static void SendLocalizationChanged() {
			foreach (var w in windows.ToArray()) {
				if (w == null) continue;
				w.OnLocalizationChanged();
				w.ForEachRoot(x => x.DoLocalizationChanged());
			}
		}
		#endregion

		#region Async loader
		/// <summary>The async loader draws nothing here: showing it runs the callback.</summary>
		public static void ShowAsyncLoader(Action callback = null) {
			if (callback != null) callback.Invoke();
		}

		public static void HideAsyncLoader() { }

		public static void SetAsyncLoaderState(bool state) { }

		#endregion

		#region Audio and platform
		public static void SetVolume(ClipType clipType, float value) { volumes[clipType] = Mathf.Clamp01(value); }

		public static float GetVolume(ClipType clipType) {
			return volumes.TryGetValue(clipType, out var v) == true ? v : 1f;
		}

		/// <summary>Nothing mutes the audio here.</summary>
		public static void AudioUnmute() { }

		public static RuntimePlatform GetCurrentRuntimePlatform() { return Application.platform; }
		#endregion

		#region Points
		private static Camera GetCamera(WindowObject obj) {
			var window = obj as WindowBase;
			if (window == null && obj is WindowObjectElement element) window = element.GetWindow();
			if (window != null && window.workCamera != null) return window.workCamera;
			return null;
		}

		public static Vector3 ConvertPoint(Vector3 point, WindowObject from, WindowObject to, bool toLocal = false) {
			var screen = ConvertPointWindowToScreen(point, from);
			var camera = GetCamera(to);
			if (camera == null) return screen;
			return camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		}

		/// <summary>A screen vector in the window's units, as the game's callers use it (a drag's delta): divided by the scale of the window's canvas.</summary>
		public static Vector2 ConvertPointScreenToWindow(Vector2 point, WindowObject window) {
			var canvas = window != null ? window.GetComponentInParent<Canvas>() : null;
			var scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
			return point / scale;
		}

		public static Vector2 ConvertPointWindowToScreen(Vector3 point, WindowObject window) {
			var camera = GetCamera(window);
			if (camera == null) return point;
			return camera.WorldToScreenPoint(point);
		}

		public static Vector3 ConvertPointWindowToUnityScreen(Vector3 point, WindowObject window) {
			return ConvertPointWindowToScreen(point, window);
		}

		public static Vector3 ConvertPointWindowToGLScreen(Vector3 point, WindowObject window) {
			Vector3 screen = ConvertPointWindowToScreen(point, window);
			return new Vector3(screen.x / Mathf.Max(1, Screen.width), screen.y / Mathf.Max(1, Screen.height), 0f);
		}

		public static Vector3 ConvertPointWindowToGLScreen(Transform transform, WindowObject window) {
			return ConvertPointWindowToGLScreen(transform.position, window);
		}
		#endregion

	}

}
