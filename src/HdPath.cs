using UnityEngine;

/// <summary>
/// A path through its child path points (HdPathPoint), in child order. From one point to the next
/// it follows the cubic Bezier curve set by the first point's "Next" control point and the second
/// point's "Prev" control point; a missing control point counts as lying on its path point.
/// </summary>
public class HdPath : MonoBehaviour
{
    public bool mDrawGizmos = true;
    public bool mDrawControlPoints = true;

    /// <summary>
    /// Collects the path points; call again after adding or removing any.
    /// </summary>
    public void Init()
    {
        mPoints = new HdPathPoint[0];
        foreach ( Transform child in transform )
        {
            HdPathPoint point = child.GetComponent<HdPathPoint>();
            if ( point != null )
            {
                System.Array.Resize( ref mPoints, mPoints.Length + 1 );
                mPoints[mPoints.Length - 1] = point;
            }
        }
    }

    public int GetNumberOfPoints()
    {
        return mPoints.Length;
    }

    /// <summary>
    /// The world position at t along the path: 0 is the first point, 1 the last, and each stretch
    /// between two points takes an equal share of t.
    /// </summary>
    public Vector3 GetPointAt( float t )
    {
        HdDebug.Assert( mPoints.Length > 0, string.Format( "Path '{0}' has no points; was Init called?", name ) );
        if ( mPoints.Length == 1 )
        {
            return mPoints[0].transform.position;
        }

        float scaled = Mathf.Clamp01( t ) * ( mPoints.Length - 1 );
        int index = Mathf.Min( Mathf.FloorToInt( scaled ), mPoints.Length - 2 );
        float u = scaled - index;
        float v = 1.0f - u;

        Vector3 p0 = mPoints[index].transform.position;
        Vector3 p1 = ControlPosition( mPoints[index], "Next" );
        Vector3 p2 = ControlPosition( mPoints[index + 1], "Prev" );
        Vector3 p3 = mPoints[index + 1].transform.position;
        return v * v * v * p0 + 3.0f * v * v * u * p1 + 3.0f * v * u * u * p2 + u * u * u * p3;
    }

    private static Vector3 ControlPosition( HdPathPoint point, string controlName )
    {
        Transform control = point.transform.Find( controlName );
        return control != null ? control.position : point.transform.position;
    }

    // Data
    private HdPathPoint[] mPoints = new HdPathPoint[0];
}
