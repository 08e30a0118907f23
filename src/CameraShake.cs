/*
 * Rotates a camera back and forth about a random axis perpendicular to its view direction for a
 * set time, then restores the rotation it had when the shake began. Apply saves the local rotation
 * and seeds the timer. Update must run every frame to apply the swing, and it calls Stop when time
 * runs out. Stop puts the saved rotation back.
 */
using UnityEngine;

public class CameraShake : CameraEffect
{
	private Camera m_camera;
	private Transform m_cachedTransform;
	
	private bool m_active = false;
		
	private static readonly float AngleFactor = 2.0f;
	
	
	private Quaternion m_originalLocalRot;
       
    // Shake
	private Quaternion mShakeRotation;
    private Vector3 mShakeRotationAxis;
    private float mShakeRotationRate;
   
    private float mShakeStartMagnitude;
	private float mShakeMagnitude;
	private float mShakeDuration;
	private float mShakeTime;


	public CameraShake( Camera cameraObj)
	{
		ShakeTime = 1.0f;
		ShakeFreq = 30.0f;
		ShakeAmpl = 2.0f;
			CameraObject = cameraObj;
	}


	public Camera CameraObject
	{
		set 
		{
			m_camera = value;
			m_cachedTransform = m_camera.transform;
		}
		
		get
		{
			return m_camera;
		}
	}
	
	public float ShakeTime
	{
		get;
		set;
	}
	
	public float ShakeFreq
	{
		get;
		set;
	}
	
	public float ShakeAmpl
	{
		get;
		set;
	}
	
	
	public void Apply()
	{
		if( !m_active )
		{
			m_originalLocalRot = m_cachedTransform.localRotation; 
			
			ShakeAmpl = ShakeAmpl * 1.0f;
			if( ShakeAmpl > 0 )
        	{
				// mShakeMagnitude is cleared only when Update runs the timer out. After an
				// external Stop, an Apply with an amplitude no larger than before keeps the
				// leftover mShakeTime.
				if (mShakeMagnitude < ShakeAmpl)
				{
					mShakeStartMagnitude = ShakeAmpl;
					mShakeMagnitude = ShakeAmpl;
					mShakeDuration = ShakeTime;
					mShakeTime = ShakeTime;
				}
				
				// Rotating up by 60 to 360 degrees about forward gives an axis in the camera's
				// local XY plane, so the swing tilts the view rather than rolling it.
				mShakeRotationAxis = Quaternion.AngleAxis(UnityEngine.Random.Range(60f, 360f), Vector3.forward) * Vector3.up;
			}
			
 			m_active = true;
		}
	}
	
	public void Update()
	{
        if (m_active && m_camera)
		{
            mShakeTime -= Time.deltaTime;
            if (mShakeTime > 0)
            {
                float linearTime = mShakeDuration - mShakeTime;
				
                float theta = linearTime * ShakeFreq;

                // The envelope rises from 0 to 1 and back: with ShakeTime 1 it is 0 at 0 s, 1 at
                // 0.5 s and 0 again at 1 s.
                float bellShake = 0.5f + Mathf.Sin((2 * linearTime / ShakeTime + 1) * Mathf.PI + (Mathf.PI / 2.0f))/2;
				// The angle is in degrees. With the default ShakeFreq of 30 the sine repeats about
				// every 0.21 s, and it peaks near ShakeAmpl (2 degrees by default) mid-shake.
				float rotationShakeMagnitude = ShakeAmpl * bellShake * Mathf.Sin(theta);
				mShakeRotation = Quaternion.AngleAxis(rotationShakeMagnitude, mShakeRotationAxis);
				// The shake rotation is composed onto the local start rotation in the camera's own frame.
				m_cachedTransform.localRotation = m_originalLocalRot * mShakeRotation;
            }
            else
            {
                if (mShakeMagnitude != 0.0f)
                {
                    mShakeMagnitude = 0.0f;
                    mShakeRotation = Quaternion.identity;
                }
                Stop();
            }
		}
	}
    
	public void Stop()
	{
		m_cachedTransform.localRotation = m_originalLocalRot; 
		m_active = false;
	}
	
	public bool IsActive()
	{
		return m_active;
	}
}
