/*
 * Builds an animated crowd from prefabs in Resources, splits it at random into home and visitor
 * sections, and recolours each section for its team. Start registers the manager with AppManager,
 * which runs InitCrowdManager. Init spreads each member's setup across frames and sets Initialized
 * even when the crowd is disabled or creation fails. While the animated crowd is off, the
 * animation and texture methods return at once. The static flags are shared by all instances and
 * copied from QualityManager in Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrowdManager : MonoBehaviour
{
	private GameObject[] crowdMemberPrefabs;
	private CrowdMember[] crowdMembers;
	
	private int[] homeCrowdIndices;
	private int[] visitorCrowdIndices;

	private bool initialized = false;
	public bool Initialized
	{
		get { return initialized; }
	}
	
	private const string RESOURCES_ANIM_CROWD_FOLDER = "Crowd/AnimatedMembers";
	
	/// <summary>
	/// It is shared across instances. Init overwrites it, and a failed CreateCrowd sets it back to
	/// false.
	/// </summary>
	public static bool UseAnimatedCrowd = false;
	public static bool UseHighResRenderTextures = false;

	/// <summary>
	/// The share of members given to the home side; CreateCrowd clamps it to 0..1.
	/// </summary>
	public float homeCrowdRatio = 0.8f;

	IEnumerator Start()
	{
		if( AppManager.Instance != null )
		{
			AppManager.Instance.CrowdManager = this;
			
			yield return StartCoroutine(AppManager.Instance.InitCrowdManager());
		}
	}
	
	void OnDestroy()
	{
		if( AppManager.Instance != null )
		{
			// Clears the registration so AppManager holds no reference to a destroyed manager.
			AppManager.Instance.CrowdManager = null;
		}
	}
	
	public IEnumerator Init()
	{	
		UseAnimatedCrowd = QualityManager.UseAnimatedCrowd;  
		UseHighResRenderTextures = QualityManager.UseHighResAnimatedCrowdRenderTextures;

		// A second Init returns here, so members are never built twice.
		if( UseAnimatedCrowd == false || initialized == true)
		{
			// no need to initialize
			initialized = true;
			yield break;;
		}

		if( CreateCrowd() == true )
		{
			CrowdMember member = null;
			// Each setup step is followed by a one-frame yield, so a crowd of 20 members takes at
			// least 60 frames to prepare.
			for (var i = 0; i < crowdMembers.Length; ++i)
			{
				member = crowdMembers[i];
				if( member != null)
				{
					if( UseHighResRenderTextures == true )
					{
						member.UseHighResRenderTextures = true;
					}
					
					member.CreateRenderTexture();
					yield return null;
	                
					member.CreateTextureRenderManager();
					yield return null;
	                
					// Render managers stay off until a texture update needs them.
					member.SetActiveTextureRenderManager(false);
					yield return null;
				}
			}
			
			initialized = true;
		}
		else
		{
			initialized = true;
			UseAnimatedCrowd = false;
			yield break;
		}
	}
			
	public IEnumerator UpdateTeamsOnStartOfTurn( GameData activeGame )
	{	
		if( UseAnimatedCrowd == false )
		{
			yield break; // no need to update
		}
		yield return null;

		// Home textures finish before visitor ones start, and each member costs one frame.
		yield return StartCoroutine( UpdateHomeCrowdRenderTexture( activeGame.HomeTeam )  );

		yield return StartCoroutine( UpdateVisitorCrowdRenderTexture( activeGame.VisitingTeam )  );
	}
	
	public IEnumerator UpdateTeamsOnStartOfPlay( GameData activeGame )
	{	
		if( UseAnimatedCrowd == false )
		{
			yield break; // no need to update
		}
		
		yield return null;
	}
	
	public void AnimateHomeCrowd(string animationName)
	{
		if( UseAnimatedCrowd == false )
		{
			return; 
		}
		
		var id = -1;
		for (var i = 0; i < homeCrowdIndices.Length; ++i)
		{
			id = homeCrowdIndices[i];
			// The index arrays exist only after a successful CreateCrowd, which is why
			// UseAnimatedCrowd is checked first.
			crowdMembers[id].animator.Play(animationName);
		}
	}

	public void AnimateVisitorCrowd(string animationName)
	{
		if( UseAnimatedCrowd == false )
		{
			return; 
		}
		
		var id = -1;
		for (var i = 0; i < visitorCrowdIndices.Length; ++i)
		{
			id = visitorCrowdIndices[i];
			crowdMembers[id].animator.Play(animationName);
		}		
	}

	private IEnumerator UpdateHomeCrowdRenderTexture( TeamData team )
	{
		if( UseAnimatedCrowd == false )
		{
			yield break; // no need to update
		}

		var animateIndex = -1;
		for (var i = 0; i < homeCrowdIndices.Length; ++i)
		{
			animateIndex = homeCrowdIndices[i];
			crowdMembers[animateIndex].UpdateCrowdTexture(team.Uniform);
			yield return null;
		}
	}

	private IEnumerator UpdateVisitorCrowdRenderTexture( TeamData team )
	{
		if( UseAnimatedCrowd == false )
		{
			yield break; // no need to update
		}

		var animateIndex = -1;

		for (var i = 0; i < visitorCrowdIndices.Length; ++i)
		{
			animateIndex = visitorCrowdIndices[i];
			crowdMembers[animateIndex].UpdateCrowdTexture(team.Uniform);
			yield return null; 
		}
	}
	
	// instantiate crowd from resources and attach to this gameobject
	private bool CreateCrowd()
	{
		if( UseAnimatedCrowd == false )
		{
			return false;
		}
		
		// load the animated crowd members
		crowdMemberPrefabs = Resources.LoadAll<GameObject>(RESOURCES_ANIM_CROWD_FOLDER);
		
		if( crowdMemberPrefabs != null )
		{
			crowdMembers = new CrowdMember[crowdMemberPrefabs.Length];
			var instance = (GameObject)null;
			for(var i = 0; i < crowdMembers.Length; ++i)
			{
				instance = (GameObject)Instantiate(crowdMemberPrefabs[i]);
				if( instance != null)
				{
					// attach it to us, since crowd manager doesn't get destroyed between levels
					instance.transform.parent = gameObject.transform;
					crowdMembers[i] = instance.GetComponent<CrowdMember>();
				}
			}
			// Asks Unity to unload assets that are no longer referenced now that the instances
			// exist.
			Resources.UnloadUnusedAssets();
		}
		else
		{
			Debug.LogError("CreateCrowd | Cannot create crowd because crowdMemberPrefabs is null! " +
				"Make sure crowd prefabs are located in the Resources folder at: " + RESOURCES_ANIM_CROWD_FOLDER);
			return false;
		}
		
		var crowdIndex = new List<int>();
		for(var i = 0; i < crowdMembers.Length; ++i)
		{ 
			crowdIndex.Add(i);
		}

		// Shuffling the index list makes the home/visitor split random on each creation.
		crowdIndex.Shuffle();

		if(homeCrowdRatio < 0) homeCrowdRatio = 0;
		if(homeCrowdRatio > 1) homeCrowdRatio = 1;

		// With 7 members at ratio 0.8, 5.6 rounds to 6 home and 1 visitor. Mathf.RoundToInt sends
		// .5 to the even integer, so 5 members at 0.5 give 2 home and 3 visitors.
		var homeCrowdSize = Mathf.RoundToInt(crowdMembers.Length * homeCrowdRatio);
		var visitorCrowdSize = crowdMembers.Length - homeCrowdSize;

		homeCrowdIndices = new int[homeCrowdSize];
		visitorCrowdIndices = new int[visitorCrowdSize];
		
		for(var i = 0; i < homeCrowdSize; ++i)
		{
			// Taking indices from the front of the shuffled list puts each index on exactly one
			// side.
			homeCrowdIndices[i] = crowdIndex[0];
			crowdIndex.RemoveAt(0);
		}
		
		for(var i = 0; i < visitorCrowdSize; ++i)
		{
			visitorCrowdIndices[i] = crowdIndex[0];
			crowdIndex.RemoveAt(0);
		}

		return true;
	}
}
