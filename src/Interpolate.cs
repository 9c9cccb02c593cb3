using System.Collections.Generic;
using UnityEngine;

namespace BRINOLIO {
    /// <summary>
    /// Curve sampling for routes, skill splines and direction arrows: Catmull-Rom splines through
    /// control points and Bezier curves over control points, with an easing function for the
    /// curve parameter.
    /// </summary>
    public static class Interpolate {

        public enum EaseType {
            Linear,
        }

        /// <summary>
        /// Maps elapsed time over a duration to a value that goes from start to start + distance.
        /// </summary>
        public delegate float Function(float start, float distance, float elapsedTime, float duration);

        public static Function Ease(EaseType type) {

            switch (type) {
                default:
                    return Interpolate.Linear;
            }

        }

        static float Linear(float start, float distance, float elapsedTime, float duration) {

            if (elapsedTime > duration) elapsedTime = duration;
            return distance * (elapsedTime / duration) + start;

        }

        /// <summary>
        /// Samples the Catmull-Rom spline that passes through every point. Each segment between
        /// two control points gives its start point and slices nodes inside it; the last point
        /// ends the list (with loop, the spline closes back to the first point). The ends of an
        /// open spline use the end points themselves as outer neighbours. segmentsLength holds the
        /// sampled length of each segment.
        /// </summary>
        public static List<Vector2> NewCatmullRom(Vector2[] points, out float[] segmentsLength, int slices, bool loop) {

            var nodes = new List<Vector2>();
            var count = points.Length;
            var segments = loop == true ? count : count - 1;
            if (segments < 0) segments = 0;
            segmentsLength = new float[segments];

            if (count == 0) return nodes;
            if (count == 1) {
                nodes.Add(points[0]);
                return nodes;
            }

            var steps = slices + 1;
            for (int i = 0; i < segments; ++i) {

                var p0 = Interpolate.GetPoint(points, i - 1, loop);
                var p1 = Interpolate.GetPoint(points, i, loop);
                var p2 = Interpolate.GetPoint(points, i + 1, loop);
                var p3 = Interpolate.GetPoint(points, i + 2, loop);

                var prev = p1;
                nodes.Add(p1);
                for (int j = 1; j <= steps; ++j) {

                    var node = Interpolate.CatmullRom(p0, p1, p2, p3, (float)j / steps);
                    segmentsLength[i] += Vector2.Distance(prev, node);
                    prev = node;
                    // The segment's end point is the next segment's start.
                    if (j < steps) nodes.Add(node);

                }

            }

            nodes.Add(loop == true ? points[0] : points[count - 1]);

            return nodes;

        }

        static Vector2 GetPoint(Vector2[] points, int index, bool loop) {

            var count = points.Length;
            if (loop == true) return points[((index % count) + count) % count];
            if (index < 0) return points[0];
            if (index >= count) return points[count - 1];
            return points[index];

        }

        static Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {

            var t2 = t * t;
            var t3 = t2 * t;
            return 0.5f * ((2f * p1) +
                           (p2 - p0) * t +
                           (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 +
                           (3f * p1 - p0 - 3f * p2 + p3) * t3);

        }

        /// <summary>
        /// Samples the Bezier curve of the control points at slices + 1 evenly eased steps, from
        /// the first point to the last one.
        /// </summary>
        public static IEnumerable<Vector2> NewBezier(Function ease, Vector2[] points, int slices) {

            var work = new Vector2[points.Length];
            for (int i = 0; i <= slices; ++i) {

                var t = slices > 0 ? ease(0f, 1f, i, slices) : 0f;
                yield return Interpolate.Bezier(points, work, t);

            }

        }

        static Vector2 Bezier(Vector2[] points, Vector2[] work, float t) {

            // de Casteljau: repeated linear blends of neighbouring points.
            System.Array.Copy(points, work, points.Length);
            for (int n = points.Length - 1; n > 0; --n) {
                for (int i = 0; i < n; ++i) {
                    work[i] = Vector2.LerpUnclamped(work[i], work[i + 1], t);
                }
            }
            return work[0];

        }

    }
}
