/*
 * Static geometry and game-number helpers. They cover point-in-triangle and ellipse tests, gem
 * prices, experience levels, two-decimal truncation, ratios, circular placement, grid-mesh indices
 * and three value-type shapes. Line2D underlies the shapes: a point plus an unnormalised
 * direction, where parameter t maps to origin + t·direction. Ellipse uses Line2D's crossing
 * parameter for a quick bound test before solving a quadratic. Polygon casts a Line2D ray and
 * counts crossings with its Line2D edges. The only state shared between calls is the read-only
 * experience table.
 */
using UnityEngine;

namespace BRINOLIO {
    public static class Math {

        #region TRIANGLES

        /// <summary>
        /// A point is inside when it lies on the same side of each edge as the vertex opposite that
        /// edge. A point exactly on an edge counts as inside, because the side test accepts zero.
        /// </summary>
        public static bool IsPointInsideTriangle(Vector2 point, Vector2 p0, Vector2 p1, Vector2 p2) {
            return IsPointsInOneLineSide(point, p2, p0, p1) &&
                   IsPointsInOneLineSide(point, p0, p1, p2) &&
                   IsPointsInOneLineSide(point, p1, p2, p0);
        }

        /// <summary>
        /// Compares the signs of two 2D cross products: lineEnd-lineStart with each point's offset
        /// from lineStart. The product is negative only when the points are strictly on opposite
        /// sides. Example: line (0,0)-&gt;(1,0) with points (0,1) and (0,-1) gives r1 = -1 and r2 =
        /// 1, product -1, so false.
        /// </summary>
        public static bool IsPointsInOneLineSide(Vector2 testPoint0, Vector2 testPoint1, Vector2 lineStart, Vector2 lineEnd) {
            Vector2 _scale = lineEnd - lineStart;

            float r1 = (testPoint0.x - lineStart.x) * _scale.y - (testPoint0.y - lineStart.y) * _scale.x;
            float r2 = (testPoint1.x - lineStart.x) * _scale.y - (testPoint1.y - lineStart.y) * _scale.x;

            return r1 * r2 >= 0;
        }

        #endregion

        #region --- ВАЛЮТЫ
        /// <summary>
        /// Rounds up, so any part of a rate interval costs a whole gem; at a rate of 60, 61 seconds
        /// gives ceil(1.0167) = 2. The rate is fetched from CraftManager on every call.
        /// </summary>
        public static int SecondsToGems(float seconds) {
            return Mathf.CeilToInt(seconds / Managers.CraftManager.GetCovertSecondsToGemsRate());
        }

        /// <summary>
        /// Gold is priced by tier: up to 10000 at 0.05 gem each, up to 100000 at 0.045, and above
        /// that at 0.04. Each result is rounded up and never falls below 1. Examples: 150 gives
        /// ceil(7.5) = 8, 12345 gives 556, 123456 gives ceil(4938.24) = 4939, and 0 or any negative
        /// amount gives 1.
        /// </summary>
        public static int GoldToGems(int gold) {
            int result = 0;

            if (gold <= 10000) {
                result = Mathf.CeilToInt(gold * 0.05f);
            }
            else
                if (gold <= 100000) {
                result = Mathf.CeilToInt(gold * 0.045f);
            }
            else {
                result = Mathf.CeilToInt(gold * 0.04f);
            }

            if (result < 1) {
                result = 1;
            }

            return result;
        }
        #endregion
        
        #region EXP LEVEL

        /// <summary>
        /// Cumulative experience needed to enter each level, indexed by level minus one: index 0 is
        /// level 1 at 0, and index 11 is level 12 at 30600. Past the end, each level costs the last
        /// step, 30600 - 23150 = 7450.
        /// </summary>
        private static readonly int[] experiences = new int[] {
            0,
            150,
            450,
            1050,
            2050,
            3550,
            5750,
            8750,
            12550,
            17300,
            23150,
            30600
        };
        
