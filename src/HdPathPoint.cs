using UnityEngine;

/// <summary>
/// A point of an HdPath, with its two control points ("Prev" and "Next") as children.
/// </summary>
public class HdPathPoint : MonoBehaviour
{
    public bool DrawPoint = true;

    /// <summary>
    /// Moves the other control point to this point's position plus delta, delta being the offset
    /// from the given control point to this point, so the two stay opposite and the path passes
    /// smoothly through the point.
    /// </summary>
    public void SetPositionOfOther( HdControlPoint control, Vector3 delta )
    {
        foreach ( HdControlPoint other in GetComponentsInChildren<HdControlPoint>() )
        {
            if ( other != control )
            {
                other.transform.position = transform.position + delta;
            }
        }
    }
}
