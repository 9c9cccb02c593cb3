/*
 * Turns control points into a Catmull-Rom polyline and maps a distance along it to a position. The
 * editor can also project its nodes to screen space. Per-node lengths and the total length are
 * computed in Recalculate and reused by every lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ME;
using BRINOLIO.UI.EditorTools.EditorHUD;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Modules.Environment {
	public class SkillsSpline {
		const int BETWEEN_NODE_COUNT = 10;
		
		readonly List<Vector2> screenPoints = new List<Vector2> ();

		public SkillsSpline () {}

		public float length;
		public Vector2[] points;
		public float[] segmentsLength;
		List<Vector2> nodes;
		float[] nodesLength;

		public void SetPoints (Vector2[] points, bool loop) {
			this.points = points.ToArray ();
			this.loop = loop;
			// With fewer than two points no polyline is built.
			if (this.points.Length <= 1) {
				return;
			}
			this.Recalculate ();
		}

		public void Recalculate () {
			this.nodes = BRINOLIO.Interpolate.NewCatmullRom (this.points, out this.segmentsLength, BETWEEN_NODE_COUNT, this.loop);

			this.length = 0f;
			this.nodesLength = new float[this.nodes.Count];
			for (int i = 1; i < this.nodes.Count; ++i) {
				// Each entry holds the length of the segment that starts at that node, so the last
				// entry stays 0. Vector2 converts to Vector3 with z at 0, giving the planar
				// distance.
				length += this.nodesLength[i - 1] = Vector3.Distance (this.nodes[i], this.nodes[i - 1]);
			}
		}

		public List<Vector2> GetNodes () {
			return this.nodes;
		}

		public float GetProgress (float currentDistance) {
			return currentDistance / length;
		}

		public Vector2 Interpolate (float progress) {
			if (this.nodes == null) {
				this.Recalculate ();
			}
			return this.InterpolateByDistance (progress * length);
		}

		List<Vector2>.Enumerator enumerator;

		public Vector2 InterpolateByDistance (float currentDistance) {
			if (this.nodes == null) {
				this.Recalculate ();
			}

			this.enumerator = this.nodes.GetEnumerator ();
			this.enumerator.MoveNext ();
			Vector2 from = this.enumerator.Current, to;
			float totalDistance = 0f, prevDistance = 0f;
			int currentNodePosition = 0;

			Vector2 result = Vector2.zero;

			// Walks the segments until the running length reaches the distance. Example: segment
			// lengths 3 and 4 with distance 5 give k = (5 - 3) / 4 = 0.5, the middle of the second
			// segment. A distance past the total length finds no segment and returns Vector2.zero.
			while (this.enumerator.MoveNext () == true) {
				to = this.enumerator.Current;

				totalDistance += this.nodesLength[currentNodePosition];

				if (totalDistance >= currentDistance) {
					float diffLength = totalDistance - prevDistance;
					float currDistance = currentDistance - prevDistance;
					float k = currDistance / diffLength;
					
					result = Vector2.Lerp (from, to, k);
					break;
				}
				prevDistance = totalDistance;
				from = to;
				currentNodePosition++;
			}
			
			return result;
		}

		bool loop;

		public void Draw () {
		}

		public void Invalidate (EditorHUDScreen editorScreen) {
			if (this.nodes == null) {
				return;
			}

			var size = this.nodes.Count;
			// The buffer is resized only when the node count changes.
			if (this.screenPoints.Count != size) {
				this.screenPoints.Clear ();
				if (size > 0) {
					this.screenPoints.AddRange (Enumerable.Repeat (Vector2.zero, size));
				}
			}
			for (int i = 0; i < size; ++i) {
				this.screenPoints[i] = WindowSystem.ConvertPointWindowToGLScreen (this.nodes[i], editorScreen).XY ();
			}
		}
	}
}