        /// <summary>
        /// Finds the first threshold above experience; that index is the level, and progress is
        /// measured from the previous threshold. Example: 500 stops at 1050 (index 3), so the level
        /// is 3, max = 1050 - 450 = 600, and current = 600 - 550 = 50. At or past 30600 the 7450
        /// step applies. For 40000, overflow is 9400, so the level is 12 + 1 = 13, current is 9400
        /// % 7450 = 1950, and max is 7450.
        /// </summary>
        public static int GetLevelFromExperience(int experience, out int currentLevelExp, out int currentLevelExpMax) {
            int level, exp;

            for (level = 0; level < experiences.Length; level++) {
                exp = experiences[level];

                if (experience < exp) {
                    currentLevelExp = exp - experience;
                    currentLevelExpMax = experiences[level] - experiences[level - 1];
                    currentLevelExp = currentLevelExpMax - currentLevelExp;
                    return level;
                }
            }
            
            int lastLevelExp = experiences[experiences.Length - 1];
            int expPerLevel = lastLevelExp - experiences[experiences.Length - 2];
            int expOverFlow = experience - lastLevelExp;
            int lastLevel = experiences.Length + expOverFlow / expPerLevel;
            currentLevelExpMax = expPerLevel;
            currentLevelExp = (expOverFlow) % expPerLevel;

            return lastLevel;
        }

        /// <summary>
        /// Same level rule as the overload above, without the progress values; the two loops must
        /// change together or they will disagree.
        /// </summary>
        public static int GetLevelFromExperience(int experience) {
            int level, exp;

            for (level = 0; level < experiences.Length; level++) {
                exp = experiences[level];

                if (experience < exp) {
                    return level;
                }
            }

            int lastLevelExp = experiences[experiences.Length - 1];
            int expPerLevel = lastLevelExp - experiences[experiences.Length - 2];
            int expOverFlow = experience - lastLevelExp;
            int lastLevel = experiences.Length + expOverFlow / expPerLevel;

            return lastLevel;
        }
        #endregion

        #region ROUND

        /// <summary>
        /// Cuts to two decimals with an int cast, which drops digits toward zero: 3.14159 becomes
        /// 3.14 and -2.567 becomes -2.56. The vector and quaternion overloads apply this to each
        /// component on its own.
        /// </summary>
        public static float RoundBy2(float value) {
            return ((int)(value * 100)) / 100f;
        }

        public static Vector2 RoundBy2(Vector2 v) {
            return new Vector2(RoundBy2(v.x), RoundBy2(v.y));
        }

        public static Vector3 RoundBy2(Vector3 v) {
            return new Vector3(RoundBy2(v.x), RoundBy2(v.y), RoundBy2(v.z));
        }

        public static Vector4 RoundBy2(Vector4 v) {
            return new Vector4(RoundBy2(v.x), RoundBy2(v.y), RoundBy2(v.z), RoundBy2(v.w));
        }

        public static Quaternion RoundBy2(Quaternion v) {
            return new Quaternion(RoundBy2(v.x), RoundBy2(v.y), RoundBy2(v.z), RoundBy2(v.w));
        }        
        #endregion

        #region PERC

        /// <summary>
        /// Returns a plain ratio, not a value out of 100, and does not clamp it. So 30 of 120 gives
        /// 0.25, 150 of 100 gives 1.5, and a max of 0 gives 0 instead of dividing.
        /// </summary>
        public static float GetPerc(int current, int max) {
            return GetPerc((float)current, (float)max);
        }

        public static float GetPerc(float current, float max) {
            if (max == 0f) return 0f;
            return current / max;
        }

        /// <summary>
        /// percent is a fraction here, so 0.25 of 8 gives 2.
        /// </summary>
        public static float GetPercentFrom(float percent, float value) {
            return value * percent;
        }

        /// <summary>
        /// Floors the product: 0.25 of 7 is 1.75, giving 1, while a product of -1.75 gives -2.
        /// </summary>
        public static int GetPercentFrom(float percent, int value) {
            return Mathf.FloorToInt(value * percent);
        }

        /// <summary>
        /// Takes a whole-number percent and divides by 100 first, so 25 of 7 goes through 0.25 and
        /// also gives 1.
        /// </summary>
        public static int GetPercentFrom(int percent, int value) {
            return GetPercentFrom(percent / 100f, value);
        }
        #endregion

        #region ELLIPSE

        /// <summary>
        /// Takes 1/radiusX² and 1/radiusY², so a caller testing many points pays for the divisions
        /// once. For radii 2 and 1, pass 0.25 and 1. The boundary counts as inside.
        /// </summary>
        public static bool IsInEllipsePrecalculated(Vector2 position, Vector2 center, float invSqrRadiusX, float invSqrRadiusY) {
            Vector2 vct = position - center;

            return (invSqrRadiusX * vct.x * vct.x + invSqrRadiusY * vct.y * vct.y) <= 1;
        }

