/*
 * Drives a camera along a path spawned from a prefab, then optionally blends it to a fixed pose.
 * Init spawns the path and picks the look-at target, SetBlendTarget arms the blend, Apply starts a
 * run, and Update must be called every frame to advance it. A run has two phases that share m_t.
 * The path phase moves position and field of view while facing the target. The blend phase,
 * entered only after SetBlendTarget, interpolates from the pose reached at the path's end.
 * Finishing either phase clears m_active; if a callback was given, it also destroys the path
 * object and invokes the callback.
 */
using UnityEngine;
using System;

public class CameraPathBehaviour : ICameraBehaviour
{
	private HdCameraPath m_camPath;
	private Camera m_camera;
	private Transform m_lookAt;
	private bool m_BlendEnabled = false;
	private float m_BlendTime = 1.0f;
	private Vector3 m_blendStartPos;
	private float m_blendStartFov;
	private Quaternion m_blendStartAngles;

	private Vector3 m_blendEndPos;
	private bool m_blendTarget=false;
	private Vector3 m_blendEndLookAt;
	private Quaternion m_blendEulerAngles;
	private float m_blendEndFov;

	private Action m_onFinishedCallback;
	public void Init( Camera camera, Vector3 initPos, bool overridePos, Transform lookAt, GameObject camPathPrefab, Action onFinishedCallback = null)
	{
		m_camera = camera;
		m_lookAt = lookAt;
		m_onFinishedCallback = onFinishedCallback;

		var obj = UnityEngine.Object.Instantiate( camPathPrefab ) as GameObject;
		m_camPath = obj.GetComponent<HdCameraPath>();
		m_camPath.Init();
		
		// The path's own look-at marker is hidden, but it can still be the default target below
		// because LookAt only reads its transform.
		m_camPath.LookAtObj.gameObject.SetActive( false );
		
		if( m_lookAt == null )
		{
			m_lookAt = m_camPath.LookAtObj;
		}
		
		
		if( overridePos )
		{
			// Only x and z come from initPos, so the path keeps the height authored in its prefab.
			m_camPath.transform.position = new Vector3( initPos.x, m_camPath.transform.position.y, initPos.z);
		}
	}

	public void SetBlendTarget( Vector3 blendEndPos, Vector3 blendEndLookAt, Quaternion blendEulerAngles, float blendEndFov, float time )
	{
		m_blendEndPos = blendEndPos;
		m_blendEndLookAt = blendEndLookAt;
		m_blendEulerAngles = blendEulerAngles;
		m_blendEndFov = blendEndFov;
		m_BlendTime = time;

		m_BlendEnabled = true;
	}

	private float m_t;
	private bool m_active;
	private float m_direction = 1.0f;
	private Vector3 m_startPos;

	public void Apply()
	{
		if( m_active == false )
		{
			m_t = 0;
			m_direction = 1.0f;
			m_startPos = m_camPath.GetPointAt(0);
			m_active = true;
		}
	}

	public void Update()
	{
		if( m_active )
		{
			if( !m_blendTarget )
			{
				if( m_direction == 1.0f )
				{
					// m_t grows by deltaTime divided by the path Time, so a 4 second path at 60
					// fps adds about 0.0042 per frame. A path Time of 0 gives infinity, which
					// Clamp01 turns into 1 on the first frame.
					m_t = Mathf.Clamp01( m_t + m_direction * Time.deltaTime / m_camPath.Time);
					// m_startPos is the point at 0, and lerping by m_t again eases onto the path:
					// at m_t = 0.5 the camera sits halfway between the start and the path's point
					// at 0.5.
					m_camera.transform.position = Vector3.Lerp( m_startPos, m_camPath.GetPointAt( m_t ), m_t);
					m_camera.fieldOfView = Mathf.Lerp( m_camPath.StartFoV, m_camPath.EndFoV, m_t );
					
					if( m_lookAt != null)
					{
						m_camera.transform.LookAt( m_lookAt);
					}
				
					if( m_t >= 1.0f)
					{
						// The pose reached at the end of the path becomes the start of the blend,
						// and m_t restarts from 0.
						if( m_BlendEnabled )
						{
							m_t = 0;
							m_direction = 1.0f;
							m_blendStartPos = m_camera.transform.position;
							m_blendStartAngles = m_camera.transform.rotation;
							m_blendStartFov = m_camera.fieldOfView;
							m_blendTarget = true;
						}
						else
						{
							m_direction = 0.0f;
							
							m_active = false;
							if(m_onFinishedCallback != null )
							{
								// The path object is destroyed only when a callback was supplied.
								UnityEngine.Object.Destroy( m_camPath.gameObject );
								m_onFinishedCallback();
							}
						}
					}
				}
			}
			else
			{
				// The blend phase lasts m_BlendTime seconds; the look-at target is not applied
				// here, and rotation comes only from the slerp.
				m_t = Mathf.Clamp01( m_t + Time.deltaTime / m_BlendTime);
				
				if( m_t < 1.0f )
				{
					m_camera.transform.position = Vector3.Lerp( m_blendStartPos, m_blendEndPos, m_t );
					m_camera.transform.rotation = Quaternion.Slerp( m_blendStartAngles, m_blendEulerAngles, m_t);
					m_camera.fieldOfView = Mathf.Lerp( m_blendStartFov, m_blendEndFov, m_t );
				}
				else
				{
					m_active = false;
					m_direction = 0.0f;

					if(m_onFinishedCallback != null )
					{
						UnityEngine.Object.Destroy( m_camPath.gameObject );
						m_onFinishedCallback();
					}
					m_blendTarget = false;
				}
			}
		}
	}
}
