/// <summary>
/// On Start, hands its CameraChangeData to the camera manager's ActivateCameraPath when the
/// gameplay singleton and its camera manager exist; Update returns true on every call.
/// </summary>
public class CameraChangeAction : HdEventAction
{
	public CameraChangeAction(CameraChangeData data) : base(data)
	{
	
	}
	
	public override void Start()
    {
		UnityEngine.Debug.Log("CameraChangeAction started...");
		
		CameraChangeData data = Data as CameraChangeData;
		
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			GameplayManager.Instance.cameraManager.ActivateCameraPath(data);
		}
    }
	
	public override bool Update(float deltaTime)
    {
        return true;
    }
}