        /// <summary>
        /// Uses the ellipse equation multiplied through by radiusX²·radiusY², so nothing is
        /// divided. Example: radii 2 and 1 with offset (1, 0.5) gives 1·1 + 4·0.25 = 2 &lt;= 4, so
        /// the point is inside.
        /// </summary>
        public static bool IsInEllipse(Vector2 position, Vector2 center, float radiusX, float radiusY) {
            if (radiusX <= 0 || radiusY <= 0) return false;

            float sqrRadiusX = radiusX * radiusX;
            float sqrRadiusY = radiusY * radiusY;
            Vector2 vct = position - center;

            return (sqrRadiusY * vct.x * vct.x + sqrRadiusX * vct.y * vct.y) <= (sqrRadiusX * sqrRadiusY);
        }

        /// <summary>
        /// The angle is in degrees, measured from +y toward +x, because sin feeds x and cos feeds
        /// y. So 0 gives (0, radiusY) and 90 gives (radiusX, 0). The result is an offset from
        /// (0,0); no centre is added.
        /// </summary>
        public static Vector2 RotateByEllipse(float angle, float radiusX, float radiusY) {
            angle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            newPoint.x = Mathf.Sin(angle) * radiusX;
            newPoint.y = Mathf.Cos(angle) * radiusY;

            return newPoint;
        }

        /// <summary>
        /// Same angle convention as RotateByEllipse, with one radius for both axes.
        /// </summary>
        public static Vector2 RotateByCircle(float angle, float radius) {
            angle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            newPoint.x = Mathf.Sin(angle) * radius;
            newPoint.y = Mathf.Cos(angle) * radius;

            return newPoint;
        }
                      
        /// <summary>
        /// Draws the angle and each axis radius independently, each radius between 0 and the given
        /// one, so the point lands inside or on the ellipse.
        /// </summary>
        public static Vector2 RandomInsideEllipse(Vector2 center, float radiusX, float radiusY) {
            float angle = Random.Range(0f, 360f);
            radiusX = Random.Range(0, radiusX);
            radiusY = Random.Range(0, radiusY);

            angle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            newPoint.x = center.x + Mathf.Sin(angle) * radiusX;
            newPoint.y = center.y + Mathf.Cos(angle) * radiusY;

            return newPoint;
        }

        /// <summary>
        /// Spreads count items over angle degrees, placing item iteration at angle / count ·
        /// iteration + startAngle, with sin feeding x. Example: count 4 over 360 gives 0, 90, 180
        /// and 270, so the first slot is not repeated. Over 180 with count 3, the last item sits at
        /// 120, not 180.
        /// </summary>
        public static Vector2 ArrangeByEllipse(Vector2 center, int iteration, int count, float angle, float radiusX, float radiusY, float startAngle = 0) {
            angle *= Mathf.Deg2Rad;
            startAngle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            float rA = angle / count * iteration + startAngle;
            newPoint.x = center.x + Mathf.Sin(rA) * radiusX;
            newPoint.y = center.y + Mathf.Cos(rA) * radiusY;

            return newPoint;
        }

        /// <summary>
        /// Only x and y of the Vector3 centre are used; z is dropped.
        /// </summary>
        public static Vector2 ArrangeByCircle(Vector3 center, int iteration, int count, float angle, float radius, float startAngle = 0) {
            angle *= Mathf.Deg2Rad;
            startAngle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            newPoint.x = center.x + Mathf.Sin(angle / count * iteration + startAngle) * radius;
            newPoint.y = center.y + Mathf.Cos(angle / count * iteration + startAngle) * radius;

            return newPoint;
        }

        public static Vector2 ArrangeByCircle(int iteration, int count, float angle, float radius, float startAngle = 0) {
            angle *= Mathf.Deg2Rad;
            startAngle *= Mathf.Deg2Rad;

            Vector2 newPoint;
            newPoint.x = Mathf.Sin(angle / count * iteration + startAngle) * radius;
            newPoint.y = Mathf.Cos(angle / count * iteration + startAngle) * radius;

            return newPoint;
        }

