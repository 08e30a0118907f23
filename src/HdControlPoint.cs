/*
 * Draws editor gizmos for one control point of a path. The global Globals.sDrawGizmos flag gates
 * both callbacks. The point expects to sit under an HdPathPoint, which itself sits under an
 * HdPath. It draws an icon only when the path and the parent point enable drawing. While selected,
 * it hands its offset from the parent point to SetPositionOfOther.
 */
using UnityEngine;

public class HdControlPoint : MonoBehaviour {
    
    private void OnDrawGizmos()
    {
        if (!Globals.sDrawGizmos) {
            return;
        }

        if ( transform.parent.parent != null )
        {
            HdPath path = transform.parent.parent.GetComponent<HdPath>();
            HdPathPoint pathPoint = transform.parent.GetComponent<HdPathPoint>();

            // View whole path.
            if ( path != null )
            {
                OnDrawPathControlPoints( path, pathPoint );
            }
        }
    }

    public virtual void OnDrawPathControlPoints( HdPath path, HdPathPoint pathPoint )
    {
        if ( path.mDrawControlPoints && path.mDrawGizmos && pathPoint.DrawPoint ) 
        {
            // The object name picks the icon: exactly "Prev" gets the P icon and any other name
            // gets the N icon.
            if ( name == "Prev" )
            {
                Gizmos.DrawIcon( transform.position, "/PathImages/ControlPointP.png" );
            } else {
                Gizmos.DrawIcon( transform.position, "/PathImages/ControlPointN.png" );
            }
        }
    }
    
    private void OnDrawGizmosSelected()
    {
        if (!Globals.sDrawGizmos) {
            return;
        }

        if ( transform.parent != null )
        {
            HdPathPoint pathPoint = transform.parent.GetComponent<HdPathPoint>();
            if ( pathPoint != null )
            {
                // The delta is the parent point minus this point. With the parent at (0,0,0) and
                // this point at (1,0,0), the delta is (-1,0,0).
                Vector3 delta = pathPoint.transform.position - transform.position;
                pathPoint.SetPositionOfOther( this, delta );   
            }
        }
    }
}
