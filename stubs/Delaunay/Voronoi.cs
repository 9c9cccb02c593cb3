// Stand-in for the Delaunay/Voronoi library (Delaunay.Voronoi, Site, Edge, Geo.Winding; VoronoiNS remainders): written from the game's calls; not the library's code.
using System.Collections.Generic;
using UnityEngine;

namespace Delaunay.Geo {

    public enum Winding {
        NONE = 0,
        CLOCKWISE,
        COUNTERCLOCKWISE,
    }

}

namespace Delaunay {

    /// <summary>One input point of the diagram.</summary>
    public sealed class Site {
        public Vector2 Coord { get; private set; }
        public uint color { get; private set; }
        public int siteIndex { get; private set; }
        public float x { get { return this.Coord.x; } }
        public float y { get { return this.Coord.y; } }

        internal Site(Vector2 coord, int index, uint color) {
            this.Coord = coord;
            this.siteIndex = index;
            this.color = color;
        }

        public override string ToString() {
            return "Site " + this.siteIndex + ": " + this.Coord;
        }
    }

    /// <summary>The border between two neighbouring cells, clipped to the plot bounds.</summary>
    public sealed class Edge {
        public Site leftSite { get; internal set; }
        public Site rightSite { get; internal set; }
        public Vector2 start { get; internal set; }
        public Vector2 end { get; internal set; }
        /// <summary>True when a part of the border lies inside the plot bounds.</summary>
        public bool visible { get; internal set; }
    }

    /// <summary>
    /// The Voronoi diagram of a set of points inside a rectangle: each point's cell is the rectangle cut by the
    /// perpendicular bisectors towards every other point.
    /// </summary>
    public sealed class Voronoi {

        private readonly List<Site> sites = new List<Site>();
        private readonly List<List<Vector2>> regions = new List<List<Vector2>>();
        private readonly List<Edge> edges = new List<Edge>();

        public Rect plotBounds { get; private set; }

        public Voronoi(List<Vector2> points, List<uint> colors, Rect plotBounds) {
            this.plotBounds = plotBounds;
            for (int i = 0; i < points.Count; ++i) this.sites.Add(new Site(points[i], i, colors != null && i < colors.Count ? colors[i] : 0u));

            var neighbours = new List<List<int>>();
            for (int i = 0; i < this.sites.Count; ++i) {
                List<int> labels;
                this.regions.Add(this.BuildCell(i, out labels));
                neighbours.Add(labels);
            }

            for (int i = 0; i < this.sites.Count; ++i) {
                var region = this.regions[i];
                var labels = neighbours[i];
                for (int k = 0; k < region.Count; ++k) {
                    var j = labels[k];
                    if (j <= i) continue;
                    var a = region[k];
                    var b = region[(k + 1) % region.Count];
                    this.edges.Add(new Edge {
                        leftSite = this.sites[i],
                        rightSite = this.sites[j],
                        start = a,
                        end = b,
                        visible = (b - a).sqrMagnitude > 1e-8f,
                    });
                }
            }
        }

        /// <summary>The cell of site i; labels[k] is the site on the other side of the edge from vertex k to k+1 (-1: the bounds).</summary>
        private List<Vector2> BuildCell(int i, out List<int> labels) {
            var r = this.plotBounds;
            var poly = new List<Vector2> { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMax, r.yMax), new Vector2(r.xMin, r.yMax) };
            labels = new List<int> { -1, -1, -1, -1 };
            var si = this.sites[i].Coord;
            if (r.Contains(si) == false) {
                labels.Clear();
                return new List<Vector2>();
            }
            for (int j = 0; j < this.sites.Count && poly.Count > 0; ++j) {
                if (j == i) continue;
                var sj = this.sites[j].Coord;
                var n = sj - si;
                if (n.sqrMagnitude < 1e-12f) continue;
                var m = (si + sj) * 0.5f;
                var newPoly = new List<Vector2>();
                var newLabels = new List<int>();
                for (int k = 0; k < poly.Count; ++k) {
                    var cur = poly[k];
                    var nxt = poly[(k + 1) % poly.Count];
                    var fc = Vector2.Dot(cur - m, n);
                    var fn = Vector2.Dot(nxt - m, n);
                    var curIn = fc <= 0f;
                    var nxtIn = fn <= 0f;
                    if (curIn == true) {
                        newPoly.Add(cur);
                        newLabels.Add(labels[k]);
                        if (nxtIn == false) {
                            newPoly.Add(cur + (nxt - cur) * (fc / (fc - fn)));
                            newLabels.Add(j);
                        }
                    } else if (nxtIn == true) {
                        newPoly.Add(cur + (nxt - cur) * (fc / (fc - fn)));
                        newLabels.Add(labels[k]);
                    }
                }
                poly = newPoly;
                labels = newLabels;
            }
            return poly;
        }

        public List<Edge> Edges() {
            return this.edges;
        }

        /// <summary>The corners of the cell of the site at p (counter-clockwise); empty for no such site.</summary>
        public List<Vector2> Region(Vector2 p) {
            for (int i = 0; i < this.sites.Count; ++i) {
                if (this.sites[i].Coord == p) return new List<Vector2>(this.regions[i]);
            }
            return new List<Vector2>();
        }

        public void Dispose() {
            this.sites.Clear();
            this.regions.Clear();
            this.edges.Clear();
        }

    }

}

namespace VoronoiNS {

    public enum VoronoiEdgePathNodeType {
        EDGE,
        VERTEX,
    }

    /// <summary>A corner where cells meet.</summary>
    public class VoronoiCellVertex {
        public Vector3 position;
    }

}