        /// <summary>
        /// Snaps each component up to a multiple of its grid size. Value (5, -3) on grid (2, 2)
        /// gives (6, -2), because ceil moves negatives toward zero.
        /// </summary>
        public static Vector2 ByGrid(Vector2 value, Vector2 grid) {
            return new Vector2(Mathf.Ceil(value.x / grid.x) * grid.x, Mathf.Ceil(value.y / grid.y) * grid.y);
        }

        #endregion

        #region RECT

        /// <summary>
        /// Writes six indices per grid cell: triangles (c, c+1, c+2) and (c+1, c+3, c+2), where
        /// cell (x, y) starts at vertex y·width·4 + x·4. Example: width 3 and height 2 give 2 cells
        /// and 12 indices, and cell (1, 0) starts at 4, giving 4,5,6 and 5,7,6.
        /// </summary>
        public static void GenerateTriangles(int width, int height, out int[] triangles) {
            triangles = new int[(width - 1) * (height - 1) * 6];

            // Starts at -1 because every write pre-increments, so the first slot written is 0.
            int index = -1;

            for (int y = 0; y < height - 1; y++) {
                for (int x = 0; x < width - 1; x++) {
                    int c = y * (width * 4) + x * 4;

                    triangles[++index] = c;
                    triangles[++index] = c + 1;
                    triangles[++index] = c + 2;
                    triangles[++index] = c + 1;
                    triangles[++index] = c + 3;
                    triangles[++index] = c + 2;
                }
            }
        }

        #endregion
        
        #region LINES

        #region Line2D

        /// <summary>
        /// direction is not normalised by default. For a Line2D built from two points, t = 0 is the
        /// start and t = 1 the end, and the methods below rely on that scale.
        /// </summary>
        public struct Line2D {
            //точка старта линии
            public Vector2 origin;

            //вектор направления
            public Vector2 direction;
            
            //создание отрезка из двух точек
            public Line2D(Vector2 from, Vector2 to) {
                origin = from;
                direction = to - from;                
            }

            //нормализация вектора
            public void Normalize() {
                direction.Normalize();
            }

            /// <summary>
            /// Перемещает стартовую точку в конечную, а конечную - в стартовую
            /// </summary>
            public void Revese() {
                // Moves origin to the old end before flipping, so the same segment is now walked
                // from the other end. ReveseDirection and Inverse flip only direction and keep
                // origin.
                origin = origin + direction;
                direction = -direction;
            }
                                    
            /// <summary>
            /// Разворачивает вектор направления
            /// </summary>
            public void ReveseDirection() {
                direction = -direction;
            }

            public void Inverse() {
                direction = -direction;
            }

            public void Rotate90DegressClockwise() {
                // (x, y) becomes (y, -x): (1, 0) turns into (0, -1), clockwise with y pointing up.
                direction.Set(direction.y, -direction.x);
            }

            public void Rotate90DegressAntiClockwise() {
                // (x, y) becomes (-y, x): (1, 0) turns into (0, 1).
                direction.Set(-direction.y, direction.x);
            }

            public Vector2 GetPoint(float t) {
                Vector2 pos = new Vector2(origin.x + t * direction.x, origin.y + t * direction.y);
                return pos;
            }
            
            public float GetDistance() {
                return GetDistance(1f);
            }

            public float GetDistance(float t) {
                // Never negative: t = -2 on direction (3, 4) gives 10.
                return (direction * t).magnitude;
            }
            
            public Vector2 GetPointByDistance(float distance) {
                // Divides by the direction length, so distance is in world units at any direction
                // scale: direction (3, 4) and distance 10 give t = 2.
                float magnitude = direction.magnitude;
                return GetPoint(distance / magnitude);
            }

            //http://geomalgorithms.com/a02-_lines.html
            //Получить точку на линии, ближайшую от исходной к переданной
            public float GetProjectedPointValue(Vector2 point) {
                // Returns t = dot(direction, point - origin) / |direction|². Example: origin
                // (0,0), direction (2,0) and point (1,5) give 2 / 4 = 0.5, which is the point
                // (1,0). A zero-length direction gives NaN.
                if (Mathf.Abs(direction.x) <= float.Epsilon &&
                    Mathf.Abs(direction.y) <= float.Epsilon) {

                    return float.NaN;
                }
                
                Vector2 diff = origin - point;
                float value = -(direction.x * diff.x + direction.y * diff.y) / (direction.x * direction.x + direction.y * direction.y);

                return value;
            }

