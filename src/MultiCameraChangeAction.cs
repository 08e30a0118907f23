/// <summary>
/// Cycles the camera through several paths while the game is away from StartOfUserTurn, then puts
/// the camera back. Start records the camera's local position, local Euler angles and field of
/// view. Each Update, when the camera manager has no path behaviour running, advances mActiveCamera
/// modulo the path count and activates that index; since it starts at 0 and is advanced first,
/// three paths play as 1, 2, 0, 1 and so on. Update returns false while the state differs from
/// StartOfUserTurn; once it matches, it restores the recorded values and returns true.
/// </summary>
public class MultiCameraChangeAction : HdEventAction
{
	private int mActiveCamera = -1;
	private EGameState m_OriginalGameState;
	
	private float mActionRunningTime;
	
	private UnityEngine.Vector3 m_OriginalPos;
	private UnityEngine.Vector3 m_OriginalAng;
	private float m_OriginalFOV;
	
	public MultiCameraChangeAction(MultiCameraChangeData data) : base(data)
	{
		mActionRunningTime = 0f;
		mActiveCamera = 0;
	}
	
	public override void Start()
    {
		UnityEngine.Debug.Log("MultiCameraChangeAction started...");
		
		
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			m_OriginalGameState = GameplayManager.Instance.GetGameState();

			MultiCameraChangeData data = Data as MultiCameraChangeData;
			UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Camera>();
			UnityEngine.Transform camTransform = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Transform>();
			
			
			m_OriginalPos = camTransform.localPosition;
			m_OriginalAng = camTransform.localEulerAngles;
			m_OriginalFOV = cam.fieldOfView;
			
		}

		
    }
	
	public override bool Update(float deltaTime)
    {
		mActionRunningTime += deltaTime;
		
		MultiCameraChangeData data = Data as MultiCameraChangeData;
		
		
		//set multiple camera changes
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			if(data.CameraPaths != null && data.CameraPaths.Length>0)
			{
				if(!GameplayManager.Instance.cameraManager.HasCameraPathBehaviour())
				{
					mActiveCamera = (mActiveCamera + 1) % data.CameraPaths.Length;
					
					GameplayManager.Instance.cameraManager.ActivateCameraPath(data, mActiveCamera);
				}
			}
		}
		
		
		//keep running while the game state has moved on
		if(GameplayManager.Instance != null && GameplayManager.Instance.GetGameState() != EGameState.StartOfUserTurn)
		{
			return false;
		}
		
		
		
		//set back to original cam
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Camera>();
			UnityEngine.Transform camTransform = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Transform>();
			
			camTransform.localPosition = m_OriginalPos;
			camTransform.localEulerAngles =  m_OriginalAng;
			cam.fieldOfView = m_OriginalFOV;
			
		}

        return true;
    }
}
