/*
 * Builds a clamp region around a set of 2D points, each padded by pointRadius, and pulls any
 * position outside it back onto its border. The constructor picks a shape by input size: a circle
 * for one point, an ellipse with the two points as foci for two, and for more a convex hull found
 * by gift wrapping. That hull is pushed outward from its centroid and split into ZoneSegment
 * edges, each a shallow outward arc that owns the wedge of rays from the center through its ends.
 * FilterPoint dispatches on the stored vertex count. A force vector enlarges the allowed size, by
 * |force|²·pointRadius/2 for the circle and the arcs.
 */
using System.Collections.Generic;
using static BRINOLIO.Math;
using UnityEngine;
using System.Linq;

namespace BRINOLIO
{
    public class PointsZone
    {
        /// <summary>
        /// Hull vertices after the outward push. Their count picks the filter mode, and the list
        /// stays empty when the input had zero or one point.
        /// </summary>
        private LinkedList<Vector2> zone = new LinkedList<Vector2>();
        private readonly LinkedList<ZoneSegment> segments = new LinkedList<ZoneSegment>();
        
        /// <summary>
        /// One hull edge: an outward-bulging circular arc through its two ends, plus the wedge
        /// between rays from the zone center through those ends, which decides which edge handles a
        /// point.
        /// </summary>
        private class ZoneSegment
        {
            public float radius { get; private set; }
            public Line2D leftRay { get; private set; }
            public Line2D rightRay { get; private set; }
            public Vector2 circleCenter { get; private set; }
            public bool isValid { get; private set; }
            public Vector2 shapeCenter { get; private set; }
            public float stretchCoeff { get; private set; }

            /// <param name="p1">first point of segment</param>
            /// <param name="p2">second point of segment</param>
            /// <param name="center">zone center</param>
            public ZoneSegment(Vector2 p1, Vector2 p2, Vector2 center, float radius)
            {
                shapeCenter = center;
                
                var middle = (p1 + p2) / 2.0f;

                var line1 = new Line2D(p1, p2);
                
                // This is the edge length, not its square, and it scales the bulge below.
                var crossbarSqr = line1.direction.magnitude;

                
                line1.Rotate90DegressAntiClockwise();

                // направить ось на внешнюю сторону многоугольника, относительно его геометрического центра
                if (Vector2.Dot(line1.direction, middle - center) < 0)
                {
                    // Swapping the ends as well keeps the anticlockwise normal of p1→p2 pointing
                    // outward, so leftRay and rightRay bound the wedge in the orientation
                    // InSegment tests.
                    line1.direction = - line1.direction;
                    var a = p1;
                    p1 = p2;
                    p2 = a;
                }
                
                line1.Normalize();

                // Half the angle the edge subtends at the center, between 0 and π.
                var angle = Mathf.Acos(Vector2.Dot((middle - center).normalized, (p1 - center).normalized));

                // Bulge height is radius·length/500·angle/π. For example, radius 1, length 10 and
                // angle π/4 give 0.005.
                var middle2 = middle + line1.direction * Mathf.Lerp(0, radius * crossbarSqr/500.0f, angle/Mathf.PI);

                // The arc's circle passes through p1, middle2 and p2; its center is where the
                // perpendicular bisectors of the two chords cross.
                var line2 = new Line2D(p1, middle2);
                var line3 = new Line2D(middle2, p2);
                
                line2.Rotate90DegressClockwise();
                line3.Rotate90DegressClockwise();

                line2.origin = (p1 + middle2) / 2.0f;
                line3.origin = (p2 + middle2) / 2.0f;
                
                var param = line2.GetCrossParam(line3);

                // With no crossing parameter the segment keeps isValid false, so InSegment rejects
                // every point for it.
                if (float.IsNaN(param))
                    return;
                
                circleCenter = line2.GetPoint(param);
                this.radius = (circleCenter - p1).magnitude;
                
                leftRay = new Line2D(center, p1);
                rightRay = new Line2D(center, p2);

                // Dividing by this coefficient in StretchRadius makes the arc grow by
                // |force|²·pointRadius/2, the same absolute amount as the one-point circle.
                stretchCoeff = this.radius / radius;

                isValid = true;
            }
            
            /// <summary>
            /// True only for points right of leftRay and not right of rightRay, that is, inside
            /// this edge's wedge.
            /// </summary>
            public bool InSegment(Vector2 point)
            {
                if (!isValid)
                    return false;
                var ray1 = leftRay;
                return ray1.IsPointInRightSide(point) &&
                       !rightRay.IsPointInRightSide(point);
            }