            //квадрат дистанции до точки
            public float GetSqrDistanceToPoint(Vector2 point, bool anyDirection = true) {
                // With anyDirection false, a projection behind origin gives NaN. Nothing limits t
                // above 1, so the distance is to a ray, not a segment. NaN from a zero direction
                // also flows through to the result.
                float value = GetProjectedPointValue(point);
                
                if (!anyDirection && value < 0) {
                    return float.NaN;
                }

                Vector2 pos = GetPoint(value);

                return (pos - point).sqrMagnitude;
            }

            //дистнция до точки
            public float GetDistanceToPoint(Vector2 point, bool anyDirection = true) {
                float sqrDistance = GetSqrDistanceToPoint(point, anyDirection);

                return !float.IsNaN(sqrDistance) ?  Mathf.Sqrt(sqrDistance) : float.NaN;
            }
                        
            //находит точку пересечения с переданной линией и возвращает параметр этой точки на линии
            public float GetCrossParam(Line2D line) {
                // crossZ is the 2D cross product of the two directions; near zero means parallel
                // or zero-length, and NaN is returned. Otherwise the result is the t on this line
                // where it meets line. Example: this line (0,0)->(2,0) and the other from (1,-1)
                // with direction (0,1) give crossZ 2, u0 -1 and t 0.5.
                float crossZ = direction.x * line.direction.y - direction.y * line.direction.x;

                if (Mathf.Abs(crossZ) <= float.Epsilon) {
                    return float.NaN;
                }

                Vector2 diff = origin - line.origin;
                float u0 = line.direction.y * diff.x - line.direction.x * diff.y;                
                return -u0 / crossZ;
            }
            
            public bool TestRayIntersection(Line2D ray) {
                // Treats this line as a segment (t 0..1) and the argument as a ray. u is the ray's
                // parameter at the crossing and must be >= 0. Then v is recovered along this
                // segment from whichever direction component is non-zero. Parallel lines never
                // count.
                float crossZ = direction.x * ray.direction.y - direction.y * ray.direction.x;

                if (Mathf.Abs(crossZ) <= float.Epsilon) {
                    return false;
                }

                Vector2 diff = ray.origin - origin;
                float u = diff.x * direction.y - diff.y * direction.x;

                u /= crossZ;

                if (u < 0) {
                    return false;
                }

                Vector2 intersection = ray.GetPoint(u);

                float v;

                if (Mathf.Abs(direction.x) > 0) {
                    v = (intersection.x - origin.x) / direction.x;
                }
                else if (Mathf.Abs(direction.y) > 0) {
                    v = (intersection.y - origin.y) / direction.y;
                }
                else {
                    return false;
                }

                return v >= 0 && v <= 1;      
            }

            public bool IsPointInRightSide(Vector2 point) {
                // The sign is the cross product of (point - origin) with direction; positive means
                // right of it with y up. Example: origin (0,0), direction (0,1) and point (1,0)
                // give 1, so true. Points on the line give 0 and false.
                float sign = direction.y * (point.x - origin.x) - direction.x * (point.y - origin.y);
                return sign > 0;
            }

            public bool IsPointOnTheLine(Vector2 point) {
                // The 0.00001 tolerance applies to the cross product, which equals direction
                // length times distance from the line. So a longer direction allows a smaller
                // distance.
                float sign = direction.y * (point.x - origin.x) - direction.x * (point.y - origin.y);
                return Mathf.Abs(sign) < 0.00001f;
            }

            public bool GetSide(Vector2 point) {
                // True only when the point is ahead of origin along direction; a point level with
                // origin gives false.
                return Vector2.Dot(point - origin, direction) > 0;
            }

            public bool IsProjectionOnLine(Vector2 point) {
                // Also requires the point to be behind the end, origin + direction, so its
                // projection falls strictly between the ends. Points projecting exactly onto
                // either end give false.
                return GetSide(point) && Vector2.Dot(point - origin - direction, -direction) > 0;                
            }

            public bool HasRectIntersection(Rect rect) {
                float tmin, tmax;

                // Both entry and exit t must lie in 0..1, so the segment has to enter and leave
                // the rect along its length. A segment that starts or ends inside gives false.
                return FindRectIntersection(rect, out tmin, out tmax) && tmin >= 0 && tmax >= 0 && tmin <= 1 && tmax <= 1;
            }

