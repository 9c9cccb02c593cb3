/*
 * Computes a closed polygon's area and winding from one shared shoelace sum over its vertex list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Delaunay.Geo
{
  public sealed class Polygon
  {
    /// <summary>
    /// The caller's list itself is kept, so later edits to it change the results.
    /// </summary>
    private List<Vector2> _vertices;

    public Polygon(List<Vector2> vertices)
    {
      _vertices = vertices;
    }

    public float Area()
    {
      return Mathf.Abs(SignedDoubleArea() * 0.5f);
    }

    public Winding Winding()
    {
      float signedDoubleArea = SignedDoubleArea();
      if (signedDoubleArea < 0)
      {
        return Delaunay.Geo.Winding.CLOCKWISE;
      }
      if (signedDoubleArea > 0)
      {
        return Delaunay.Geo.Winding.COUNTERCLOCKWISE;
      }
      return Delaunay.Geo.Winding.NONE;
    }

    /// <summary>
    /// Adds the cross product of each vertex with the next one, wrapping from the last to the
    /// first; e.g. (0,0),(1,0),(0,1) sums to 1, giving area 0.5 and counterclockwise. An empty list
    /// sums to 0.
    /// </summary>
    private float SignedDoubleArea()
    {
      int index, nextIndex;
      int n = _vertices.Count;
      Vector2 point, next;
      float signedDoubleArea = 0;
      for (index = 0; index < n; ++index)
      {
        nextIndex = (index + 1) % n;
        point = _vertices[index];
        next = _vertices[nextIndex];
        signedDoubleArea += point.x * next.y - next.x * point.y;
      }
      return signedDoubleArea;
    }
  }
}
