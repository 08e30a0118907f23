using System.Collections;
using UnityEngine;

//Usage: Attach this script to an empty GameObject.
//Attach scripts in the Crowd Prefab to this GameObject and set them up in the inspector
//Hook up the buttons on the prefab to the script functions.

public class DebugAnimatedCrowdManager : MonoBehaviour 
{
	public CrowdManager crowdManager;
	public CrowdAI crowdAI;
	public Color32 homeCrowdColor;
	public Color32 visitorCrowdColor;
	
	private GameData activeGame;
	
	private const string RESOURCES_CROWD_FOLDER = "Crowd/";
	private const string ANIM_CROWD_001  = "AnimCrowd_001";
	private const string STATIC_CROWD_001 = "StaticCrowd_001";
	
			
	/// <summary>
	/// These steps must run in this order across frames. The game data has to exist before
	/// UpdateTeamsOnStartOfTurn reads it. Quality setup has to come before SetupCrowd picks a
	/// prefab from QualityManager.UseAnimatedCrowd.
	/// </summary>
	private IEnumerator Start()
	{
		//1.) Setup OnStartup Changes
		QualityManager.SetupQualityCategoryForCurrentDevice();
		
		//2.) Setup fake data for Crowd uniform colors
		SetupFakeGameData();		
		
		//3.) Initialize the Crowd Manager
		yield return StartCoroutine(InitCrowdManager());
		yield return null;
		
		//4.) Update the crowd uniforms
		//Must wait until the crowd prefab is loaded
		SetupCrowd();
		yield return null;
		
		//5.) Set the initial idle state of the crowd
		crowdAI.SetAllState(CrowdAI.CrowdState.IDLE);
		yield return null;
	}
	
	private void SetupFakeGameData()
	{
		activeGame = new GameData();
		
		activeGame.HomeTeam = new TeamData();
		activeGame.HomeTeam.Uniform = new UniformData();		
		activeGame.HomeTeam.Uniform.JerseyGeneralColor32 = homeCrowdColor;
		
		activeGame.VisitingTeam = new TeamData();
		activeGame.VisitingTeam.Uniform = new UniformData();		
		activeGame.VisitingTeam.Uniform.JerseyGeneralColor32 = visitorCrowdColor;	
	}
	
	/// <summary>
	/// Loads either the animated or the static prefab from the Crowd/ resources folder. If the
	/// prefab is missing, nothing is created and no error is logged.
	/// </summary>
	private void SetupCrowd()
	{
		//Load the CrowdPrefab.
		GameObject loadedCrowd;
		if(QualityManager.UseAnimatedCrowd)
		{
			loadedCrowd = Resources.Load(RESOURCES_CROWD_FOLDER + ANIM_CROWD_001) as GameObject;
		}
		else
		{
			loadedCrowd = Resources.Load(RESOURCES_CROWD_FOLDER + STATIC_CROWD_001) as GameObject;
		}
		
		//Instantiate the CrowdPrefab.
		if (loadedCrowd != null)
		{
			GameObject crowdObj = Instantiate(loadedCrowd) as GameObject;
			crowdObj.transform.parent = this.gameObject.transform;
		}
	}
	
	private IEnumerator InitCrowdManager()
	{
		// Init must finish before the team colours are applied.
		yield return StartCoroutine(crowdManager.Init());
		yield return StartCoroutine(crowdManager.UpdateTeamsOnStartOfTurn(activeGame));
	}
	
	/// <summary>
	/// These handlers are the targets of the button hookups described at the top of the file, so
	/// renaming them breaks those hookups.
	/// </summary>
	private void HomeCrowdIdlePressed()
	{
		crowdAI.SetHomeState(CrowdAI.CrowdState.IDLE);
	}
	
	private void VisitorCrowdIdlePressed()
	{
		crowdAI.SetVisitorState(CrowdAI.CrowdState.IDLE);
	}
	
	private void HomeCrowdCheerPressed()
	{
		crowdAI.SetHomeState(CrowdAI.CrowdState.CHEER);
	}
	
	private void VisitorCrowdCheerPressed()
	{
		crowdAI.SetVisitorState(CrowdAI.CrowdState.CHEER);
	}
	
	private void AllCrowdIdlePressed()
	{
		crowdAI.SetAllState(CrowdAI.CrowdState.IDLE);
	}
	
	private void AllCrowdCheerPressed()
	{
		crowdAI.SetAllState(CrowdAI.CrowdState.CHEER);
	}
}
