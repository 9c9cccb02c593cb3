// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// WindowSystemInput (pointer and key events, selection, wait-for-click) and WindowSystemInputModule.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows.Components;

namespace UnityEngine.UI.Windows {

	public static class WindowSystemInput {

		public static readonly ComponentEvent onAnyPointerDown = new ComponentEvent();
		public static readonly ComponentEvent onAnyKeyDown = new ComponentEvent();
		public static readonly ComponentEvent<int> onPointerDown = new ComponentEvent<int>();
		public static readonly ComponentEvent<int> onPointerUp = new ComponentEvent<int>();

		private class WaitItem {
			public IInteractableComponent element;
			public List<IInteractableComponent> allowed;
			public Action callback;
		}

		private static readonly List<WaitItem> waiting = new List<WaitItem>();
		private static readonly List<Type> windowsWaitingForClicks = new List<Type>();
		private static IInteractableComponent selected;
		private static Vector2 pointerPosition;

		/// <summary>Reads the engine's input once a frame (WindowSystem.Update) and raises the events.</summary>
		internal static void PollInput() {
			pointerPosition = Input.mousePosition;
			if (Input.GetMouseButtonDown(0) == true) RaisePointerDown(-1);
			if (Input.GetMouseButtonUp(0) == true) RaisePointerUp(-1);
			if (Input.anyKeyDown == true && Input.GetMouseButtonDown(0) == false) RaiseAnyKeyDown();
		}

		/// <summary>A pointer (mouse button or touch) went down: raises onPointerDown and onAnyPointerDown.</summary>
		public static void RaisePointerDown(int id = -1) {
			onPointerDown.Invoke(id);
			onAnyPointerDown.Invoke();
		}

		public static void RaisePointerUp(int id = -1) { onPointerUp.Invoke(id); }

		public static void RaiseAnyKeyDown() {
			onAnyKeyDown.Invoke();
			onAnyPointerDown.Invoke();
		}

		public static Vector2 GetPointerPosition() { return pointerPosition; }
		public static int GetScrollSensitivity() { return 10; }

		public static void Select(IInteractableComponent component) {
			if (selected == component) return;
			if (selected != null) selected.SetHoverExit();
			selected = component;
			if (selected != null) selected.SetHoverEnter();
		}

		public static void Deselect(IInteractableComponent component) {
			if (component == null || selected != component) return;
			selected.SetHoverExit();
			selected = null;
		}

		public static IInteractableComponent GetSelected() { return selected; }

		#region Wait for click on element
		/// <summary>Waits for the player's click on the element (other clicks in the registered windows are refused meanwhile), then calls back.</summary>
		public static void WaitForClickOnElement(IInteractableComponent element, Action callback) {
			WaitForClickOnElement(element, null, callback);
		}

		public static void WaitForClickOnElement(IInteractableComponent element, List<IInteractableComponent> allowed, Action callback) {
			if (element == null) return;
			waiting.Add(new WaitItem() { element = element, allowed = allowed, callback = callback });
		}

		public static bool HasWaitForClickOnElement() { return waiting.Count > 0; }

		/// <summary>True when a click on the element is awaited (the guide's highlighted element).</summary>
		internal static bool IsAwaited(IInteractableComponent element) {
			foreach (var item in waiting) if (item.element == element) return true;
			return false;
		}

		public static void RegisterWindowsWaitingForClicks(params Type[] windowTypes) {
			if (windowTypes == null) return;
			foreach (var t in windowTypes) if (t != null && windowsWaitingForClicks.Contains(t) == false) windowsWaitingForClicks.Add(t);
		}

		public static void ResetWindowsWaitingForClicks() {
			waiting.Clear();
			windowsWaitingForClicks.Clear();
		}

		/// <summary>While a click is awaited, a click elsewhere in a registered window is refused.</summary>
		internal static bool IsClickAllowed(IInteractableComponent element) {
			if (waiting.Count == 0) return true;
			var window = element.GetWindow();
			if (window == null || windowsWaitingForClicks.Contains(window.GetType()) == false) return true;
			foreach (var item in waiting) {
				if (item.element == element) return true;
				if (item.allowed != null && item.allowed.Contains(element) == true) return true;
			}
			return false;
		}

		internal static void OnElementClicked(IInteractableComponent element) {
			for (int i = 0; i < waiting.Count; ++i) {
				var item = waiting[i];
				if (item.element != element) continue;
				waiting.RemoveAt(i);
				if (item.callback != null) item.callback.Invoke();
				return;
			}
		}
		#endregion

		internal static void ResetState() {
			waiting.Clear();
			windowsWaitingForClicks.Clear();
			selected = null;
		}

	}

	/// <summary>The window system's input module (the game derives its mouse, touch and pad modules from it).</summary>
	public abstract class WindowSystemInputModule : BaseInputModule {

		/// <summary>The last raycast of the pointer (-1: the mouse): nothing is raycast here, so none hit.</summary>
		public virtual RaycastResult GetCurrentRaycast(int id = -1) {
			return default(RaycastResult);
		}

	}

}
