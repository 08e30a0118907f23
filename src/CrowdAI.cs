/*
 * Forwards crowd animation requests to the scene's CrowdManager, turning the enum value into an
 * animation name string. Start looks the manager up once and sets both crowds idle; every setter
 * afterwards relies on that lookup having found a manager.
 */
using UnityEngine;

public class CrowdAI : MonoBehaviour
{
	public enum CrowdState
	{
		IDLE = 0,
		CHEER = 1
	}
	
	private CrowdManager crowdManager;

	// Use this for initialization
	void Start()
	{
		crowdManager = GameObject.FindObjectOfType<CrowdManager>();

		if(crowdManager != null)
		{
			SetAllState( CrowdState.IDLE ); 
		}
	}

	public void SetHomeState(CrowdState state)
	{
		// Any value outside the enum falls back to idle.
		switch (state)
		{
		case CrowdState.IDLE: 
			SetHomeStateIdle();
			break;
		case CrowdState.CHEER: 
			SetHomeStateCheer();
			break;
		default: 
			SetHomeStateIdle();
			break;
		}
	}
	
	public void SetVisitorState(CrowdState state)
	{
		switch (state)
		{
		case CrowdState.IDLE: 
			SetVisitorStateIdle();
			break;
		case CrowdState.CHEER: 
			SetVisitorStateCheer();
			break;
		default: 
			SetVisitorStateIdle();
			break;
		}
	}
	
	public void SetAllState(CrowdState state)
	{
		switch (state)
		{
		case CrowdState.IDLE: 
			SetAllStateIdle();
			break;
		case CrowdState.CHEER: 
			SetAllStateCheer();
			break;
		default: 
			SetAllStateIdle();
			break;
		}
	}

	private void SetHomeStateIdle()
	{
		// ToString yields the member name, so "IDLE" or "CHEER" is what reaches the crowd
		// animators.
		crowdManager.AnimateHomeCrowd( CrowdState.IDLE.ToString() );
	}
	
	private void SetHomeStateCheer()
	{
		crowdManager.AnimateHomeCrowd( CrowdState.CHEER.ToString() );
	}
	
	private void SetVisitorStateIdle()
	{
		crowdManager.AnimateVisitorCrowd( CrowdState.IDLE.ToString() );
	}
	
	private void SetVisitorStateCheer()
	{
		crowdManager.AnimateVisitorCrowd( CrowdState.CHEER.ToString() );
	}
	
	private void SetAllStateIdle()
	{
		SetHomeStateIdle();
		SetVisitorStateIdle();
	}
	
	private void SetAllStateCheer()
	{
		SetHomeStateCheer();
		SetVisitorStateCheer();
	}
}