            public bool FindRectIntersection(Rect rect, out float tMin, out float tMax) {
                // Slab test: it intersects the t range between the x edges with the t range
                // between the y edges. A hit means that range is not empty. A zero direction
                // component makes 1/0 infinite, so that axis allows every t or none. Example:
                // origin (0,0), direction (10,0), rect x 2..4 and y -1..1 give x 0.2..0.4 and y
                // -inf..inf, so the result is 0.2..0.4.
                float dX = 1f / direction.x;
                float dY = 1f / direction.y;
                float t1 = (rect.xMin - origin.x) * dX;
                float t2 = (rect.xMax - origin.x) * dX;
                tMin = Mathf.Min(t1, t2);
                tMax = Mathf.Max(t1, t2);
                float t3 = (rect.yMin - origin.y) * dY;
                float t4 = (rect.yMax - origin.y) * dY;

                tMin = Mathf.Max(tMin, Mathf.Min(t3, t4));
                tMax = Mathf.Min(tMax, Mathf.Max(t3, t4));

                return tMax >= tMin;
            }

            public bool FindCircleIntersections(Vector2 circleOrigin, float radius, out float t1, out float t2) {
                t1 = float.NaN;
                t2 = float.NaN;

                if (Mathf.Abs(direction.sqrMagnitude) <= float.Epsilon) {
                    return false;
                }

                // Substitutes origin + t·direction into |p - circleOrigin|² = radius² to get A t²
                // + B t + C = 0. t1 <= t2, equal for a tangent; both may be negative or above 1,
                // since the line is unbounded here. Example: origin (-2,0), direction (1,0) and a
                // unit circle at (0,0) give A 1, B -4, C 3, D 4, so t is 1 and 3.
                Vector2 d = origin - circleOrigin;

                //Ax^2 + Bx + C = 0
                float A = direction.sqrMagnitude;
                float B = 2f * Vector2.Dot(d, direction);
                float C = d.sqrMagnitude - radius * radius;

                float D = B * B - 4 * A * C;

                if (D < 0) {
                    return false;
                }

                D = Mathf.Sqrt(D);

                t1 = (-B - D) / (2 * A);
                t2 = (-B + D) / (2 * A);


                return true;
            }
        }
        #endregion
        #region Ellipse

        /// <summary>
        /// Axis-aligned ellipse: origin is the centre and radius holds the half-widths along x and
        /// y.
        /// </summary>
        public struct Ellipse {
            public Vector2 origin;
            public Vector2 radius;

            public Ellipse(Vector2 origin, Vector2 radius) {
                this.origin = origin;
                this.radius = radius;                
            }

            /// <summary>
            /// Cheap pre-test for FindLine2DIntersection. It is true when either end of the line (t
            /// 0 or 1) lies in the bounding rectangle. Otherwise it is true when the line crosses
            /// either diagonal of that rectangle within the diagonal's length. Only the diagonal's
            /// parameter is checked, so the line counts as unbounded there.
            /// </summary>
            public bool CheckLine2DIntersecsBound(Line2D line) {
                /*тест через проверку вхождения в прямоугольник, описывающий эллипс*/
                bool originInsideBounds = line.origin.x >= origin.x - radius.x &&
                               line.origin.x <= origin.x + radius.x &&
                               line.origin.y >= origin.y - radius.y &&
                               line.origin.y <= origin.y + radius.y;

                Vector2 linePoint = line.GetPoint(1f);

                bool pointInsideBounds = linePoint.x >= origin.x - radius.x &&
                                         linePoint.x <= origin.x + radius.x &&
                                         linePoint.y >= origin.y - radius.y &&
                                         linePoint.y <= origin.y + radius.y;

                if (originInsideBounds || pointInsideBounds) return true;

                /*тест через проверку пересечения со всеми 4 осями (относится координат со смешением) эллипса, значения от 0 до 1 на линии - попадания в границу*/

                Vector2 v1 = radius;
                // v1 and v2 give the rectangle's two diagonals, each from one corner to the
                // opposite one.
                Vector2 v2 = new Vector2(-radius.x, radius.y);

                Line2D axis1 = new Line2D(origin - v1, origin + v1);
                Line2D axis2 = new Line2D(origin - v2, origin + v2);

                // GetCrossParam runs on the diagonal, so these are positions along it (0 and 1 at
                // its corners), or NaN when parallel.
                float axisLine1 = axis1.GetCrossParam(line);
                float axisLine2 = axis2.GetCrossParam(line);

                if ((float.IsNaN(axisLine1) || axisLine1 < 0 || axisLine1 > 1) &&
                    (float.IsNaN(axisLine2) || axisLine2 < 0 || axisLine2 > 1)) {

                    return false;
                }

                return true;
            }