            /// <summary>
            /// False tells the caller to try the next edge. True means this edge owns the point,
            /// whether it was left alone or moved.
            /// </summary>
            public bool FilterPoint(ref Vector2 point, Vector2 force)
            {
                if (!InSegment(point))
                    return false;

                var radius = StretchRadius(this.radius, force, stretchCoeff);

                if ((point - circleCenter).sqrMagnitude <= radius * radius)
                    return true;

                var line = new Line2D(shapeCenter, point);
                float a, b;
                // When the line from the shape center misses the stretched circle, or meets it
                // only behind the center, the point is projected radially from the arc's own
                // center onto that circle instead.
                if (!line.FindCircleIntersections(circleCenter, radius, out a, out b)
                    || (a < 0 && b < 0))
                {
                    line = new Line2D(circleCenter, point);
                    line.Normalize();
                    point = line.GetPoint(radius);
                    return true;
                }

                // With both crossings ahead, the nearer one is the arc side facing the point. With
                // one ahead and one behind, the one ahead is used.
                var param = a >= 0 && b >= 0 ? Mathf.Min(a, b) : Mathf.Max(a, b);
                point = line.GetPoint(param);
                
                return true;
            }
        }

        public PointsZone(List<Vector2> points, float pointRadius)
        {
            Init(points, pointRadius);            
        }

        /// <summary>
        /// Adds |force|²·radius/c/2. For example, radius 1, force (1,0) and c 1 give 1.5. For
        /// positive radius and c the result never shrinks.
        /// </summary>
        private static float StretchRadius(float radius, Vector2 force, float c = 1.0f)
        {
            return radius + force.sqrMagnitude * radius/c/2.0f;
        }

        /// <summary>
        /// For one point these are that point and pointRadius. For a polygon they are the pushed
        /// centroid and its distance to the nearest edge, a circle used as a quick accept.
        /// </summary>
        public Vector2 minCirclePosition { get; private set; }
        public float minCircleRadius { get; private set; }
        public float pointRadius { get; private set; }
        /// <summary>
        /// Distance between the two points plus twice the padding; only set when there are exactly
        /// two points.
        /// </summary>
        public float ellipseRadiusSum { get; private set; }

        private void Init(List<Vector2> points, float pointRadius)
        {
            // Empty input sets nothing, so filtering then runs the circle path with a zero center
            // and zero radius, which maps every point to the origin.
            if (points == null || !points.Any())
                return;
            this.pointRadius = pointRadius;
            var pointsN = points.Count;
            // One point returns before MakeZone and leaves zone empty, which FilterPoint's case 0
            // handles.
            if (pointsN == 1)
            {
                minCircleRadius = pointRadius;
                minCirclePosition = points.First();
                return;
            }
            
            if (pointsN == 2)
            {
                var t = (points[0] - points[1]).magnitude;
                ellipseRadiusSum = (t + 2.0f * this.pointRadius);
            }

            var poligon = CreatePoligonChain(points);
            
            MakeZone(poligon);
        }

        /// <summary>
        ///   <para>Билдинг выпуклой оболочки каждой точки.</para>
        /// </summary>
        private static LinkedList<Vector2> CreatePoligonChain(List<Vector2> points)
        {
            var pointsN = points.Count;
            // Up to three points are kept in input order. Otherwise gift wrapping runs: from the
            // start point, repeatedly take the first candidate that has no other point strictly to
            // its left, until the start comes round again.
            if (pointsN <= 3)
            {
                return new LinkedList<Vector2>(points);
            }
            
            // Despite the names this keeps the largest x, the first one on ties, which is a hull
            // vertex.
            var minIndex = 0;
            var min = points[0].x;
            for (int i = 1; i < points.Count; i++)
            {
                var x1 = points[i].x;
                if (min >= x1)
                    continue;
                minIndex = i;
                min = x1;
            }

            var chain = new LinkedList<Vector2>();

            var current = points[minIndex];
            var start = minIndex;
            var currentIndex = start;

            chain.AddFirst(current);
            
            var end = false;

            while (!end)
            {
                var lastP = points[currentIndex];
                for (int i = 0; i < points.Count; i++)
                {
                    if (i == currentIndex)
                        continue;
                    
                    var line = new Line2D(lastP, points[i]);
                    var linearIndepended = true;
                    
                    for (int j = 0; j < points.Count; j++)
                    {
                        if (j == currentIndex || j == i)
                            continue;
                        if (!line.IsPointOnTheLine(points[j]) && !line.IsPointInRightSide(points[j]))
                        {
                            linearIndepended = false;
                            break;
                        }
                    }

                    if (!linearIndepended)
                        continue;

                    // Reaching start again closes the chain without adding the start a second
                    // time.
                    end = i == start;

                    if (end)
                        break;
                    
                    currentIndex = i;
                    lastP = points[currentIndex];
                    chain.AddLast(lastP);
                    break;
                }
            }
            
            return chain;
        }

