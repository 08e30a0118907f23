/*
 * Tests whether a point lies inside the x–y rectangle of a bounds, with edges counted as inside
 * and z ignored.
 */
using UnityEngine;

public static class BoundsExtensions
{
    public static bool Contains2D(this Bounds bounds, Vector2 point)
    {
        if (point.x <= bounds.max.x &&
            point.y <= bounds.max.y &&
            point.x >= bounds.min.x &&
            point.y >= bounds.min.y)
        {
        return true;
        }

        return false;
    }
}