            //проверяет, есть ли пересечение с линией
            public bool HasLine2DIntersection(Line2D line) {
                float? t1 = default(float?);
                float? t2 = default(float?);

                FindLine2DIntersection(line, out t1, out t2);

                // Any finite t counts, with no 0..1 limit, so this reports crossings of the
                // unbounded line once the bound pre-test passes.
                if (t1.HasValue && !float.IsInfinity(t1.Value) && !float.IsNaN(t1.Value)) {
                    return true;
                }

                if (t2.HasValue && !float.IsInfinity(t2.Value) && !float.IsNaN(t2.Value)) {
                    return true;
                }

                return false;
            }

            public void FindLine2DIntersection(Line2D line, out float? t1, out float? t2) {
                t1 = default(float?);
                t2 = default(float?);
                
                //если моя линия имеет цифры значительно больше чем указываемая линия - это значит, что указываемая линия никак не может пересечься 
                //через уравнение эллипса ax^2+by^2 = r^2
                //сразу проверяем, там попадания или нет выше чем указанная линия                
                if (!CheckLine2DIntersecsBound(line)) return;

                // Substitutes the line into b²x² + a²y² = a²b², with coordinates relative to the
                // centre, to get c0 t² + c1 t + c2 = 0. Example: radii (1,1) at (0,0) and a line
                // from (-2,0) with direction (1,0) give c0 1, c1 -4 and c2 3, so t1 is 1 and t2 is
                // 3.
                float a = radius.x;
                float b = radius.y;

                Vector2 d = line.origin - origin;

                float a2 = a * a;
                float b2 = b * b;

                //коэффициенты квадратного уравнения
                float c0 = line.direction.x * line.direction.x * b2 + line.direction.y * line.direction.y * a2;
                float c1 = line.direction.x * d.x * b2 + line.direction.y * d.y * a2; c1 *= 2;
                float c2 = d.x * d.x * b2 + d.y * d.y * a2 - a2 * b2;

                if (Mathf.Abs(c0) > float.Epsilon) {
                    float D = c1 * c1 - 4 * c0 * c2;
                    if (D < 0) {
                        return;
                    }

                    float sqrtD = Mathf.Sqrt(D);

                    t1 = (-c1 - sqrtD) / (2 * c0);
                    t2 = (-c1 + sqrtD) / (2 * c0);
                }
                else {
                    // With c0 near zero (zero direction or zero radii) the equation is linear. Its
                    // one root goes into both outputs, or there is none when c1 is also near zero.
                    if (Mathf.Abs(0 - c1) <= float.Epsilon) return;

                    t1 = t2 = -c2 / c1;
                }
            }
            
            public void FindLine2DProjection(Line2D line, out float tMin, out float tMax) {
                // Projects the four axis end points onto line and returns the smallest and largest
                // t among them. With a zero line direction every projection is NaN. Comparisons
                // with NaN fail, so both outputs stay NaN.
                float[] points = new float[4];

                points[0] = line.GetProjectedPointValue(new Vector2(origin.x - radius.x, origin.y));
                points[1] = line.GetProjectedPointValue(new Vector2(origin.x + radius.x, origin.y));
                points[2] = line.GetProjectedPointValue(new Vector2(origin.x, origin.y - radius.y));
                points[3] = line.GetProjectedPointValue(new Vector2(origin.x, origin.y + radius.y));

                float minT = points[0];
                float maxT = points[0];

                for (int i = 1; i < points.Length; i++) {
                    if (minT > points[i]) minT = points[i];
                    if (maxT < points[i]) maxT = points[i];
                }

                tMin = minT;
                tMax = maxT;
            }

