/*
 * Turns per-color collections of cell border lines into outlines and offset polylines. Line
 * equality treats two segments as the same when their endpoints match within a tolerance in either
 * order. GetZones uses that equality to drop borders shared within one color. It then chains the
 * remaining segments end to end into Zone point lists, extending at whichever end connects.
 * GetLines shifts each zone point sideways along the local perpendicular by an offset.
 */
using System.Collections.Generic;
using System.Linq;
using Delaunay;
using UnityEngine;

namespace VoronoiNS
{
    [System.Serializable]
    public struct Line
    {
        public Vector2 cell;
        public Vector2 p1;
        public Vector2 p2;

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Line x = (Line)obj;
            // The tolerance applies to squared length, so endpoints within 0.1 of each other
            // match; either endpoint order counts as equal.
            const float dis = 0.01f;
            return (x.p1 - p1).sqrMagnitude <= dis && (x.p2 - p2).sqrMagnitude <= dis  
                || (x.p2 - p1).sqrMagnitude <= dis && (x.p1 - p2).sqrMagnitude <= dis;
        }
    }
    
    public class Zone
    {
        public struct Point
        {
            public Vector2 point;
            public Vector2 cell;
             
            /// <summary>
            /// Averages the unit directions into and out of the point and turns the result
            /// clockwise by 90 degrees; e.g. a straight run along +x gives (0,-1), so offset 2
            /// moves the point 2 down. Opposite directions cancel to zero and leave the point where
            /// it is.
            /// </summary>
            public Vector3 GetWithOffset(float offset, Vector2 prev, Vector2 next)
            {
                Vector2 direction = ((next - point).normalized + (point - prev).normalized).normalized;
                return (point + new Vector2(direction.y, -direction.x) * offset);
            }
        }
        
        public int color;
        public List<Point> points = new List<Point>();
    }

    public class LinesSegmentator
    {
        /// <summary>
        /// Takes the first line with an endpoint within squared distance 0.001 of either end of
        /// source, checking source.p2 first, removes it from the list and returns its far endpoint.
        /// direction is true when the line attached at source.p2. cell is written on every
        /// iteration, so on success it holds the matched line's cell.
        /// </summary>
        static bool FindNextLine(Line source, List<Line> lines, out Vector2 result, out Vector2 cell, out bool direction)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                cell = line.cell;
                if ((source.p2 - line.p1).sqrMagnitude < 0.001f)
                {
                    direction = true;
                    result = line.p2;
                    lines.RemoveAt(i);
                    return true;
                }
                
                if ((source.p2 - line.p2).sqrMagnitude < 0.001f)
                {
                    direction = true;
                    result = line.p1;
                    lines.RemoveAt(i);
                    return true;
                }
                
                if ((source.p1 - line.p2).sqrMagnitude < 0.001f)
                {
                    direction = false;
                    result = line.p1;
                    lines.RemoveAt(i);
                    return true;
                }
                
                if ((source.p1 - line.p1).sqrMagnitude < 0.001f)
                {
                    direction = false;
                    result = line.p2;
                    lines.RemoveAt(i);
                    return true;
                }
            }

            result = Vector2.zero;
            direction = false;
            cell = Vector2.zero;
            return false;
        }

        public static List<Zone> GetZones(Dictionary<int, List<Line>> linesByColors)
        {
            List<Zone> zones = new List<Zone>();
            foreach (KeyValuePair<int,List<Line>> lines in linesByColors)
            {
                // This is the dictionary's own list, not a copy; it is only read.
                List<Line> linesClone0 = lines.Value;

                List<Line> linesClone = new List<Line>();
                for (int i = 0; i < linesClone0.Count; i++)
                {
                    Line item = linesClone0[i];
                    // The count includes item itself, so a count above 1 means another line of
                    // this color equals it; every such copy is dropped, leaving only lines not
                    // shared within the color.
                    if (linesClone0.Count(x => (item.Equals(x)) == true) > 1)
                    {
                        continue;
                    }
                    
                    linesClone.Add(item);
                }
                
                // Caps the loop at 999 passes per color.
                int protection = 0;
                int limit = 1000;
                Line line = new Line();
                Zone zone = null;
                while(linesClone.Count > 0)
                {
                    protection++;
                    if (protection >= limit)
                    {
                        break;
                    }
                            
                    Vector2 cell;
                    bool direction;
                    Vector2 line2;
                    // While a segment joins either end of the current chain, the zone grows at
                    // that end and line keeps the chain's two ends; a null zone forces a fresh
                    // start.
                    if (zone != null && FindNextLine(line, linesClone, out line2, out cell, out direction))
                    {
                        if (direction)
                        {
                            line.p2 = line2;
                            zone.points.Add(new Zone.Point { cell = cell, point = line2 } );
                        }
                        else
                        {
                            line.p1 = line2;
                            zone.points.Insert(0, new Zone.Point { cell = cell, point = line2 } );
                        }
                    }
                    else
                    {
                        // No segment connects, so the next remaining one starts a new zone of this
                        // color.
                        line = linesClone[0];
                        linesClone.RemoveAt(0);
                        
                        zone = new Zone();
                        zone.color = lines.Key;
                        zones.Add(zone);
                        zone.points.Add(new Zone.Point { cell =  line.cell, point =  line.p1 });
                        zone.points.Add(new Zone.Point { cell =  line.cell, point =  line.p2 });
                    }
                }
            }

            foreach (Zone zone in zones)
            {
                // Drops each zone's first point; e.g. a loop A,B,C,A closed at its end becomes
                // B,C,A with no repeated vertex.
                zone.points.RemoveAt(0);
            }
            
            return zones;
        }

        /// <summary>
        /// Returns every zone point shifted by offset, treating the points as a closed ring; offset
        /// 0 returns them unchanged.
        /// </summary>
        public static List<Vector2> GetLines(Zone zone, float offset = 0)
        {
            List<Vector2> lines = new List<Vector2>();
            List<Zone.Point> points = zone.points;
            int length = points.Count;

            for (int i = 0; i < length; i++)
            {
                Vector2 p1 = GetPointWithOffset(points, i, offset);
                lines.Add(p1);
            }

            return lines;
        }
        
        static Vector2 GetPointWithOffset(List<Zone.Point> points, int index, float offset)
        {
            int prev = (index - 1 + points.Count) % points.Count;
            int next = (index + 1) % points.Count;
            int index2 = (index + points.Count) % points.Count;
            Vector2 p1 = points[prev].point, p2 = points[next].point;
            return points[index2].GetWithOffset(offset, p1, p2);
        }
    }
}
