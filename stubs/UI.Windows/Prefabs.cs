// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Prefabs of windows and components, taken from Resources when the data holds one.
//
// The contract (the data files are written by whoever needs a view; see the Resources format in
// stubs/UnityEngine/Resources.cs):
// - A window of type T that WindowSystem makes with no source registered (Show<T>, flows,
//   GetSource<T>) is a copy of the prefab Resources "UI/Windows/<T.FullName>"
//   (src/Resources/UI/Windows/<T.FullName>.json) when there is one: a prefab GameObject whose root
//   holds the window component of exactly type T (with the serialized fields the code reads), and
//   children holding its containers and components. Without the file the window is a new object
//   with T, as before.
// - A component of type T that the framework makes with no fitting source (a layout component that
//   GetLayoutComponent makes, a list item when the list's source is not a T, a linker's component,
//   a layout's Load<T>, a module that GetModule<T> makes) is a copy of the prefab Resources "UI/Components/<T.FullName>" when there
//   is one (its root holds the component of exactly type T), else a new object with T.
// - In a window prefab, a container is a child with a WindowLayoutElement (that exact type) and its
//   "tag" (a LayoutTag name); GetLayoutContainer(tag) gives the first such container before making
//   one. A layout component is a WindowComponent that no other WindowComponent holds; its tag is
//   its own "tag" field when set, else the tag of the nearest container above it (None when there
//   is none). GetLayoutComponent<T>(tag) gives the first layout component of the prefab that is a T
//   with that tag before it makes one.
// - Everything else follows the engine's rules: fields left out keep their defaults, a reference to
//   an object of the prefab is {"$ref": "#Child/Path"}, and still-null Component fields get blank
//   parts (the blank-prefab rule), but a reference the data sets to null (None: one the code loads
//   or leaves out at run time) stays null.
using System;

namespace UnityEngine.UI.Windows {

	internal static class WindowPrefabs {

		public const string WINDOWS = "UI/Windows/";
		public const string COMPONENTS = "UI/Components/";

		/// <summary>The prefab's component of exactly the type, from Resources folder + type's full name; null when there is no such prefab.</summary>
		public static Component Find(string folder, Type type) {
			if (type == null) return null;
			var go = Resources.Load(folder + type.FullName) as GameObject;
			if (go == null) return null;
			var component = go.GetComponent(type);
			if (component == null || component.GetType() != type) {
				Debug.LogWarning(string.Format("[WindowSystem] Resources {0}{1} holds no {2} at its root: not used", folder, type.FullName, type.Name));
				return null;
			}
			return component;
		}

		/// <summary>A new component of the type under the parent: a copy of its prefab (UI/Components/) when there is one, else a new object with the type.</summary>
		public static WindowComponent MakeComponent(Type type, Transform parent) {
			var prefab = Find(COMPONENTS, type);
			WindowComponent result;
			if (prefab != null) {
				var copy = Object.Instantiate(prefab.gameObject);
				copy.SetActive(true);
				result = (WindowComponent)copy.GetComponent(type);
			} else {
				result = (WindowComponent)new GameObject(type.Name).AddComponent(type);
			}
			result.transform.SetParent(parent, false);
			return result;
		}

		/// <summary>The first container (a WindowLayoutElement of that exact type) with the tag under the window.</summary>
		public static WindowLayoutElement FindContainer(WindowBase window, LayoutTag tag) {
			foreach (var element in window.GetComponentsInChildren<WindowLayoutElement>(true)) {
				if (element.GetType() == typeof(WindowLayoutElement) && element.tag == tag) return element;
			}
			return null;
		}

		/// <summary>The first layout component under the window (held by no other component) that is a T with the tag.</summary>
		public static T FindComponent<T>(WindowBase window, LayoutTag tag) where T : class {
			foreach (var component in window.GetComponentsInChildren<WindowComponent>(true)) {
				if ((component is T) == false) continue;
				if (GetLayoutTag(window, component, out var found) == false || found != tag) continue;
				return component as T;
			}
			return null;
		}

		/// <summary>The component's layout tag (its own, else its container's); false when another component holds it.</summary>
		private static bool GetLayoutTag(WindowBase window, WindowComponent component, out LayoutTag tag) {
			tag = component.tag;
			var containerTag = LayoutTag.None;
			var containerFound = false;
			for (var t = component.transform.parent; t != null && t != window.transform; t = t.parent) {
				foreach (var element in t.GetComponents<WindowLayoutElement>()) {
					if (element is WindowComponent) return false;
					if (containerFound == false) {
						containerFound = true;
						containerTag = element.tag;
					}
				}
			}
			if (tag == LayoutTag.None) tag = containerTag;
			return true;
		}

	}

}
