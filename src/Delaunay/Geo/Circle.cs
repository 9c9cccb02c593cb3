/*
 * Plain data holder for a circle: a mutable 2D center and radius, with a readable text form.
 */
using UnityEngine;

namespace Delaunay.Geo
{
  public sealed class Circle
  {
    public Vector2 center;
    public float radius;

    public Circle(float centerX, float centerY, float radius )
    {
        center = new Vector2( centerX, centerY );
        this.radius = radius;
    }

    public override string ToString()
    {
        return "Circle (center: " + center.ToString() + "; radius: " + radius.ToString() + ")";
    }
  }
}
