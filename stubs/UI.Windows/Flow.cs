// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// The flow: WindowSystemFlow.DoFlow (what the generated Flow* methods call), FlowSystem's attach
// items, WindowRoutes (the routes out of a flow function), the start and default windows, and the
// flow's attributes.
using System;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace UnityEngine.UI.Windows {

	/// <summary>The routes out of a flow function: the function's window and the index it ended with.</summary>
	public class WindowRoutes {

		public IFunctionIteration window;
		public int index;

		public WindowRoutes(IFunctionIteration window, int index) {
			this.window = window;
			this.index = index;
		}

		public virtual WindowBase GetWindow() { return this.window as WindowBase; }

		public virtual void Hide() { this.Hide(null, null); }
		public virtual void Hide(AttachItem target) { this.Hide(null, target); }

		/// <summary>Hides the function's window, then calls back (at once when there is no window to hide).</summary>
		public virtual void Hide(Action onComplete, AttachItem target = null) {
			var w = this.window as WindowBase;
			if (w == null) {
				if (onComplete != null) onComplete.Invoke();
				return;
			}
			w.Hide(onComplete, target);
		}

	}

	/// <summary>
	/// The flow: shows a window by a flow link and hides the window it comes from where asked.
	/// The start window and the default windows are registered here by the program that starts the
	/// game: WindowSystemFlow.SetStart&lt;MainLoaderScreen&gt;() then WindowSystemFlow.ShowStart().
	/// </summary>
	public static class WindowSystemFlow {

		public struct Transition {
			public int screenIndex;
			public int fromId;
			public int toId;
			public bool hide;
		}

		private static Type startWindow;
		private static readonly List<Type> defaultWindows = new List<Type>();
		private static readonly List<Type> runtimeDefaults = new List<Type>();
		private static readonly List<Transition> transitions = new List<Transition>();

		/// <summary>Sets the flow's start window (and makes it the default window when none is set).</summary>
		public static void SetStart<T>() where T : WindowBase { SetStart(typeof(T)); }

		public static void SetStart(Type windowType) { startWindow = windowType; }


		/// <summary>Sets the flow's default windows (what ShowDefault shows).</summary>
		public static void SetDefaults(params Type[] windowTypes) {
			defaultWindows.Clear();
			if (windowTypes != null) defaultWindows.AddRange(windowTypes);
		}


		internal static void SetDefaultsForRuntime(Type windowType) {
			runtimeDefaults.Clear();
			runtimeDefaults.Add(windowType);
		}

		/// <summary>Shows the start window (made by type, its whole life cycle runs).</summary>
		public static WindowBase ShowStart(params object[] parameters) {
			if (startWindow == null) {
				Debug.LogWarning("[WindowSystemFlow] No start window: call WindowSystemFlow.SetStart<T>() first.");
				return null;
			}
			return ShowByType(startWindow, parameters);
		}

		/// <summary>Shows the default windows: those set for runtime by a screen, else the flow's defaults, else the start window.</summary>
		public static void ShowDefault(params object[] parameters) {
			var list = runtimeDefaults.Count > 0 ? runtimeDefaults : (defaultWindows.Count > 0 ? defaultWindows : null);
			if (list == null) {
				ShowStart(parameters);
				return;
			}
			foreach (var type in list.ToArray()) ShowByType(type, parameters);
		}

		public static WindowBase ShowByType(Type windowType, params object[] parameters) {
			return WindowSystem.ShowByType(windowType, parameters);
		}

		internal static void RecordTransition(int screenIndex, int fromId, int toId, bool hide) {
			transitions.Add(new Transition() { screenIndex = screenIndex, fromId = fromId, toId = toId, hide = hide });
			if (transitions.Count > 256) transitions.RemoveAt(0);
		}


		internal static void ResetState() {
			runtimeDefaults.Clear();
			transitions.Clear();
		}

		/// <summary>Shows T by the flow link from→to; hides the window it comes from when asked (after its hide, with hideWait).</summary>
		public static T DoFlow<T>(IFunctionIteration buttonFrom, int pageModelLinkId, int pageViewLinkId, bool hide, bool hideWait, Action<T> onParametersPassCall = null, Action<T> onInstance = null, bool async = false) where T : WindowBase {
			return DoFlowInternal<T>(buttonFrom as WindowBase, pageModelLinkId, pageViewLinkId, hide, hideWait, onParametersPassCall, onInstance);
		}

		/// <summary>The same with the names some generated screens use; window may be a window or the routes of a flow function (then the function's window is the one hidden).</summary>
		public static T DoFlow<T>(object window, int index, int routeIndex, bool hide, bool hideWait, Action<T> onParametersPass = null, Action<T> onCompleteCallFunction = null, bool async = false) where T : WindowBase {
			var from = window is WindowRoutes routes ? routes.window as WindowBase : window as WindowBase;
			return DoFlowInternal<T>(from, index, routeIndex, hide, hideWait, onParametersPass, onCompleteCallFunction);
		}

		private static T DoFlowInternal<T>(WindowBase from, int fromId, int toId, bool hide, bool hideWait, Action<T> onParametersPassCall, Action<T> onInstance) where T : WindowBase {
			var item = FlowSystem.GetAttachItem(fromId, toId);
			T result = null;
			if (hide == true && hideWait == true && from != null) {
				from.Hide(() => {
					result = WindowSystem.Show<T>(onInstance, item, onParametersPassCall);
					WindowSystem.PassFunction(from, result);
					WindowSystem.OnDoTransition(item.index, fromId, toId, hide);
				}, item);
				return result;
			}
			result = WindowSystem.Show<T>(onInstance, item, onParametersPassCall);
			if (hide == true) WindowSystem.PassFunction(from, result);
			WindowSystem.OnDoTransition(item.index, fromId, toId, hide);
			if (hide == true && from != null && from != result) from.Hide(item);
			return result;
		}

	}

}

namespace UnityEngine.UI.Windows.Plugins.Flow {

	public static class FlowSystem {

		/// <summary>The attach item (flow link) from a screen to a target.</summary>
		public static AttachItem GetAttachItem(int screenIndex, int index) {
			return new AttachItem(screenIndex, index);
		}

		public static void SetStart<T>() where T : WindowBase { WindowSystemFlow.SetStart<T>(); }
		public static WindowBase ShowStart() { return WindowSystemFlow.ShowStart(); }

	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class WindowPathAttribute : Attribute {
		public string path;
		public bool generateInspectorShortcut = true;
		public WindowPathAttribute() { }
		public WindowPathAttribute(string path) { this.path = path; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ComponentTypeAttribute : Attribute {
		public Type type;
		public ComponentTypeAttribute(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ComponentNameAttribute : Attribute {
		public string name;
		public ComponentNameAttribute(string name) { this.name = name; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ComponentPathAttribute : Attribute {
		public string path;
		public ComponentPathAttribute(string path) { this.path = path; }
	}

}
