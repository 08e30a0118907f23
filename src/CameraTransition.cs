/*
 * Moves a camera from its current pose to the position, Euler rotation and field of view held by
 * TargetView. Apply records both ends and the start time, so TargetView must be set before it is
 * called. Update interpolates each frame until two seconds have passed, then Stop snaps every
 * value onto the target.
 */
using UnityEngine;

public class CameraTransition : CameraEffect
{
	private Camera m_camera;
	private Transform m_cachedTransform;

    private bool m_transitioning;
	private float m_transitionTimeStart;
	private float m_transitionTimeEnd;
	
	private Vector3 m_posStart;
	private Vector3 m_posEnd;
	
	private Vector3 m_rotStart;
	private Vector3 m_rotEnd;
	
	private float m_fovStart;
	private float m_fovEnd;

	public CameraTransition( Camera cameraObject)
	{
		m_camera = cameraObject;
		m_cachedTransform = m_camera.transform;
	}

	public CameraView TargetView
	{
		set;
		get;
	}
	
	public void Apply()
	{
		m_transitionTimeStart = Time.time;
		// The transition window is fixed at two seconds after Apply.
		m_transitionTimeEnd = m_transitionTimeStart + 2.0f;
		m_transitioning = true;
		
		m_posStart = new Vector3( m_cachedTransform.position.x, m_cachedTransform.position.y, m_cachedTransform.position.z );
		m_posEnd = TargetView.PositionValue;

		Vector3 rotation = m_cachedTransform.rotation.eulerAngles;
		m_rotStart = new Vector3( rotation.x, rotation.y, rotation.z );
		m_rotEnd = TargetView.RotationValue;
		
		m_fovStart = m_camera.fieldOfView;
		m_fovEnd = TargetView.FovValue;
	}
	
	
	public void Update()
	{
		if( m_transitioning )
		{
			if( Time.time >= m_transitionTimeEnd )
			{
				Stop();
			}
			else
			{
                // t is the number of seconds elapsed since Apply, passed directly as the
                // interpolation factor.
                float t = Time.time - m_transitionTimeStart;
				m_cachedTransform.position = Vector3.Lerp( m_posStart, m_posEnd, t );
				// Euler angles are interpolated one component at a time, so going from 350 to 10
				// degrees turns through 340 degrees rather than 20.
				m_cachedTransform.rotation = Quaternion.Euler( Vector3.Lerp( m_rotStart, m_rotEnd, t ) );
				m_camera.fieldOfView = Mathf.Lerp( m_fovStart, m_fovEnd, t );
			}
		}
	}
    
	/// <summary>
	/// Stop always finishes on the target pose, even when called before the window ends.
	/// </summary>
	public void Stop()
	{
		m_transitioning = false;
		m_cachedTransform.position = m_posEnd;
		m_cachedTransform.rotation = Quaternion.Euler( m_rotEnd );
		m_camera.fieldOfView = m_fovEnd;
	}
	
	public bool IsActive()
	{
		return m_transitioning;
	}
}