            /// <summary>
            /// Найти координаты пересечения линии и углов описанной окружности насквозь линии
            /// </summary>
            public void FindLine2DIntersection(Line2D line, out Vector2? p1, out Vector2? p2) {
                p1 = default(Vector2?);
                p2 = default(Vector2?);
                
                float? t1 = default(float?);
                float? t2 = default(float?);

                // Either both points are set or both stay null, because the t overload fills t1
                // and t2 together.
                FindLine2DIntersection(line, out t1, out t2);

                if (t1.HasValue) {
                    p1 = line.GetPoint(t1.Value);
                }

                if (t2.HasValue) {
                    p2 = line.GetPoint(t2.Value);
                }
            }

            /// <summary>
            /// Возвращает массив вершин эллипса на его осях
            /// </summary>
            public Vector2[] Nodes {
                get {
                    // Builds a new array on every read, in the order right, top, left, bottom of
                    // the centre.
                    Vector2[] points = new Vector2[4];

                    points[0] = origin + new Vector2(radius.x, 0);
                    points[1] = origin + new Vector2(0, radius.y);
                    points[2] = origin - new Vector2(radius.x, 0);
                    points[3] = origin - new Vector2(0, radius.y);

                    return points;
                }
            }

            public bool Contains(Vector2 point) {
                // Boundary points count as inside; zero or negative radii make every point
                // outside.
                return IsInEllipse(point, origin, radius.x, radius.y);
            }

            public static bool operator ==(Ellipse ellipse1, Ellipse ellipse2) {
                // Unity's Vector2 == is approximate, so ellipses whose centres and radii differ
                // only by tiny amounts compare equal. Equals uses the same test.
                if (ellipse1.origin != ellipse2.origin) {
                    return false;
                }

                if (ellipse1.radius != ellipse2.radius) {
                    return false;
                }

                return true;
            }

            public static bool operator !=(Ellipse ellipse1, Ellipse ellipse2) {
                return !(ellipse1 == ellipse2);
            }

            public override bool Equals(object obj) {
                if (!(obj is Ellipse)) {
                    return false;
                }

                Ellipse other = (Ellipse)obj;
                return this.origin == other.origin && this.radius == other.radius;
            }

            public override int GetHashCode() {
                return base.GetHashCode();
            }
        }
        #endregion
        #region Polygon

        /// <summary>
        /// Holds vertices in order; the edge from the last point back to the first closes the
        /// shape.
        /// </summary>
        public struct Polygon {
            public System.Collections.Generic.List<Vector2> points;

            public Polygon(System.Collections.Generic.List<Vector2> points) {
                // Stores the list reference, so later changes to the caller's list change this
                // polygon too.
                this.points = points;
            }

            public bool TestPoint(Vector2 point) {
                if (points == null || points.Count < 3) {
                    return false;
                }

                // Casts a ray from the point toward +x. Each edge it crosses flips between inside
                // and outside, so an odd count means inside.
                Line2D line = new Line2D {
                    origin = point,
                    direction = Vector2.right
                };

                int count = points.Count;
                int intersectionsCount = 0;
                for (int current = 0; current < count; current++) {

                    // Wraps to 0 after the last vertex, so the closing edge is tested too.
                    int next = (current + 1) % count;

                    Vector2 p1 = points[current];
                    Vector2 p2 = points[next];

                    Line2D bound = new Line2D(p1, p2);

                    if (bound.TestRayIntersection(line)) {
                        intersectionsCount++;
                    }
                }

                return !(intersectionsCount % 2 == 0);
            }

            /// <summary>
            /// Axis-aligned bounds of the points: centre and size. False when there is no polygon
            /// (fewer than 3 points), as in TestPoint.
            /// </summary>
            public bool GetBound(out Vector2 center, out Vector2 size) {
                center = Vector2.zero;
                size = Vector2.zero;
                if (points == null || points.Count < 3) {
                    return false;
                }

                Vector2 min = points[0];
                Vector2 max = points[0];
                for (int i = 1; i < points.Count; i++) {
                    // Vector2.Min and Max work per component, so the corners may mix coordinates
                    // of different points. For (0,0), (4,1) and (2,3), min is (0,0) and max is
                    // (4,3), giving centre (2,1.5) and size (4,3).
                    min = Vector2.Min(min, points[i]);
                    max = Vector2.Max(max, points[i]);
                }

                center = (min + max) * 0.5f;
                size = max - min;
                return true;
            }
        }
        #endregion
        #endregion
    }
}
