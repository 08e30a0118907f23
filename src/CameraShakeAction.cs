/// <summary>
/// On Start, when the data's Shake flag is set and the camera manager exists, calls its Shake with
/// the data's time, frequency and amplitude; Update returns true on every call.
/// </summary>
public class CameraShakeAction : HdEventAction
{
	public CameraShakeAction(CameraShakeData data) : base(data)
	{
	
	}
	
	public override void Start()
    {
		UnityEngine.Debug.Log("CameraShakeAction started...");
		
		CameraShakeData data = Data as CameraShakeData;
		
		if (data.Shake && GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			GameplayManager.Instance.cameraManager.Shake(data.ShakeTime, data.ShakeFreq, data.ShakeAmplitude);
		}
    }
	
	public override bool Update(float deltaTime)
    {
        return true;
    }
}
