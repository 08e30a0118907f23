/// <summary>
/// Runtime condition that is met once each time GameplayManager's game state becomes the state
/// named in its GameStateConditionData. Start parses that name into EGameState and falls back to
/// None if parsing fails. IsMet is edge-triggered: after it returns true, it keeps returning false
/// until a call sees the state differ from the target, and it can then fire again. If there is no
/// GameplayManager instance, it returns false and leaves the flag unchanged.
/// </summary>
public class GameStateCondition : HdEventCondition
{
	private EGameState mTargetState;
	private bool mTriggered;

	//-------------------------------------------------------------------------
	// Construction / Destruction
	//-------------------------------------------------------------------------
	public GameStateCondition(GameStateConditionData data)
		: base(data)
	{
	}


	//-------------------------------------------------------------------------
	// Instance Methods
	//-------------------------------------------------------------------------
	public override void Start()
	{
		string stateName = ((GameStateConditionData)mData).State;
		if (!EnumUtils.stringToEnum<EGameState>(stateName, out mTargetState))
		{
			mTargetState = EGameState.None;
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
				if(mTargetState != GameplayManager.Instance.GetGameState())
				{
					mTriggered = false;
				}
			}
			else
			{
				if(mTargetState == GameplayManager.Instance.GetGameState())
				{					
					mTriggered = true;
					return true;
				}
			}
		}
		
		return false;
	}
}
