// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// UnityEngine.UI.Windows.Extensions: Cache (key to value maps filled from lists), the framework's
// ScrollRect, UIPolygon, UIMeshRenderer, Triangulator, marker interfaces, Tiny.Json; and the Audio plugin.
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

	/// <summary>A UI element that shows a mesh (kept; nothing drawn). It holds an empty mesh until one is set.</summary>
	public class UIMeshRenderer : MonoBehaviour {

		[NonSerialized] private Mesh meshInternal;

		public Mesh mesh {
			get {
				if (this.meshInternal == null) this.meshInternal = new Mesh();
				return this.meshInternal;
			}
			set { this.meshInternal = value; }
		}

	}

	/// <summary>Splits a simple polygon (its points in order, either winding) into triangles by ear clipping.</summary>
	public class Triangulator {

		private readonly Vector2[] points;

		public Triangulator(Vector2[] points) { this.points = points ?? new Vector2[0]; }

		/// <summary>Indices into the points, three per triangle.</summary>
		public int[] Triangulate() {
			var result = new List<int>();
			var n = this.points.Length;
			if (n < 3) return result.ToArray();
			// Work on a counter-clockwise order of the point indices.
			var ccw = this.SignedArea() > 0f;
			var left = new List<int>(n);
			for (int i = 0; i < n; ++i) left.Add(ccw == true ? i : n - 1 - i);
			var guard = 2 * left.Count;
			var k = 0;
			while (left.Count > 3 && guard-- > 0) {
				var c = left.Count;
				var a = left[(k + c - 1) % c];
				var b = left[k % c];
				var d = left[(k + 1) % c];
				if (this.IsEar(a, b, d, left) == true) {
					result.Add(a); result.Add(b); result.Add(d);
					left.RemoveAt(k % c);
					guard = 2 * left.Count;
				} else {
					++k;
				}
				k %= left.Count;
			}
			if (left.Count == 3) { result.Add(left[0]); result.Add(left[1]); result.Add(left[2]); }
			return result.ToArray();
		}

		private float SignedArea() {
			var area = 0f;
			for (int i = 0, j = this.points.Length - 1; i < this.points.Length; j = i++) {
				area += this.points[j].x * this.points[i].y - this.points[i].x * this.points[j].y;
			}
			return area * 0.5f;
		}

		private static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

		private bool IsEar(int a, int b, int c, List<int> left) {
			Vector2 pa = this.points[a], pb = this.points[b], pc = this.points[c];
			if (Cross(pa, pb, pc) <= Mathf.Epsilon) return false;
			for (int i = 0; i < left.Count; ++i) {
				var p = left[i];
				if (p == a || p == b || p == c) continue;
				var pp = this.points[p];
				if (Cross(pa, pb, pp) >= 0f && Cross(pb, pc, pp) >= 0f && Cross(pc, pa, pp) >= 0f) return false;
			}
			return true;
		}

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
