// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// UnityEngine.UI.Windows.Extensions: Cache (key to value maps filled from lists), the framework's
// ScrollRect, UIPolygon, marker interfaces, Tiny.Json; and the Audio plugin.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Windows.Extensions {

	public static class TransformExtensions {
		public static RectTransform AsRect(this Transform transform) { return transform as RectTransform; }
	}

	public interface IProjectDependency { }
	public interface IUnloadableItem { }

	/// <summary>An int-to-int map filled from a list (e.g. an item's index to its place in the array).</summary>
	public class Cache : Cache<int, int> { }

	/// <summary>A key-to-value map filled from a list with a key and a value function (item, index).</summary>
	public class Cache<TKey, TValue> {

		private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

		public virtual void Fill<T>(IEnumerable<T> list, Func<T, int, TKey> key, Func<T, int, TValue> value) {
			this.values.Clear();
			if (list == null) return;
			var i = 0;
			foreach (var item in list) {
				this.values[key(item, i)] = value(item, i);
				++i;
			}
		}

		public virtual TValue GetValue(TKey key) {
			return this.values.TryGetValue(key, out var v) == true ? v : default(TValue);
		}

		public virtual bool TryGetValue(TKey key, out TValue value) { return this.values.TryGetValue(key, out value); }
		public virtual bool IsEmpty() { return this.values.Count == 0; }
		public virtual void Clear() { this.values.Clear(); }

	}

	/// <summary>The framework's scroll rect: moves its content by a delta, to a position, or to show a child.</summary>
	public class ScrollRect : UnityEngine.UI.ScrollRect {

		public virtual void Move(Vector2 delta) {
			if (this.content != null) this.content.anchoredPosition += delta;
		}

		public virtual void MoveTo(Vector2 position) {
			if (this.content != null) this.content.anchoredPosition = position;
		}

		public virtual void ScrollReposition(RectTransform target) {
			if (this.content == null || target == null) return;
			var pos = this.content.anchoredPosition;
			pos.y = -target.anchoredPosition.y;
			this.content.anchoredPosition = pos;
		}

	}

	/// <summary>A polygon graphic (its points and fill kept; nothing drawn).</summary>
	public class UIPolygon : MonoBehaviour {
		public bool fill = true;
		public float thickness = 5f;
		public float[] VerticesDistances = new float[0];
		public float rotation;
	}

}

namespace UnityEngine.UI.Windows.Extensions.Tiny {

	/// <summary>JSON of plain objects (public fields), as the chat and user settings use it.</summary>
	public static class Json {

		public static string Encode(object value, bool prettyPrint = false) {
			return MiniJson.Serialize(value, prettyPrint);
		}

		public static T Decode<T>(string json) {
			return (T)MiniJson.Deserialize(json, typeof(T));
		}

	}

}

namespace UnityEngine.UI.Windows.Audio {

	public enum ClipType : byte { None = 0, Music = 1, SFX = 2 }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class AudioPopupAttribute : Attribute {
		public ClipType clipType;
		public AudioPopupAttribute(ClipType clipType) { this.clipType = clipType; }
	}

	/// <summary>A sound of a component (kept, no sound is played).</summary>
	[Serializable]
	public class Component {

		public ClipType clipType = ClipType.SFX;
		public int id;
		[NonSerialized] private int playCount;

		public virtual void Play() { ++this.playCount; }
		public virtual void Stop() { }
		public int GetPlayCount() { return this.playCount; }

	}

}
