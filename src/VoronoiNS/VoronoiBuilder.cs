/*
 * Builds Voronoi cells from a GameObject's direct children and groups their borders by color.
 * BuildOnce turns each direct child's local position into a site, runs the Voronoi generator
 * inside rect, and wraps the output in a VoronoiDiagram whose cells hold their region polygon and
 * border lines. Random or Colors then assign cell colors. Build pools the border lines per color,
 * draws them for debugging, pauses the editor and hands them to LinesSegmentator.GetZones.
 * VoronoiCellEdge and VoronoiEdgePath describe paths that alternate between vertices and edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using UnityEngine;
using Delaunay;

namespace VoronoiNS
{
    public class Test : MonoBehaviour
    {
        private List<Zone> zones;
        public float offset;

        public Rect rect;
        public int renIndex;
        public LineRenderer ren;
        VoronoiDiagram map;
        
        [ContextMenu("Build")]
        public void BuildOnce()
        {
            List<Vector2> points = new List<Vector2>();
            List<uint> ints = new List<uint>();
            Transform[] children = GetComponentsInChildren<Transform>();
            foreach(Transform child in children)
            {
                // GetComponentsInChildren also returns this transform and deeper descendants, so
                // only direct children become sites.
                if (child.parent == transform && child != transform)
                {
                    // Each site gets 0 in the list passed alongside the points; the Vector2
                    // conversion drops the z of localPosition.
                    ints.Add(0);
                    points.Add(child.localPosition);
                }
            }
            
            Voronoi voronoi = new Voronoi(points, ints, rect);
            // true places each cell position on x,y with z = 0.
            map = VoronoiDiagram.CreateDiagramFromVoronoiOutput(voronoi, true);
        }
        
        [ContextMenu("Random")]
        public void Random()
        {
            foreach (KeyValuePair<Site, VoronoiCell> cell in map.generatedCells)
            {
                // Range with int bounds excludes the maximum, giving colors 0 to 3.
                cell.Value.color = UnityEngine.Random.Range(0, 4);
            }
        }
        
        [ContextMenu("Colors")]
        public void Colors()
        {
            foreach (KeyValuePair<Site, VoronoiCell> cell in map.generatedCells)
            {
                // Each cell takes the owner index of the gameplay point whose position equals the
                // cell's x,y under Vector2 ==.
                cell.Value.color = Battle.current.gameplay.points.FirstOrDefault(x => x.position == (Vector2)cell.Value.position).GetOwner().index;
            }
        }

        public void Build()
        {
            if (map == null)
            {
               return;
            }

            Dictionary<Site, VoronoiCell> cells = map.generatedCells;
            Dictionary<int, List<Line>> linesByColors = new Dictionary<int, List<Line>>();
            foreach (KeyValuePair<Site,VoronoiCell> cellPair in cells)
            {
                VoronoiCell cell = cellPair.Value;
                List<Line> list;
                // Cells of one color pool their lines; the first list is copied, so appending
                // never alters a cell's own lines.
                if (linesByColors.TryGetValue(cell.color, out list))
                {
                    list.AddRange(cell.lines);
                    continue;
                }
                linesByColors.Add(cell.color, new List<Line>(cell.lines));
            }

            Vector2 offs = Vector2.zero;
            foreach (KeyValuePair<int,List<Line>> lines in linesByColors)
            {
                foreach (Line line in lines.Value)
                {
                    // The offset grows by (-1,1) per drawn line, e.g. the third line is shifted by
                    // (-3,3), so overlapping borders stay apart on screen.
                    offs += Vector2.up;
                    offs += Vector2.left;
                    Debug.DrawLine(line.p1 + offs, line.p2 + offs, new Color(0, 1, 0, 0.5f));
                }
            }
            // Pauses the editor before the zones are built.
            Debug.Break();
            zones = LinesSegmentator.GetZones(linesByColors);
        }
        
        static Vector2 GetPointWithOffset(List<Zone.Point> points, int index, float offset)
        {
            // Indices wrap around the list, e.g. with 4 points index 0 has previous 3 and next 1.
            int prev = (index - 1 + points.Count) % points.Count;
            int next = (index + 1) % points.Count;
            int index2 = (index + points.Count) % points.Count;
            Vector2 p1 = points[prev].point, p2 = points[next].point;
            return points[index2].GetWithOffset(offset, p1, p2);
        }
    }

    /// <summary>
    /// One Voronoi site's cell: its site position, a color group, its region polygon and the border
    /// lines built from that polygon.
    /// </summary>
    public class VoronoiCell
    {
        public Vector3 position;
        public int color;
        public List<Vector2> region;
        public List<Line> lines;

        /// <summary>
        /// Averages the region's vertices (a vertex mean, not an area centroid) into the point
        /// stored on every line. It then links each vertex to the previous one and closes with
        /// first to last; e.g. A,B,C gives (B,A), (C,B), (A,C). The region must be non-empty, since
        /// the closing line reads region[0].
        /// </summary>
        public void Build()
        {
            lines = new List<Line>();
            Vector2 cell = Vector2.zero;
            for (int i = 0, j = region.Count; i < j; i++)
            {
                cell += region[i];
            }

            cell /= region.Count;
            
            for (int i = 1, j = region.Count; i < j ; i++)
            {
                lines.Add(new Line() { p1 = region[i], p2 = region[i - 1], cell = cell});
            }
            lines.Add(new Line() { p1 = region[0], p2 = region[region.Count - 1], cell = cell});
        }
    }

    public class VoronoiCellEdge
    {
        public Vector3 position;
        public VoronoiCell cell1;
        public VoronoiCell cell2;
        public VoronoiCellVertex edgeVertexA;
        public VoronoiCellVertex edgeVertexB;
    }

    public class VoronoiDiagram
    {
        public Dictionary<Site, VoronoiCell> generatedCells = new Dictionary<Site, VoronoiCell>();

        public static VoronoiDiagram CreateDiagramFromVoronoiOutput(Voronoi voronoiGenerator, bool useUnity2DCoordsNot3D)
        {
            VoronoiDiagram voronoiDiagram = new VoronoiDiagram();
            Dictionary<Site, VoronoiCell> generatedCells = new Dictionary<Site, VoronoiCell>();
            List<Edge> visibleEdges = voronoiGenerator.Edges();
            foreach (Edge voronoiEdge in visibleEdges)
            {
                if (!voronoiEdge.visible)
                {
                    continue;
                }

                // Each visible edge touches two sites; a cell is created when its site is first
                // seen, and its region and lines are recomputed each time another of its edges
                // appears.
                Site[] v = new[] { voronoiEdge.leftSite, voronoiEdge.rightSite };
                foreach (Site cell in v)
                {
                    VoronoiCell cell1 = null;
                    if (generatedCells.ContainsKey(cell))
                    {
                        cell1 = generatedCells[cell];
                    }

                    if (cell1 == null)
                    {
                        cell1 = new VoronoiCell();
                        // With the 2D flag, site y goes to position y; otherwise it goes to z.
                        cell1.position = new Vector3(cell.Coord.x, useUnity2DCoordsNot3D ? cell.Coord.y : 0, useUnity2DCoordsNot3D ? 0 : cell.Coord.y);
                        generatedCells.Add(cell, cell1);
                    }

                    cell1.region = voronoiGenerator.Region(cell.Coord);
                    cell1.Build();
                }
            }

            voronoiDiagram.generatedCells = generatedCells;
            return voronoiDiagram;
        }
    }

    public class VoronoiEdgePathNode
    {
        public VoronoiCellEdge edge;
        public VoronoiCellVertex vertex;
        public VoronoiEdgePathNodeType nodeType;

        public VoronoiEdgePathNode(VoronoiCellEdge e)
        {
            this.nodeType = VoronoiEdgePathNodeType.EDGE;
            this.edge = e;
        }

        public VoronoiEdgePathNode(VoronoiCellVertex v)
        {
            this.nodeType = VoronoiEdgePathNodeType.VERTEX;
            this.vertex = v;
        }
    }

    public class VoronoiEdgePath
    {
        public List<VoronoiEdgePathNode> pathNodes;
        
        public void AddJumpToVertex( VoronoiCellVertex vertex )
        {
            if ( pathNodes == null )
            {
                pathNodes = new List<VoronoiEdgePathNode>();
            }
            pathNodes.Add( new VoronoiEdgePathNode( vertex ) );
        }
        
        /// <summary>
        /// isAFirstBSecond walks the edge from A to B. The start vertex is added only when the path
        /// is empty, so each later edge must start where the path ends; e.g. AddEdge(e1, true) then
        /// AddEdge(e2, false) gives A1, e1, B1, e2, A2.
        /// </summary>
        public void AddEdge( VoronoiCellEdge edge, bool isAFirstBSecond )
        {
            if ( pathNodes == null )
            {
                pathNodes = new List<VoronoiEdgePathNode>();
            }
            if ( pathNodes.Count < 1 )
            {
                if ( isAFirstBSecond )
                {
                    pathNodes.Add( new VoronoiEdgePathNode( edge.edgeVertexA ) );
                }
                else
                {
                    pathNodes.Add( new VoronoiEdgePathNode( edge.edgeVertexB ) );
                }
            }
            pathNodes.Add( new VoronoiEdgePathNode( edge ) );
            if ( isAFirstBSecond )
            {
                pathNodes.Add( new VoronoiEdgePathNode( edge.edgeVertexB ) );
            }
            else
            {
                pathNodes.Add( new VoronoiEdgePathNode( edge.edgeVertexA ) );
            }
        }
    }
}
