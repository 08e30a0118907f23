/// <summary>
/// Fires when the camera manager's state equals the one named in the data, but only on the first
/// IsMet call after a match begins: mTriggered then stays set, so IsMet returns false until the
/// state differs again and rearms it. A name that fails to parse becomes state value -1.
/// </summary>
public class CameraStateCondition : HdEventCondition
{
	private CameraManager.State mTargetState;
	private bool mTriggered;
	
	public CameraStateCondition(CameraStateConditionData data) : base(data)
	{
		
	}
	
	public override void Start()
    {
		string tempState = (mData as CameraStateConditionData).State;
		if (!EnumUtils.stringToEnum<CameraManager.State>(tempState, out mTargetState))
            mTargetState = (CameraManager.State)(-1);
    }
	
	public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }
	
	public override void Destroy()
    {
    }

    public override bool IsMet()
    {
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			if (mTriggered)
			{
				if (mTargetState != GameplayManager.Instance.cameraManager.CameraState)
					mTriggered = false;
			}
			else
			{
				if (mTargetState == GameplayManager.Instance.cameraManager.CameraState)
				{
					mTriggered = true;
					return true;
				}
        
			}
		
		}
		return false;
    }
}
