/*
 * A segment between two optional endpoints, with comparison functions that order segments by
 * length for sorting.
 */
using UnityEngine;

namespace Delaunay.Geo
{
  public sealed class LineSegment
  {
    public Vector2? p0;
    public Vector2? p1;

    public LineSegment(Vector2? p0, Vector2? p1)
    {
      this.p0 = p0;
      this.p1 = p1;
    }

    /// <summary>
    /// Returns 1 when segment0 is shorter, so a sort puts the longest first; every endpoint must
    /// have a value.
    /// </summary>
    public static int CompareLengths_MAX(LineSegment segment0, LineSegment segment1)
    {
      float length0 = Vector2.Distance(segment0.p0.Value, segment0.p1.Value);
      float length1 = Vector2.Distance(segment1.p0.Value, segment1.p1.Value);
      if (length0 < length1)
      {
        return 1;
      }
      if (length0 > length1)
      {
        return -1;
      }
      return 0;
    }

    /// <summary>
    /// Negated, so a sort puts the shortest first.
    /// </summary>
    public static int CompareLengths(LineSegment edge0, LineSegment edge1)
    {
      return -CompareLengths_MAX(edge0, edge1);
    }

  }
}
