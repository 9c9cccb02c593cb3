// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Resource references over Resources (ResourceAuto, ResourceMono), the reference-counted loader
// (WindowSystemResources.LoadRefCounter / Unload) and Instantiator.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Windows {

	public interface ILoadableResource {
		ResourceBase GetResource();
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class ResourceParametersAttribute : Attribute {
		public ResourceAuto.ControlType controlType;
		public ResourceParametersAttribute(ResourceAuto.ControlType controlType = ResourceAuto.ControlType.None) { this.controlType = controlType; }
	}

	/// <summary>A reference to an asset by its Resources path (or a web/stream url).</summary>
	[Serializable]
	public class ResourceBase {

		public enum ControlType : byte { None = 0, Show = 1, Hide = 2, Init = 4, Deinit = 8 }

		/// <summary>The path Resources.Load takes.</summary>
		public string resourcesPath;
		/// <summary>The asset's project path (kept for messages).</summary>
		public string assetPath;
		public bool async;
		public ControlType controlType = ControlType.None;
		[NonSerialized] public string url;
		[NonSerialized] private Object loaded;

		public virtual bool IsValid() { return string.IsNullOrEmpty(this.resourcesPath) == false || string.IsNullOrEmpty(this.url) == false; }

		public virtual bool IsLoadable() { return string.IsNullOrEmpty(this.resourcesPath) == false; }

		/// <summary>Loads the asset from Resources (kept until Unload); null when there is none.</summary>
		public virtual T Load<T>() where T : Object {
			if (this.loaded is T cached && cached != null) return cached;
			if (string.IsNullOrEmpty(this.resourcesPath) == true) return null;
			var asset = Resources.Load<T>(this.resourcesPath);
			if (asset != null) this.loaded = asset;
			return asset;
		}

		public virtual void Load<T>(Action<T> onComplete, Action onFailed = null) where T : Object {
			var asset = this.Load<T>();
			if (asset != null) { if (onComplete != null) onComplete.Invoke(asset); }
			else if (onFailed != null) onFailed.Invoke();
		}

		public virtual void Unload() { this.loaded = null; }

		public override string ToString() { return this.resourcesPath ?? this.url ?? string.Empty; }

	}

	[Serializable]
	public class ResourceAuto : ResourceBase {

		public ResourceAuto() { }
		public ResourceAuto(string resourcesPath) { this.resourcesPath = resourcesPath; }

		/// <summary>A reference to an image on the web (loaded by no one here: it gives no image).</summary>
		public static ResourceAuto CreateWebRequest(string url) { return new ResourceAuto() { url = url }; }

		/// <summary>A reference to a file in the streaming assets.</summary>
		public static ResourceAuto CreateStreamRequest(string path) { return new ResourceAuto() { url = path }; }

	}

	[Serializable]
	public class ResourceMono : ResourceBase { }

	/// <summary>A sprite held as an asset of its own.</summary>
	public class SpriteReference : ScriptableObject {
		public Sprite sprite;
	}

	/// <summary>Loads assets of resource references with a count per asset; Unload lowers the count.</summary>
	public static class WindowSystemResources {

		private static readonly Dictionary<ResourceBase, int> counters = new Dictionary<ResourceBase, int>();

		public static void LoadRefCounter<T>(this ILoadableResource item, Action<T> onComplete, Action onFailed = null, bool async = false) where T : Object {
			var resource = item != null ? item.GetResource() : null;
			var asset = resource != null ? resource.Load<T>() : null;
			if (asset == null) {
				if (onFailed != null) onFailed.Invoke();
				return;
			}
			counters.TryGetValue(resource, out var count);
			counters[resource] = count + 1;
			if (onComplete != null) onComplete.Invoke(asset);
		}

		/// <summary>Loads the given resource's asset for the owner (counted), then calls back (onFailed when there is none).</summary>
		public static void LoadRefCounter<T>(object owner, ResourceBase resource, Action<T> onComplete, Action onFailed = null, bool async = false) where T : Object {
			var asset = resource != null ? resource.Load<T>() : null;
			if (asset == null) {
				if (onFailed != null) onFailed.Invoke();
				return;
			}
			counters.TryGetValue(resource, out var count);
			counters[resource] = count + 1;
			if (onComplete != null) onComplete.Invoke(asset);
		}

		public static void Unload(object owner, ResourceBase resource, bool unloadResources = true) {
			if (resource == null) return;
			if (counters.TryGetValue(resource, out var count) == true) {
				if (count <= 1) counters.Remove(resource);
				else counters[resource] = count - 1;
			}
			if (unloadResources == true && counters.ContainsKey(resource) == false) resource.Unload();
		}

		public static int GetCount(ResourceBase resource) {
			return resource != null && counters.TryGetValue(resource, out var count) == true ? count : 0;
		}

	}

	/// <summary>Makes and destroys copies of assets.</summary>
	public static class Instantiator {

		public static T Instantiate<T>(this T source, bool createInstance = true) where T : Object {
			if (source == null) return null;
			if (createInstance == false) return source;
			return Object.Instantiate(source);
		}

		public static void Destroy<T>(this T obj) where T : Object {
			if (obj == null) return;
			if (obj is Component c) Object.Destroy(c.gameObject);
			else Object.Destroy(obj);
		}

		public static void Destroy(Object obj, float delay) { Destroy(obj); }

	}

}

namespace UnityEngine.UI.Windows.Plugins.Resources {

	using System.IO;

	/// <summary>Resources kept in a local cache folder (under the persistent data path) with a server address for them.</summary>
	public static class Utilities {

		/// <summary>A reference to item id of a folder: its Resources path (folder/id by the local mask) and its server url (by the server mask).</summary>
		public static ResourceAuto GetResource(string folder, string id, string localMask, string serverPathMask, object parameters = null, bool cache = true) {
			var name = string.Format(string.IsNullOrEmpty(localMask) == true ? "{0}" : localMask, id);
			var result = new ResourceAuto(folder + "/" + name);
			if (string.IsNullOrEmpty(serverPathMask) == false) {
				try { result.url = string.Format(serverPathMask, id); } catch (FormatException) { result.url = serverPathMask; }
			}
			return result;
		}

		/// <summary>Writes an item's bytes into the local cache folder.</summary>
		public static void SaveResource(string folder, string id, byte[] bytes) {
			if (bytes == null) return;
			var dir = Path.Combine(Application.persistentDataPath, folder);
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(dir, id + ".png"), bytes);
		}

	}

}
