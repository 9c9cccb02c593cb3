/*
 * Builds and analyses the routes between map points. Setup creates one straight route for each
 * pair of points, ScanZones writes zone flags and slowdown factors onto every route point and
 * rebuilds the zones module's coverage grids, and ScanTowerCoverages samples each route's spline
 * to measure how much of it lies within each point's tower range at every range step. Routes refer
 * to points by their index in the points list, and tower coverage is stored per route in a compact
 * form that GetTowersCoverage expands again. The spline that ScanTowerCoverages samples is built
 * from the zone data ScanZones writes, so running ScanZones first keeps that data current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Routes;
using UnityEngine;
using Spline = BRINOLIO.Gameplay.Modules.Routes.Spline;

namespace BRINOLIO.Database.Map {
    public class MapRoutesModule : MapModuleBase {
        /// <summary>
        /// Distance from each end at which CreateRouteInfo places the inner points.
        /// </summary>
        public static readonly float defaultInOutLength = 100f;

        [Serializable]
        public class SplineRouteInfo {
            [Serializable]
            public class SplinePointInfo {
                public Vector2 position;
                public Spline.Offset offset;
                /// <summary>
                /// Set by ScanZones to the OR of the types of every zone whose polygon contains
                /// this point.
                /// </summary>
                public ZoneType zoneFlags;
                /// <summary>
                /// Set by ScanZones to the product of the slowdownValue of every zone containing
                /// this point, or 1 when none does.
                /// </summary>
                public float slowdownCoefficient;
            }

            [Serializable]
            public class CoverageByTower {
                /// <summary>
                /// Index of the tower's point in the points module's list.
                /// </summary>
                public int pointIndex;
                // null if the route is not covered by the tower
                public float[] distances;
            }

            public bool isDone;

            /// <summary>
            /// Indices into the points list given to Setup.
            /// </summary>
            public int pointFromId;
            public int pointToId;

            public List<SplinePointInfo> points = new List<SplinePointInfo>();
            public List<CoverageByTower> towersCoverage = new List<CoverageByTower>();

            /// <summary>
            /// Stores each tower's array with its leading entries that are zero or negative cut
            /// off, and stores an array with no positive entry as null. Only leading entries are
            /// dropped, so zeros after the first positive value stay. Example:
            /// [0,0,120,300,450,600] is stored as [120,300,450,600]. The previous list is replaced,
            /// not merged.
            /// </summary>
            public void SetTowersCoverage(Dictionary<int, float[]> coverage)
            {
                this.towersCoverage = new List<CoverageByTower>();

                foreach (KeyValuePair<int, float[]> keyValuePair in coverage)
                {
                    CoverageByTower byTower = new CoverageByTower();
                    byTower.pointIndex = keyValuePair.Key;

                    int nonZeroIndex = -1;
                    for (int i = 0; i < keyValuePair.Value.Length; i++)
                    {
                        if (keyValuePair.Value[i] <= 0f) continue;
                        nonZeroIndex = i;
                        break;
                    }

                    if (nonZeroIndex == -1)
                    {
                        byTower.distances = null;
                        this.towersCoverage.Add(byTower);
                        continue;
                    }

                    // create a new temp array, copy the nonzero tower coverage into it
                    byTower.distances = new float[keyValuePair.Value.Length - nonZeroIndex];
                    Array.Copy(keyValuePair.Value, nonZeroIndex, byTower.distances, 0, keyValuePair.Value.Length - nonZeroIndex);
                    
                    this.towersCoverage.Add(byTower);
                }
            }

            /// <summary>
            /// Reverses SetTowersCoverage by right-aligning each stored array in a zeroed array of
            /// towerCoverageRangesCount + 1 entries, which restores the cut leading zeros. Example
            /// with a count of 5: [120,300,450,600] is copied in at offset 6 - 4 = 2, giving
            /// [0,0,120,300,450,600]; a null entry becomes all zeros. A stored array longer than
            /// that length makes Array.Copy throw.
            /// </summary>
            public Dictionary<int, float[]> GetTowersCoverage()
            {
                var coverage = new Dictionary<int, float[]>();
                int arrayLength = Spline.towerCoverageRangesCount + 1;

                for (int i = 0; i < this.towersCoverage.Count; i++)
                {
                    CoverageByTower coverageByTower = this.towersCoverage[i];

                    float[] distances = new float[arrayLength];
                    if (coverageByTower.distances != null && coverageByTower.distances.Length > 0)
                    {
                        Array.Copy(coverageByTower.distances, 0, distances, arrayLength - coverageByTower.distances.Length, coverageByTower.distances.Length);
                    }

                    // A later entry with the same pointIndex overwrites an earlier one.
                    coverage[coverageByTower.pointIndex] = distances;
                }

                return coverage;
            }
        }

        /// <summary>
        /// Must be assigned before ScanTowerCoverages, which treats every point in its list as a
        /// tower.
        /// </summary>
        public MapPointsModule pointsModule;
        public List<SplineRouteInfo> list = new List<SplineRouteInfo>();

        /// <summary>
        /// Drops every route that starts or ends at the given point index; the other routes keep
        /// their stored indices unchanged.
        /// </summary>
        public void Remove(int pointIndex)
        {
            this.list.RemoveAll(delegate(SplineRouteInfo route)
            {
                return route.pointToId == pointIndex || route.pointFromId == pointIndex;
            });
        }

        /// <summary>
        /// Visits every ordered pair of distinct points and adds a straight route unless one
        /// between them already exists in either direction. With forced false any existing route
        /// blocks; with forced true only a route that already has spline points does, so an empty
        /// route gets a new one added beside it. Because the route added for (i, j) also blocks (j,
        /// i), each pair gets one route, pointing from the lower index to the higher. Example:
        /// points A, B, C on an empty list yield routes 0→1, 0→2 and 1→2.
        /// </summary>
        public void Setup(List<MapPointsModule.PointInfo> points, bool forced)
        {
            var list = this.list;
            
            List<SplineRouteInfo.SplinePointInfo> splinePoints = new List<SplineRouteInfo.SplinePointInfo>();

            for (int i = 0; i < points.Count; i++)
            {
                MapPointsModule.PointInfo pointFromInfo = points[i];

                for (int j = 0; j < points.Count; j++)
                {
                    MapPointsModule.PointInfo pointToInfo = points[j];
                    // Reference comparison, so a point never gets a route to itself.
                    if (pointFromInfo == pointToInfo) continue;
                    
                    int indexFrom = points.IndexOf(pointFromInfo);
                    int indexTo = points.IndexOf(pointToInfo);

                    if (list.Any(delegate(SplineRouteInfo item) {
                        return ((item.pointFromId == indexTo && item.pointToId == indexFrom) || (item.pointFromId == indexFrom && item.pointToId == indexTo)) && (forced == false || item.points.Count > 0);
                    }) == true)
                    {
                        continue;
                    }

                    splinePoints.Clear();

                    var routeInfo = CreateRouteInfo(pointFromInfo.position, pointToInfo.position, false);
                    routeInfo.pointFromId = indexFrom;
                    routeInfo.pointToId = indexTo;

                    list.Add(routeInfo);
                }
            }

            this.list = list;
        }

        /// <summary>
        /// Builds a straight route from the two ends plus inner points defaultInOutLength in from
        /// each end along the line, and with makePointsBetween a fifth point midway between the
        /// inner ones. Example: from (0,0) to (500,0) gives (0,0), (100,0), (400,0), (500,0), with
        /// (250,0) added in the middle when requested. Zone flags and slowdown fields are left
        /// unset until ScanZones fills them.
        /// </summary>
        public static SplineRouteInfo CreateRouteInfo(Vector2 from, Vector2 to, bool makePointsBetween = false, bool isFlying = false)
        {
            // create 4 point spline with in and out offset
            SplineRouteInfo.SplinePointInfo p1 = new SplineRouteInfo.SplinePointInfo { position = @from, offset = new Spline.Offset() };
            SplineRouteInfo.SplinePointInfo p4 = new SplineRouteInfo.SplinePointInfo { position = to, offset = new Spline.Offset() };

            // Ray normalizes its direction; equal endpoints give a zero direction, which places
            // both inner points on the start.
            Ray ray = new Ray(p1.position, (p4.position - p1.position).normalized);
            SplineRouteInfo.SplinePointInfo p2 = new SplineRouteInfo.SplinePointInfo { position = ray.GetPoint(defaultInOutLength), offset = new Spline.Offset() };
            SplineRouteInfo.SplinePointInfo p3 = new SplineRouteInfo.SplinePointInfo { position = ray.GetPoint(Vector3.Distance(p4.position, p1.position) - defaultInOutLength), offset = new Spline.Offset() };

            List<SplineRouteInfo.SplinePointInfo> points = new List<SplineRouteInfo.SplinePointInfo>();
            points.Add(p1);
            points.Add(p2);
            if (makePointsBetween)
            {
                SplineRouteInfo.SplinePointInfo p3b = new SplineRouteInfo.SplinePointInfo { position = (p2.position + p3.position) / 2f, offset = new Spline.Offset() };
                points.Add(p3b);
            }
            points.Add(p3);
            points.Add(p4);

            SplineRouteInfo routeInfo = new SplineRouteInfo();
            routeInfo.points = points;
            return routeInfo;
        }

        /// <summary>
        /// Copies the per-point fields into parallel arrays indexed like the input list, sets them
        /// on a new Spline and then recalculates it, so the spline carries the zone flags and
        /// slowdown values stored in the route points.
        /// </summary>
        private static Spline CreateSplineFromSplinePointInfos(List<SplineRouteInfo.SplinePointInfo> splinePointInfos)
        {
            Vector2[] points = new Vector2[splinePointInfos.Count];
            Spline.Offset[] offsets = new Spline.Offset[splinePointInfos.Count];
            ZoneType[] zones = new ZoneType[splinePointInfos.Count];
            float[] slowdownCoefficients = new float[splinePointInfos.Count];

            for (int i = 0; i < splinePointInfos.Count; i++)
            {
                var splinePointInfo = splinePointInfos[i];

                points[i] = splinePointInfo.position;
                offsets[i] = splinePointInfo.offset;
                zones[i] = splinePointInfo.zoneFlags;
                slowdownCoefficients[i] = splinePointInfo.slowdownCoefficient;
            }

            Spline spline = new Spline(8);
            spline.SetPoints(points, offsets, zones, slowdownCoefficients);
            spline.Recalculate();
            return spline;
        }

        /// <summary>
        /// Tests whether point2 lies inside or on an axis-aligned ellipse around point1, with
        /// half-width range along x and range * aspect along y. Example: range 100, aspect 0.5 and
        /// a difference of (60, 30) give 0.36 + 0.36 = 0.72, which is inside.
        /// </summary>
        private static bool IsPointInRange(float range, float aspect, Vector2 point1, Vector2 point2)
        {
            float halfWidth = range * aspect;
                    
            Vector2 diff = point2 - point1;
            float rxSq = range * range;
            float rySq = halfWidth * halfWidth;
            bool result = ((diff.x * diff.x) / rxSq + (diff.y * diff.y) / rySq) <= 1;

            return result;
        }

        /// <summary>
        /// Clears the zone data on every route point first, so that repeated scans do not compound
        /// the multiplied slowdown. Then, for each zone, rebuilds its coverage grid in the zones
        /// module and adds its type and slowdown to every route point inside its polygon.
        /// Overlapping zones combine: factors of 0.5 and 0.8 give 0.4. Always returns true.
        /// </summary>
        public bool ScanZones(MapZonesModule zoneModule)
        {
            List<MapZonesModule.ZoneInfo> zones = zoneModule.list;

            // resets any zone data in spline (if there is any)
            for (int i = 0; i < this.list.Count; i++)
            {
                SplineRouteInfo route = this.list[i];
                for (int j = 0; j < route.points.Count; j++)
                {
                    SplineRouteInfo.SplinePointInfo pointInfo = route.points[j];
                    pointInfo.zoneFlags = ZoneType.None;
                    pointInfo.slowdownCoefficient = 1f;
                }
            }

            zoneModule.zoneCoverages = new List<MapZonesModule.ZoneCoverageDetails>();
            for (int i = 0; i < zones.Count; i++)
            {
                MapZonesModule.ZoneInfo zone = zones[i];

                MapZonesModule.ZoneCoverageDetails details = this.CreateZoneCoverageDetails(zone);
                // A zone whose bounds cannot be computed gets no grid; storing the zone's list
                // index keeps the remaining grids tied to the right zone even when indices then
                // skip.
                if (details != null)
                {
                    details.index = i;
                    zoneModule.zoneCoverages.Add(details);
                }

                for (int j = 0; j < this.list.Count; j++)
                {
                    SplineRouteInfo route = this.list[j];
                    for (int k = 0; k < route.points.Count; k++)
                    {
                        SplineRouteInfo.SplinePointInfo pointInfo = route.points[k];
                        if (zone.IsPointInside(pointInfo.position) == false) continue;

                        pointInfo.zoneFlags |= zone.zoneType;
                        // Applied for every zone type, so only zones whose slowdownValue differs
                        // from 1 change the factor.
                        pointInfo.slowdownCoefficient *= zone.slowdownValue;
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Covers the zone's bounding box with cells and records, for each cell, the fraction of
        /// sample points that fall inside the polygon, stored column by column along x with rows
        /// along y. Returns null when the polygon has no bounds.
        /// </summary>
        public MapZonesModule.ZoneCoverageDetails CreateZoneCoverageDetails(MapZonesModule.ZoneInfo zone)
        {
            // create bounding box around polygon
            Math.Polygon polygon = new Math.Polygon(zone.points.ToList());

            Vector2 center, size;
            if (polygon.GetBound(out center, out size) == false)
                return null;
            
            var details = new MapZonesModule.ZoneCoverageDetails();
            details.center = center;
            details.size = size;

            // prepare the grid 
            const float terrainStep = 40f;
            // The cell count is the number of whole 40-unit steps, but the samples still span the
            // full box, so cells end up size / count wide. Example: a 220 by 120 box gives 5
            // columns and 3 rows, 80 by 48 samples, a sample step of 2.75 by 2.5 and cells 44 by
            // 40.
            int terrainLengthX = Mathf.FloorToInt(details.size.x / terrainStep);
            int terrainLengthY = Mathf.FloorToInt(details.size.y / terrainStep);

            int columnsCount = terrainLengthX;
            int rowsCount = terrainLengthY;

            int terrainStepPointsX = 16;
            int terrainStepPointsY = 16;
            int lengthX = columnsCount * terrainStepPointsX;
            int lengthY = rowsCount * terrainStepPointsY;

            float stepX = details.size.x / lengthX;
            float stepY = details.size.y / lengthY;
            
            // Samples start on the box's lower-left corner and advance one step at a time, so the
            // last sample sits one step short of the far edge.
            Vector2 startPoint = center - details.size / 2f;

            float[,] grid = new float[lengthX, lengthY];

            for (int x = 0; x < lengthX; x++)
            {
                float pointX = startPoint.x + x * stepX;
                for (int y = 0; y < lengthY; y++)
                {
                    float pointY = startPoint.y + y * stepY;

                    if (polygon.TestPoint(new Vector2(pointX, pointY)))
                    {
                        grid[x, y] = 1f;
                    }
                }
            }

            // cache visibility per row'n column extents
            for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
            {
                var columnDetails = new MapZonesModule.ZoneCoverageDetails.ColumnCoverageDetails();

                for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++)
                {
                    // one cell
                    float coverage = 0f;
                    for (int sx = 0; sx < terrainStepPointsX; sx++)
                    {
                        int gridIndexX = columnIndex * terrainStepPointsX + sx;
                        for (int sy = 0; sy < terrainStepPointsY; sy++)
                        {
                            int gridIndexY = rowIndex * terrainStepPointsY + sy;
                            
                            coverage += grid[gridIndexX, gridIndexY];
                        }
                    }

                    // Each cell averages its 16 by 16 samples of 0 or 1, giving a value from 0
                    // (outside) to 1 (fully inside); for example, 64 inside samples give 0.25.
                    coverage /= terrainStepPointsX * terrainStepPointsY;
                    columnDetails.coverage.Add(coverage);
                }

                details.columns.Add(columnDetails);
            }

            return details;
        }

        /// <summary>
        /// For every route and every point taken as a tower, measures how much of the route lies
        /// within the tower's elliptical range at each range step from 1 to
        /// towerCoverageRangesCount, then stores the per-tower arrays on the route through
        /// SetTowersCoverage. The aspect ratio comes from the map database asset loaded from
        /// Resources. Returns true, or throws if any step fails.
        /// </summary>
        public bool ScanTowerCoverages()
        {
            try
            {
                var map = Resources.Load<DatabaseMap>("Data/Database/DatabaseMap");
                float aspect = map.battleParametersDefault.world.aspectRatio;
                
                for (int routeIndex = 0; routeIndex < this.list.Count; routeIndex++)
                {
                    // route
                    var route = this.list[routeIndex];
                    Dictionary<int, float[]> pointTowerCoverage = new Dictionary<int, float[]>(this.pointsModule.list.Count);

                    // math spline based on spline points
                    Spline spline = MapRoutesModule.CreateSplineFromSplinePointInfos(route.points);
                    float splineLength = spline.length;

                    // loop over spline to calculate farthest visible point on circle with radius 1..5
                    // for each tower in ToD

                    for (int tod_tower = 0; tod_tower < this.pointsModule.list.Count; tod_tower++)
                    {
                        MapPointsModule.PointInfo tdPoint = this.pointsModule.list[tod_tower];

                        // pointCoverageByRange[1] is for towers with range 1, and so on Until towerCoverageRangesCount
                        float[] pointCoverageByRange = new float[Spline.towerCoverageRangesCount + 1];

                        // sample count for spline approximate length - we are going to use linearly distributed samples
                        int sampleCount = Mathf.CeilToInt(splineLength / Spline.towerCoverageSplineSampleApproximateLength);
                        // actual step based on real spline length
                        float normalizedStep = splineLength / sampleCount;

                        // check visibility by "RANGE+1" (range 0 means no range)
                        for (int range = 1; range <= Spline.towerCoverageRangesCount; range++)
                        {
                            // Radii are whole multiples of towerCoverageRangeStep; index 0 of the
                            // array is left at 0.
                            float radius = range * Spline.towerCoverageRangeStep;
                            float coveredLengthByTower = 0f;

                            // Each sub-spline is measured on its own, and only the largest covered
                            // length is kept for this range, not their sum.
                            for (int subslineIndex = 0; subslineIndex < spline.subSplines.Length; subslineIndex++)
                            {
                                float coveredLengthByTowerInSubSpline = 0f;
                                float subslineLength = spline.subSplines[subslineIndex].length;

                                // sampleCount and the step length come from the whole spline and
                                // are reused unchanged for every sub-spline, with samples at
                                // fractions (i + 0.5) / sampleCount. Example: a spline 1000 long
                                // with an approximate sample length of 30 gives 34 samples of
                                // about 29.4 each.
                                for (int sampleIndex = 0; sampleIndex < sampleCount; sampleIndex++)
                                {
                                    float currentStepNormalizedLength = normalizedStep;

                                    float normalizedTimeOnSpline = (sampleIndex + 0.5f) / sampleCount;
                                    float curveLength = subslineLength * normalizedTimeOnSpline;
                                    ZoneType zone;
                                    float factor;
                                    Vector2 pointOnSpline = spline.InterpolateByDistance(curveLength, normalizedTimeOnSpline, subslineIndex, true, out zone, out factor);
                                    // Samples in a blind zone never count as covered.
                                    if ((zone & ZoneType.BlindZone) == ZoneType.BlindZone) continue;

                                    // In a tower slowdown zone with a positive factor, the
                                    // sample's length is scaled by that factor before it is added.
                                    if ((zone & ZoneType.TowerSlowdown) == ZoneType.TowerSlowdown && factor > 0)
                                    {
                                        currentStepNormalizedLength *= factor;
                                    }

                                    bool isVisible = MapRoutesModule.IsPointInRange(radius, aspect, tdPoint.position, pointOnSpline);

                                    if (isVisible == true)
                                    {
                                        coveredLengthByTowerInSubSpline += currentStepNormalizedLength;
                                    }
                                }
                                
                                coveredLengthByTower = Mathf.Max(coveredLengthByTower, coveredLengthByTowerInSubSpline);
                            }

                            pointCoverageByRange[range] = coveredLengthByTower;
                        }

                        // Keyed by the tower's index in the points list.
                        pointTowerCoverage[tod_tower] = pointCoverageByRange;
                    }

                    route.SetTowersCoverage(pointTowerCoverage);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }

    }
}
