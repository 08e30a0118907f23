/// <summary>
/// Runtime condition that is met once each time GameplayManager's play state becomes the state
/// named in its PlayStateConditionData. Start parses that name into EPlayState and falls back to
/// None if parsing fails. IsMet is edge-triggered: after it returns true, it keeps returning false
/// until a call sees the play state differ from the target, and it can then fire again. If there is
/// no GameplayManager instance, it returns false and leaves the flag unchanged.
/// </summary>
public class PlayStateCondition : HdEventCondition
{
	private EPlayState mTargetState;
	private bool mTriggered;
	
	//-------------------------------------------------------------------------
	// Construction / Destruction
	//-------------------------------------------------------------------------
	public PlayStateCondition(PlayStateConditionData data)
		: base(data)
	{
	}


	//-------------------------------------------------------------------------
	// Instance Methods
	//-------------------------------------------------------------------------
	public override void Start()
	{
		string stateName = ((PlayStateConditionData)mData).State;
		if (!EnumUtils.stringToEnum<EPlayState> (stateName, out mTargetState))
		{
			mTargetState = EPlayState.None;
		}
	}


	public override void Update( float deltaTime )
	{
		base.Update(deltaTime);
	}


	public override void Destroy()
	{
	}


	public override bool IsMet()
	{
		if(GameplayManager.Instance != null)
		{
			if( mTriggered )
			{
				if(mTargetState != GameplayManager.Instance.GetPlayState())
				{
					mTriggered = false;
				}
			}
			else
			{
				if(mTargetState == GameplayManager.Instance.GetPlayState())
				{					
					mTriggered = true;
					return true;
				}
			}
		}
		
		return false;
	}
}
