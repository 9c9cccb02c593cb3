/*
 * Turns a polygon outline into a flat UI mesh whose object sits at the polygon's centre. The 2D
 * points are triangulated, and the resulting indices are applied to the 3D points, so both lists
 * must hold the same vertices in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class FogOfWarPartComponent: UIMeshRenderer {
        public void SetPoints(List<Vector2> points2d, List<Vector3> points3d) {
            var tri = new Triangulator(points2d.ToArray());
            var indices = tri.Triangulate();

            var mesh = new Mesh();
            var vertices = points3d.ToArray();
            mesh.vertices = vertices;
            mesh.SetIndices(indices, MeshTopology.Triangles, 0);
            // Bounds are taken from the points' original positions and stay in use through the
            // loop below, because the re-centred vertices are not assigned until after it.
            mesh.RecalculateBounds();
            Vector3 center = mesh.bounds.center;
            float width = mesh.bounds.size.x;
            float height = mesh.bounds.size.y;
            
            // Moving the object to the bounds centre and subtracting that centre from each vertex
            // keeps the shape in the same place on screen. For points spanning (0,0) to (100,50),
            // the centre is (50,25), and the corner (100,50) becomes local (50,25).
            this.transform.localPosition = center;

            var uvs = new Vector2[mesh.vertices.Length];
            var normals = new Vector3[mesh.vertices.Length];
            for (int i = 0; i < points3d.Count; i++) {
                var pos = points3d[i];
                // z is set to 0, so the mesh is flattened into the object's plane.
                pos = new Vector3(pos.x - center.x, pos.y - center.y, 0f);
                vertices[i] = pos;
                
                // UVs stretch over the bounding box: in the same example, (100,50) maps to (1,1)
                // and (0,0) maps to (0,0).
                var x = (points3d[i].x - mesh.bounds.min.x) / width;
                var y = (points3d[i].y - mesh.bounds.min.y) / height;
                var uv = new Vector2(x, y);
                normals[i] = Vector3.back;

                uvs[i] = uv;
            }
            
            mesh.uv = uvs;
            mesh.normals = normals;
            
            mesh.vertices = vertices;
            
            // The previous mesh is cleared before this mesh replaces it.
            this.mesh.Clear(false);
            this.mesh = mesh;
        }
    }
}
