/*
 * Holds a map's polygonal zones and the coverage grids built for them, and reports which zone
 * types and how much slowdown apply at a position. Zones are added and removed here, while the
 * grids in zoneCoverages are rebuilt by the routes module's ScanZones. Each grid points back to
 * its zone through an index into list, so list must not change between a scan and later lookups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Database.Map {
    public class MapZonesModule : MapModuleBase {
        [System.Serializable]
        public class ZoneInfo {
            // at least "Length >= 3"
            public Vector2[] points;
            
            [BitMaskAttribute(typeof(ZoneType))]
            public ZoneType zoneType = ZoneType.BlindZone;
            public float slowdownValue = 1f; // used for ZoneType.TowerSlowdown (from 0 (full stop) to 1 (full speed))

            /// <summary>
            /// Splits the polygon into a fan of triangles that all share points[0] and reports a
            /// hit when any of them contains the point; fewer than three points never contain
            /// anything.
            /// </summary>
            public bool IsPointInside(Vector2 point)
            {
                if (this.points.Length < 3)
                    return false;

                for (int i = 1; i < this.points.Length - 1; i++)
                {
                    if (Math.IsPointInsideTriangle(point, this.points[0], this.points[i], this.points[i + 1]) == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        [System.Serializable]
        public class ZoneCoverageDetails
        {
            [System.Serializable]
            public class ColumnCoverageDetails
            {
                public List<float> coverage = new List<float>();
            }

            public int index;                   // index of the zone in "list"
            public Vector2 center;
            public Vector2 size;
            public List<ColumnCoverageDetails> columns = new List<ColumnCoverageDetails>();

            /// <summary>
            /// Bounding-box test only, edges included.
            /// </summary>
            public bool Contains(Vector2 position)
            {
                return Mathf.Abs(position.x - this.center.x) <= this.size.x / 2f && Mathf.Abs(position.y - this.center.y) <= this.size.y / 2f;
            }

            /// <summary>
            /// Maps the position to 0..1 across the box and rounds up to a column and a row; for
            /// example, with 5 columns and x at 0.3 this picks column ceil(4 * 0.3) = 2. Positions
            /// outside the box give 0.
            /// </summary>
            public float GetCoverage(Vector2 position)
            {
                Vector2 halfSize = this.size / 2f;

                Vector2 diff = position - this.center;
                if (Mathf.Abs(diff.x) > halfSize.x || Mathf.Abs(diff.y) > halfSize.y)
                {
                    return 0f;
                }

                Vector2 normDiff = diff + halfSize;
                Vector2 normPos = new Vector2(normDiff.x / this.size.x, normDiff.y / this.size.y);
                
                int colIndex = Mathf.CeilToInt((this.columns.Count - 1) * normPos.x);
                if (colIndex < 0) return 0f;

                var column = this.columns[colIndex];
                int rowIndex = Mathf.CeilToInt((column.coverage.Count - 1) * normPos.y);
                if (rowIndex < 0) return 0f;

                float value = column.coverage[rowIndex];
                return value;
            }
        }

        public List<ZoneInfo> list = new List<ZoneInfo>();
        public List<ZoneCoverageDetails> zoneCoverages = new List<ZoneCoverageDetails>();

        public void Remove(ZoneInfo info)
        {
            this.list.Remove(info);
        }

        public void Add(ZoneInfo info)
        {
            this.list.Add(info);
        }

        public bool Contains(ZoneInfo info)
        {
            return this.list.Contains(info);
        }
        
        /// <summary>
        /// Starts at 1 and, for each grid with positive coverage at the position, ORs in its zone
        /// type; slowdown zones also multiply the result by a blend from 1 toward slowdownValue,
        /// weighted by coverage. Example: slowdownValue 0.5 at coverage 0.5 gives 0.75.
        /// </summary>
        public float GetSlowdownCoefficient(Vector2 position, out ZoneType zoneType)
        {
            float result = 1f;
            zoneType = ZoneType.None;

            for (int i = 0; i < this.zoneCoverages.Count; i++)
            {
                var coverage = this.zoneCoverages[i];
                ZoneInfo info = this.list[coverage.index];

                float value = coverage.GetCoverage(position);
                if (value <= 0f)
                    continue;

                zoneType |= info.zoneType;

                if ((info.zoneType & ZoneType.TowerSlowdown) == 0)
                    continue;

                result *= Mathf.Lerp(1f, info.slowdownValue, value);
            }

            return result;
        }
    }
}