        private void MakeZone(LinkedList<Vector2> points)
        {
            Vector2 center = Vector2.zero;
            
            foreach (var p in points)
            {
                center += p;
            }

            center /= points.Count;

            // Each vertex moves pointRadius away from the centroid. This query is lazy and is
            // enumerated twice, once for the new centroid and once for zone.
            var normalPoints = points.Select(x =>
            {
                var dirLine = new Line2D(center, x);
                var dir = dirLine.direction.normalized;
                return x + dir * pointRadius;
            });

            center = Vector2.zero;
            
            foreach (var p in normalPoints)
            {
                center += p;
            }

            center /= points.Count;

            zone = new LinkedList<Vector2>(normalPoints);
            segments.Clear();

            var minCircleRadiusSqr = float.NaN;
            
            // The last vertex pairs with the first to close the ring.
            for (var p = zone.First; p != null; p = p.Next)
            {
                var next = p.Next;
                if (next == null)
                    next = zone.First;

                var segment = new ZoneSegment(p.Value, next.Value, center, pointRadius);
                
                segments.AddLast(segment);
                
                var line = new Line2D(p.Value, next.Value);
                
                // The smallest of these squared distances becomes the squared radius of the
                // quick-accept circle.
                var dist = line.GetSqrDistanceToPoint(center, true);
                
                if (float.IsNaN(minCircleRadiusSqr) || dist < minCircleRadiusSqr)
                    minCircleRadiusSqr = dist;
            }

            minCircleRadius = Mathf.Sqrt(minCircleRadiusSqr);
            minCirclePosition = center;
        }
        
        
        public Vector2 FilterPoint(Vector2 point, Vector2 force)
        {
            switch (zone.Count)
            {
                case 0:
                case 1: return FilterByOnePoint(point, force);
                case 2: return FilterByTwoPoints(point, force);
                default: return FilterByPolygon(point, force);
            }
        }

        private Vector2 FilterByOnePoint(Vector2 point, Vector2 force)
        {
            var dirLine = new Line2D(minCirclePosition, point);

            var radius = StretchRadius(pointRadius, force);
            
            // Inside the stretched circle the point is kept. Otherwise it moves onto the circle
            // along the ray from the center: for example, pointRadius 1, force (1,1) and point
            // (5,0) around the origin give radius 2 and result (2,0).
            if (dirLine.direction.sqrMagnitude <= radius * radius)
                return point;
            
            dirLine.Normalize();
            return dirLine.GetPoint(radius);
        }
        
        private Vector2 FilterByTwoPoints(Vector2 point, Vector2 force)
        {
            var p1 = zone.First.Value;
            var p2 = zone.Last.Value;
            // MakeZone pushed both ends outward along the line through them, so this shift
            // restores the original points as foci.
            var shift = (p2 - p1).normalized * pointRadius;
            p1 += shift;
            p2 -= shift;

            float s = (p1 - point).magnitude, r = (p2 - point).magnitude;

            var radius = StretchRadius(ellipseRadiusSum, force, 2.0f);

            // Worked case with zero force: points (0,0) and (4,0) with pointRadius 1 give a sum of
            // 6. Point (2,5) has s+r ≈ 10.77, so mul ≈ 0.557 and the result is about (2, 2.79) on
            // the ray from the middle.
            if (s + r <= radius)
                return point;
            
            var mul = radius / (s + r);

            var middle = (p1 + p2) / 2.0f;
            
            var l = new Line2D(middle, point);
            
            return l.GetPoint(mul);
        }

        private Vector2 FilterByPolygon(Vector2 point, Vector2 force)
        {
            // Points within the inscribed circle lie inside the polygon, so they pass without any
            // segment check.
            if ((point - minCirclePosition).sqrMagnitude <= minCircleRadius * minCircleRadius)
                return point;
            
            // The first edge whose wedge holds the point decides the result. If none does, the
            // point is returned unchanged.
            foreach (var segment in segments)
            {
                if (segment.FilterPoint(ref point, force))
                    break;
            }

            return point;
        }
    }
}
