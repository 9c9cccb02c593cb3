/*
 * Builds and fades a mesh that outlines one player's zone. Create subdivides the zone polygon's
 * edges and passes the points through SkillsSpline. It then extrudes every spline node into six
 * vertices, forming three bands 2, 1 and 7 times scale wide, tinted with the player's internal
 * border color from the battle's direction-arrow settings. fillColors holds each vertex's
 * full-strength color, and colors receives a copy whose alpha is scaled by appearProgress /
 * appearDuration; the appear and hide tweens drive that ratio up and down. Hide fades back to zero
 * and then calls Destruct, which runs the hide callback once, clears the mesh and calls Recycle.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Environment;
using static BRINOLIO.Math;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Gameplay {
    
    public class BorderVisualizerComponent : MonoBehaviour {

        public float appearDuration = 1f;
        public MeshFilter meshFilter;
        
        /// <summary>
        /// Full-strength color of every vertex, six per spline node in vertex order; it is never
        /// faded itself.
        /// </summary>
        private readonly List<Color> fillColors = new List<Color>();
        /// <summary>
        /// Colors actually sent to the mesh. It must stay the same length as fillColors because
        /// UpdateColor writes to it by index.
        /// </summary>
        private readonly List<Color> colors = new List<Color>();
        
        /// <summary>
        /// Current fade position, from 0 to appearDuration. Hide starts its fade-out from here, so
        /// an interrupted appear fades out from where it stopped.
        /// </summary>
        private float appearProgress = 0f;
        
        /// <summary>
        /// Per-instance tag objects identify this component's appear and hide tweens so they can be
        /// removed by tag.
        /// </summary>
        private readonly object appearTag = new object();
        private readonly object hideTag = new object();

        private System.Action<BorderVisualizerComponent> onHiddenCallback;
        private bool isHiding = false;

        public void Create(List<Vector2> zone, 
                           float borderSegmentLength,
                           float scale,
                           float alpha,
                           int playerIndex) {

            // Resets all per-build state, so a component built again starts empty, not hiding and
            // with no pending callback.
            this.fillColors.Clear();
            this.colors.Clear();

            this.appearProgress = 0f;
            this.isHiding = false;
            this.onHiddenCallback = null;

            var player = BRINOLIO.Gameplay.Battle.current.players.GetByIndex(playerIndex);

            if (this.meshFilter == null) {
                return;
            }

            // An existing mesh is reused and overwritten rather than replaced.
            if (this.meshFilter.sharedMesh == null) {
                this.meshFilter.sharedMesh = new Mesh();
            }
            
            var spline = new SkillsSpline();
            var allPoints = new List<Vector2>();
            
            // The last zone point wraps to the first, so the outline is closed. A zero-length edge
            // gives 0 segments and a NaN step, but its loop test 0 < 0 fails, so duplicate
            // consecutive points add nothing.
            var count = zone.Count;
            for (var i = 0; i < count; ++i) {
                var next = (i + 1) % count;
                var currentPoint = zone[i];
                var nextPoint = zone[next];
                var line = new Line2D(currentPoint, nextPoint);
                var distance = line.GetDistance();
                // Each edge is split into equal steps no longer than borderSegmentLength; e.g. a
                // 10-unit edge with length 3 gives 4 steps of 2.5, adding points at 0, 2.5, 5 and
                // 7.5. The edge's end point is left to the next edge's loop.
                var segments = Mathf.CeilToInt(distance / borderSegmentLength);
                var step = distance / segments;
                for (float segment = 0f; segment < distance; segment += step) {
                    var point = line.GetPointByDistance(segment);
                    allPoints.Add(point);
                }
            }
            
            spline.SetPoints(allPoints.ToArray(), true);

            var nodes = spline.GetNodes();
            // If the spline yields no nodes, the mesh is left as it was and no appear tween
            // starts.
            if (nodes == null) {
                Debug.LogError("Failed to create border zones! Nodes is null. PlayerIndex: " + playerIndex + ", zones: " + count);
                return;
            }

            var vertices = new List<Vector2>();
            var directionArrow = BRINOLIO.Gameplay.Battle.current.parameters.directionArrow;
            var playerColor = player.info.color;
            var playerColors = directionArrow.colors.FirstOrDefault(x => x.playerColor == playerColor);
            var fillColorBase = playerColors.internalBorderColor;
            // All band colors share the player's internal border color and differ only in alpha: 0
            // at the band edges and 0.7 * alpha at the peak. For example, alpha 0.5 gives a peak
            // of 0.35.
            fillColorBase.a = 0f * alpha;
            var fillColorTarget = playerColors.internalBorderColor;
            fillColorTarget.a = 0.7f * alpha;
            var fillColorEmpty = playerColors.internalBorderColor;
            fillColorEmpty.a = 0f * alpha;
            
            var pointsCount = nodes.Count;
            for (var i = 0; i < pointsCount; ++i) {
                // Neighbours wrap around, so the first and last nodes treat each other as
                // adjacent.
                var previous = (i - 1 + pointsCount) % pointsCount;
                var next = (i + 1) % pointsCount;

                var point = nodes[i];
                var pointPrevious = nodes[previous];
                var pointNext = nodes[next];
                
                var nextLine = (pointNext - point);
                var nextDir = nextLine.normalized;
                var prevLine = (point - pointPrevious);
                var prevDir = prevLine.normalized;
                // The sum of the unit directions into and out of the node is an averaged tangent.
                // At a corner, the offset therefore splits the angle between the two edges instead
                // of following either edge.
                var finalDir = (nextDir + prevDir);
                var dir = finalDir.normalized;
                
                // Rotates the tangent 90° counterclockwise. Vertices are pushed along -normal, so
                // the side of the outline they land on depends on the winding of the zone points.
                var normal = new Vector2(-dir.y, dir.x);

                // The six vertices lie 0, 2, 2, 3, 3 and 10 times scale from the node along
                // -normal. Coinciding pairs at 2 and 3 let each band carry its own colors with no
                // blending across the join. For example, scale 0.5 puts them at 0, 1, 1, 1.5, 1.5
                // and 5.
                var pointSource = point;
                var pointTarget = pointSource - normal * 2f * scale;
                var pointSourceInternal = pointTarget;
                var pointTargetInternal = pointSourceInternal - normal * 1f * scale;
                var pointSourceExternal = pointTargetInternal;
                var pointTargetExternal = pointSourceExternal - normal * 7f * scale;

                vertices.Add(pointSource);
                vertices.Add(pointTarget);
                vertices.Add(pointSourceInternal);
                vertices.Add(pointTargetInternal);
                vertices.Add(pointSourceExternal);
                vertices.Add(pointTargetExternal);

                // Per-band alphas: the first band ramps from 0 at the node to the peak, the middle
                // band stays transparent, and the outer band ramps from the peak back to 0.
                this.fillColors.Add(fillColorBase);
                this.fillColors.Add(fillColorTarget);
                
                this.fillColors.Add(fillColorEmpty);
                this.fillColors.Add(fillColorEmpty);
                
                this.fillColors.Add(fillColorTarget);
                this.fillColors.Add(fillColorBase);
                
            }

            // colors starts as an alpha-0 copy, which also sizes it to match fillColors before
            // UpdateColor writes by index.
            for (int i = 0; i < this.fillColors.Count; ++i) {
                var color = this.fillColors[i];
                color.a = 0f;
                this.colors.Add(color);
            }
            
            var indices = new List<int>();
            // Node i and the next node are joined by five quads, one for each pair of consecutive
            // vertices j and j+1, built as triangles (p0,p2,p1) and (p1,p2,p3). Quads j=1 and j=3
            // join coinciding vertices and have zero width. The last node links back to node 0.
            // For example, 10 nodes give 60 vertices and 100 triangles, or 300 indices.
            for (int i = 0; i < pointsCount; ++i) {
                var nextIndex = (i + 1) % pointsCount;
                var left = i * 6;
                var right = nextIndex * 6;
                for (int j = 0; j < 5; ++j) {
                    var p0 = left + j;
                    var p1 = p0 + 1;
                    var p2 = right + j;
                    var p3 = p2 + 1;
                    indices.Add(p0);
                    indices.Add(p2);
                    indices.Add(p1);
                    indices.Add(p1);
                    indices.Add(p2);
                    indices.Add(p3);
                }
            }
            
            // z is set equal to y, so each vertex's depth follows its vertical position.
            this.meshFilter.sharedMesh.vertices = vertices
                .Select(x => new Vector3(x.x, x.y, x.y))
                .ToArray();
            this.meshFilter.sharedMesh.triangles = indices.ToArray();
            this.meshFilter.sharedMesh.RecalculateNormals();
            this.meshFilter.sharedMesh.RecalculateBounds();

            this.StartAppear();
        }

        private void StartAppear() {

            TweenerGlobal.gameTimeInstance.removeTweens(this.appearTag);
            TweenerGlobal.gameTimeInstance.removeTweens(this.hideTag);
            // onComplete pins appearProgress to exactly appearDuration, so the final alpha factor
            // is 1.
            TweenerGlobal.gameTimeInstance.addTween(this, this.appearDuration, 0f, this.appearDuration)
                  .tag(this.appearTag)
                  .onComplete(obj => {
                      this.appearProgress = this.appearDuration;
                      this.UpdateColor(this.appearProgress);
                  })
                  .onUpdate((obj, value) => {
                      this.appearProgress = value;
                      this.UpdateColor(this.appearProgress);
                  });

            // Applies zero alpha at once, so the mesh stays invisible until the first tween
            // update.
            this.UpdateColor(0f);
        }

        private void UpdateColor(float progress) {

            // For example, with appearDuration 1 and progress 0.25, a fill alpha of 0.7 becomes
            // 0.175.
            var alpha = progress / this.appearDuration;

            for (int i = 0; i < this.fillColors.Count; ++i) {
                var color = this.fillColors[i];
                color.a = color.a * alpha;
                this.colors[i] = color;
            }
            
            // colors holds six entries per node, the same as the vertex count, which the mesh
            // requires.
            this.meshFilter.sharedMesh.SetColors(this.colors);

        }

        public void Clear() {
            if (this.meshFilter == null) return;
            if (this.meshFilter.sharedMesh != null) {
                this.meshFilter.sharedMesh.Clear();
            }
        }

        public void Hide(bool immediate = false, System.Action<BorderVisualizerComponent> onHidden = null) {

            // The callback is stored before the checks, so a second Hide during a fade still
            // replaces the callback Destruct will run, while the running fade continues.
            this.onHiddenCallback = onHidden;

            // immediate skips the fade and destructs at once, even if a fade-out is already
            // running.
            if (immediate == true) {
                this.Destruct();
                return;
            }

            if (this.isHiding == true) return;
            this.isHiding = true;
            
            TweenerGlobal.gameTimeInstance.removeTweens(this.appearTag);
            TweenerGlobal.gameTimeInstance.removeTweens(this.hideTag);
            
            // Starts from the current progress, so an appear interrupted halfway fades out from
            // half strength rather than from full.
            var progress = this.appearProgress;
            TweenerGlobal.gameTimeInstance.addTween(this, this.appearProgress, progress, 0f)
                  .tag(this.hideTag)
                  .onComplete(obj => {
                      this.Destruct();
                  })
                  .onUpdate((obj, value) => {
                      this.appearProgress = value;
                      this.UpdateColor(this.appearProgress);
                  });

        }

        public void Destruct() {
            
            this.fillColors.Clear();
            this.colors.Clear();

            // Tweens are removed before the callback runs, so no pending update or completion
            // touches the cleared lists or calls Destruct again.
            TweenerGlobal.gameTimeInstance.removeTweens(this.appearTag);
            TweenerGlobal.gameTimeInstance.removeTweens(this.hideTag);
            if (this.onHiddenCallback != null) this.onHiddenCallback(this);
            // Cleared after one call, so a later Destruct does not repeat the callback.
            this.onHiddenCallback = null;
            this.Clear();
            this.Recycle();
        }
    }

}
