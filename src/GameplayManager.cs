using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
	public float LIVE_UPDATE_REFRESH = 10;
	
	/// <summary>
	/// Single live manager. It is cleared in OnDestroy so a later scene can claim it.
	/// </summary>
	public static GameplayManager Instance = null;

	//unless player has selected another number in the options menu, default user team is 
	// the 1st test team from BlitzConfig.pNameOfATeamList
	public int defaultTeam;

	//if the default team is the user's team, then default to this for the opponent team
	//which is the 2nd test team in BlitzConfig.pNameOfATeamList
	public int defaultOpponent = 1;

	/// <summary>
	/// Total pre-play length in seconds. fPrePlayShowReadyTime below falls inside it.
	/// </summary>
	private const float fPrePlayTime = 3.25f;
	private const float fPrePlayShowReadyTime = 1.8f;

	// when simmed, the length of a play showing that it was successful,
	// but where the outcome is not important, like an incomplete pass or punt
	private const float fPostPlayQuickTime = 2f;//stats overlay stuff; may not be used anymore
	
	/// <summary>
	/// Seconds a normal post play stays on screen before moving on.
	/// </summary>
	private const float fPostPlayLingerTime = 3.5f;
	/// <summary>
	/// Longer post-play time used for touchdowns.
	/// </summary>
	private const float fPostPlayTouchdownTime = 5f;

	
	/// <summary>
	/// The number of seconds after the start of the post play for when the cut scene should start.
	/// Normally this is 0, but for scoring plays, this is 1, so the player has a second to see
	/// the animation in the stadium before switching to a cut scene.
	/// </summary>
	private const float fHowLongAfterPostPlayStartsBeforeCutSceneStarts = 1f;
	/// <summary>
	/// Absolute time set at the start of a post play, equal to that start plus
	/// fHowLongAfterPostPlayStartsBeforeCutSceneStarts when a cut scene follows.
	/// </summary>
	private float fWhenPostPlayCutSceneShouldStart = 0;

	

	#region miscellaneous game related variables
	private const float fFieldGoalMinLineOfScrimmage = 65f;
	/// <summary>
	/// Line of scrimmage values at or beyond this count as long field goals.
	/// fFieldGoalMinLineOfScrimmage sets the general minimum.
	/// </summary>
	private const float fLongFieldGoalMinLineOfScrimmage = 54f; //field goals from this depth or more are longer

	private const float fAverageTimePuntInGameSeconds = 8f;
	private const float fVariationOfPuntInSeconds = 4f;
	/// <summary>
	/// Must stay half of fVariationOfPuntInSeconds (4 / 2 = 2).
	/// </summary>
	private const float fHalfVariationOfPuntInSeconds = 2f;

	private const float fAverageTimeFGInGameSeconds = 4f;
	private const float fVariationOfFGInSeconds = 3f;
	/// <summary>
	/// Must stay half of fVariationOfFGInSeconds (3 / 2 = 1.5).
	/// </summary>
	private const float fHalfVariationOfFGInSeconds = 1.5f;
	
	private const float fFumbleMaxDistPerAxis = 2.5f;//likewise this means the max distance scaled equal to fFumbleMaxDistPerAxis*1.414
	private const float fFumbleMinDistPerAxis = 0.7f;
	private const float fFumbleToTargetVelocity = 3.911111f;

	private const int iStaminaUsedWhenQBPassIsComplete = 1;
	private const int iStaminaUsedWhenQBSacked = 2;
	private const int iStaminaUsedWhenRBTackledOnRun = 3;
	private const int iStaminaUsedWhenPassReceiverTackled = 2;

	private const float f2DDistPrimaryReceiverNearCatchSpot = 3f;
	/// <summary>
	/// Must stay the square of f2DDistPrimaryReceiverNearCatchSpot (3 * 3 = 9), so squared-distance
	/// checks agree with plain ones.
	/// </summary>
	private const float f2DDistSquaredPrimaryReceiverNearCatchSpot = 9f;

	public const float fDefenderAndReceiverAreCloseTogetherDist = 2f;
	/// <summary>
	/// Must stay the square of fDefenderAndReceiverAreCloseTogetherDist (2 * 2 = 4).
	/// </summary>
	public const float fDefenderAndReceiverAreCloseSquaredDist = 4f;

	public const float fFieldGoalAnnouncerSoundDelay = 2.25f;
	public const float fPuntAnnouncerSoundDelay = 1f;
	public const float fKickoffTouchbackAnnouncerSoundDelay = 3f;
	public const float fInterceptedForTouchbackAnnouncerSoundDelay = 2f;
	public const float fTwoPointConversionAnnouncerSoundDelay = 0.3f;

	private float fTimer;
	private float fTimerPassOrPitchAnimation;
	private float fTimerBeforeEndingFumblePlay;

	private EGameState gameState = EGameState.None;
	private EPlayState playState = EPlayState.None;
	
	public FootballSim footballSim;
	public FieldingManager fieldingManager;
	public CameraManager cameraManager;
	public GameSoundManager soundManager;
	public DecorationsManager decorationManager;
	public CrowdAI crowdAI;

	[NonSerialized]
	public GameData activeGame = null;


	public OffensivePlay offensivePlay;
	public DefensivePlay defensivePlay;
	public FieldZoneAssignments fieldZoneAssignments;
	public ActivePlayMiscData activePlayMiscData;
	public AutoPlayResults autoPlayResults;
	public OffensivePlay offensivePlayAudible;	// this is only used when sim'ing a game to know what the offensive
											//  play would have been had the user had the option to call an audible,
   											//	but didn't make the call (in effect this is 3 plays - the original,
											//	what the user wanted to do, and what the user actually did, but in
											//	this case, the 1st and 3rd are the same)

	public Action<EGameState, EGameState> OnGameStateChange;
	
	/// <summary>
	/// The amount of soft currency the user earned as a result of the most recently completed
	/// drive (offense only).
	/// </summary>
	private int iEndOfInningSoftCurrencyEarned = 0;

	/// <summary>
	/// The name of the achievement (associated with a drive) the user most recently earned
	/// (not counting first down).  This string could equal ChallengeConstants.FirstDownAchievementName,
	/// but that only counts if the user completed a drive via punt by achieving his first first down
	/// of the drive.
	/// </summary>
	private string strEndOfInningAwardAchieved;

	/// <summary>
	/// how many achievements did the player earn - usually it will be 0 or 1, but if the player enables
	/// blitz minutes in his game then it could be more (e.g. player may be able to earn the 5 - 20+ sack
	/// achievements during one game)
	/// </summary>
	private int iAchievementCount = 0;
	#endregion

	#region audio
	public AudioSource AudioBackgroundCrowd;
	public AudioSource AudioCrowdBigCheer;
	public AudioSource AudioCrowdMediumCheer;
	public AudioSource AudioCrowdSmallCheer;
	public AudioSource AudioCrowdBoo;
	public AudioSource AudioCrowdGroan;
	public AudioSource AudioCrowdSurprise;
	#endregion


	#region Tutorial variables
	/// <summary>
	/// During the tutorial, how many attempts on the current step
	/// </summary>
	private int iTutorialAttemptsOnThisStep = 0;
	#endregion
	
	#region cached UI Elements
	//reward cached elements
	private RewardData reward;
	private RewardData progressionReward1;
	private RewardData progressionReward2;
	private RewardData progressionReward3;
	/// <summary>
	/// Reward indexes run from 1 to 3 inclusive and match progressionReward1 to progressionReward3.
	/// </summary>
	private const int MIN_PROGRESSION_REWARD_INDEX = 1;
	private const int MAX_PROGRESSION_REWARD_INDEX = 3;
	#endregion

	#region autoplay & sim variables
	private bool bDoSimUpdateForThisState = false;

	/// <summary>
	/// The user can opt to sim the current turn, or sim the remainder of the game.  This flag tells us
	/// when the current step is in sim mode as opposed to non-sim mode
	/// </summary>
	private bool bSimCurrentTurn = false;

	/// <summary>
	/// The user can opt to sim the remainder of the game AND SEE THE ENTIRE GAME ONSCREEN!  This flag
	/// tells us the difference between that situation and simming just the current turn and will be stopped
	/// once the game is complete OR the user has been allocated enough progression achievements.
	/// </summary>
	private bool bUserWantsToSimRemainderOfGame = false;

	/// <summary>
	/// During sim the user can opt to stop the sim and view the stats that have been running.  This
	/// will occur on the second group of stats (since null the 1st group should have already completed).
	/// Once we stop the sim the user cannot sim again or interact with game (for now, anyway, may
	/// relax after testing), and after the stats are all finished and the user has been shown the blitz
	/// minutes, current opponent stat line, and shootout, the game will end with a full analysis (and
	/// blitz minutes retaken if they got enough)
	/// </summary>
	private bool bUserStoppedSim = false;
	#endregion

	#region predicates
	private bool bHandledFatigue;
	private bool bShowingAutoplayDialog = false;

	public bool IsShowingAutoPlay
	{
		get { return bShowingAutoplayDialog; }
	}

	/// <summary>
	/// If there is unsaved user progression information that hasn't been saved to the userData object
	/// gotten from the game server, then use this flag and at the next possible opportunity, update those
	/// values on the server
	/// </summary>
	private bool bSaveUserProgressionWithStats;
	
	/// <summary>
	/// If there is unsaved user data that could not be updated to the game server before the user transitioned
	/// to a non-gameplay scene (thus losing the ability to update the server)::at that time this gets set to
	/// true and at the first safe point once the user is back in gameplay we update the server
	/// </summary>
	private bool bSaveMiscUserDataOnExit = false;
	#endregion

	#region predicates for step 2 hints
	/// <summary>
	/// keep track of which fatigue statuses players on the user's team have been shown already
	/// so we show what a hint is supposed to look like more than once!
	/// </summary>
	private Dictionary<string, EStaminaStatusType> fatigueShown;
	#endregion

	#region save simmed turn down to server variables
	private bool bNeedToSendEndOfTurnMetric = false;
	private bool bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;
	private bool bFirstTurnOfGameForThisUser;
	private bool bSaveProgInfoAfterBracketOrLeagueSave;
	private LeagueData _leagueDataToSave;
	private string _leagueID;
	#endregion

	#region variables for grabbing attributes from turn-based updates & user stats updates
	private List<string> liveAttributes;
	#endregion

	#region variables to handle showing continue after incoming chat screen
	private int iQuarterWhenLastSavedWhenSimmingRemainderOfGame = 1;
	#endregion

	#region Loading

	private bool isLoading = true;
	
	public bool IsLoading()
	{
		return isLoading;
	}
	#endregion
	
	#region request generating methods

	public bool RequestGeneratingMethodsEnabled {
		get { return requestGeneratingMethodsEnabled; }
		private set { requestGeneratingMethodsEnabled = value; }
	}

	private bool requestGeneratingMethodsEnabled = false;
	#endregion

	#region boost screen logic
	private PrimeBoost _primeBoostUserAttemptedToPurchase;
	#endregion

	#region opponent profile
	
	private UserData _userDataOpponentForRematch = new UserData();
	
	#endregion

	#region unityFunctions

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			// Start reads activeGame and relies on it being captured here.
			activeGame = AppManager.Instance.ActiveGame;

			if (offensivePlay == null)
				offensivePlay = new OffensivePlay();

			if (offensivePlayAudible == null)
			{
				offensivePlayAudible = new OffensivePlay();
				offensivePlayAudible.offensivePlayType = EOffensivePlayType.None;
			}

			if (defensivePlay == null)
				defensivePlay = new DefensivePlay();

			if (fieldZoneAssignments == null)
				fieldZoneAssignments = new FieldZoneAssignments();

			if (activePlayMiscData == null)
				activePlayMiscData = new ActivePlayMiscData();

			// Replaces the inspector value, so 10 only applies until Awake has run.
			LIVE_UPDATE_REFRESH = AppManager.Instance.Configuration.BlitzList.SecondsForTurnUpdate;
		}
		else
		{
			// Destroyed at once, so a second manager never runs Start or Update against the shared
			// Instance.
			DestroyImmediate(gameObject);
		}

		// These calls sit outside the singleton check, so a duplicate still preloads the videos
		// before its destruction takes effect.
		AAds_Wrapper.Instance.PreloadVideo(VideoRewardType.Prime);
		AAds_Wrapper.Instance.PreloadVideo(VideoRewardType.Tournament);
	}
	
	private IEnumerator Start()
	{
		//do this first to make sure crowd info has been grabbed before updating gameplay coliseum,
		//because there is optimization that uses crowd info which can only be taken advantage of
		//if we know it has been initialized (without it, the pregame or difficulty chat screen
		//doesn't load quickly enough to drive what amounts to a fast gameplay load time) and sometimes
		//the pre-load is taking longer than it takes for this to happen
		while(!AppManager.Instance.CrowdManager.Initialized)
			yield return null;
		
		yield return StartCoroutine(AppManager.Instance.CrowdManager.UpdateTeamsOnStartOfTurn(activeGame));
		
		soundManager = AppManager.Instance.GameSoundManager;

		footballSim = new FootballSim();
		footballSim.Init();
		fieldingManager.Init(activeGame);
		cameraManager.Init(fieldingManager);
		decorationManager.Init(activeGame);
		
		HUDController.Instance.Init(activeGame);
		
		//initialize these variables now AFTER we know it won't matter anymore!
		liveUpdateTime = Time.realtimeSinceStartup;

		// The game attributes fetched on every live poll. Each name must match a game attribute
		// the server knows.
		liveAttributes = new List<string>();
		liveAttributes.Add("Complete");
		liveAttributes.Add("Scoreboard");
		liveAttributes.Add("LastTurnLog");
		liveAttributes.Add("CurrentTurnLog");
		liveAttributes.Add("UserIDCurrentTurn");
		liveAttributes.Add("GameStateToResumeTo");
		liveAttributes.Add("PostPlaySavePlayState");
		
		bNeedToSendEndOfTurnMetric = false;

		if(activeGame.Matchup == MatchType.Tutorial)
		{
			iTutorialAttemptsOnThisStep = 0;
			activeGame.TutorialStep = 0;
			activeGame.Scoreboard.ResetForBeginningOfQuarter(1, false, false);
			// The tutorial always starts from a fixed ball spot. Line of scrimmage and end of play
			// are both set to it, so the first play measures from the same point.
			fieldingManager.Ball.InitPosition(new Vector3(26.666666f, 0, 20f));
			activeGame.Scoreboard.fXLineOfScrimmage = fieldingManager.Ball.CurrentPosition().x;
			activeGame.Scoreboard.fZLineOfScrimmage = fieldingManager.Ball.CurrentPosition().z;
			activeGame.Scoreboard.fXEndOfPlay = activeGame.Scoreboard.fXLineOfScrimmage;
			activeGame.Scoreboard.fZEndOfPlay = activeGame.Scoreboard.fZLineOfScrimmage;
			SetGameState(EGameState.TutorialStepIntro);
		}
		else if (activeGame.Complete)
		{
			bool bUserIsVisitingTeam = activeGame.IsCurrentUserVisitingTeam();

			bool bNeedStatsAndProgressionUpdate = false;
			
			// Each side keeps its own post-game flag. End of game is shown only if the current
			// user's side has not yet had its stats and progression update; otherwise the user
			// just waits.
			if(bUserIsVisitingTeam)
			{
				if(!activeGame.VisitingTeamUserDataPostGameUpdate)
				{
					bNeedStatsAndProgressionUpdate = true;
				}
			}
			else
			{
				if(!activeGame.HomeTeamUserDataPostGameUpdate)
				{
					bNeedStatsAndProgressionUpdate = true;
				}
			}
			
			if(bNeedStatsAndProgressionUpdate)
			{
				//show end of game if we need progression and stats update done
				SetGameState(EGameState.ShowEndOfGame);
			}
			else
			{
				SetGameState(EGameState.NotYourTurn);
			}
		}
		else if (activeGame.IsYourTurn())
		{
			// Both flags are cleared before the update call below. In this code, only that call
			// can set bFirstTurnOfGameForThisUser before it is checked.
			bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;
			bFirstTurnOfGameForThisUser = false;
			
			UpdateGameDataAsNeededIfUserDataHasChanged();
			
			if(bFirstTurnOfGameForThisUser)
			{
				if (activeGame.Matchup == MatchType.Friend && activeGame.IsFacebookFriend &&
				   string.IsNullOrEmpty(activeGame.UserFacebookName))
				{
					GameActions.FacebookActions.UpdateGameWithMyFacebookName(activeGame);
				}
				
				//check and see if this game would allow prime boost, first time through turn one
				if(activeGame.IsPrimeEventBattingBoostChoiceAllowed())
				{
					ShowDialogBoostPrimeGameScreen();
				}
				else if(activeGame.IsGameTurnBasedBetweenTwoRealLifeUsers() && activeGame.Matchup != MatchType.CollegeOT
						 && activeGame.UserTeam().DivisionRank > activeGame.OpponentTeam().DivisionRank &&
					activeGame.UserTeam().HowManyOverallCheckmarksInComparison(activeGame.OpponentTeam()) > 0)
				{
					// Only reached when the user's DivisionRank is greater, so the value passed is
					// always positive. For ranks 5 and 2 it is 3.
					ShowHandicapScreen(activeGame.UserTeam().DivisionRank - activeGame.OpponentTeam().DivisionRank);
				}			
				else
				{
					SetGameState(EGameState.PreGameMatchup);//do this first and choreographer will handle showing PreGameMatchup
					ShowPreGameMatchupScreen();
				}

				
				
			}
			else
				SetGameState(EGameState.StartOfUserTurn);
			
		}
		else if (activeGame.ShouldNextTurnBeAutoplayedDueToGameType())
		{
			SetGameState(EGameState.BeginAutoplayTurn);
		}
		else if (activeGame.Matchup == MatchType.CollegeOT)
		{
			SetGameState(EGameState.OpponentTurnDuringCollegeOTGame);
		}
		else
		{
			//should never land here
			SetGameState(EGameState.NotYourTurn);
		}
		
		//give crowd manager time to finish updating if difficulty chat screen is showing
		while(!AppManager.Instance.OutfitManager.Initialized)
			yield return null;
		
		yield return StartCoroutine(AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfTurn(activeGame));
			
		// allow one more frame for the search for competitors or opponents popup state dialog to be shown 
		//  if needed
		yield return null;

		yield return null;

		// Created before isLoading is cleared, so Update never sees it null.
		fatigueShown = new Dictionary<string, EStaminaStatusType>();
		
		//done with loading now can update
		isLoading = false;
		RequestGeneratingMethodsEnabled = true;

		// preload placement
		AAds_Wrapper.Instance.LoadPlacementAd("After Inning");

	}	
	
	public void OnDestroy()
	{
		Instance = null;
	}
	#endregion

	#region lifecycle functions that handle changes of state
	public void ResetOnStartOfTurn()
	{
		fieldingManager.ResetOnStartOfTurn(activeGame);
	}
	
	public void ResetOnStartOfPlay()
	{
		// Visual resets are skipped while simming. The sim and ball resets always run, because the
		// simulated play needs them.
		if (!bSimCurrentTurn)
		{
			HUDController.Instance.EnablePlayerName(false, null, null);
			HUDController.Instance.EnableStaminaStatus(false, null);
			HUDController.Instance.EnablePlayerHighlight(false, null, false);
		}
		footballSim.Reset();
		fieldingManager.ResetBallForNewPlay(activeGame);

		if (!bSimCurrentTurn)
		{
			fieldingManager.ResetOnStartOfPlay(activeGame);
			cameraManager.Reset();
		}
	}
	
	public void ResetOnEndOfPlay()
	{
		fieldingManager.ResetOnEndOfPlay(activeGame);
	}

	
	public void ExitToMainMenu()
	{
		// Cleanup runs before waiting on requests, so sim state is gone before the menu loads.
		ResetOnEndOfTurn();	// clean up the sim stuff

		StartCoroutine(WaitForActiveRequests(LoadMenu));
	}	
	
	#region save activeGame onto usergame so the game thread will route the use properly
	public void InitLoadGameplay()
	{
		StartCoroutine(WaitForActiveRequests(LoadGameplay));
	}
	
   	public IEnumerator WaitForActiveRequests(Action callback)
	{
		// Turned off first, so Update and other request-making code start nothing new while the
		// loop below waits for the active request count to reach zero.
		RequestGeneratingMethodsEnabled = false;
		
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		// One extra frame lets a request started on this frame show up in ActiveRequests before
		// the count is checked.
		yield return null; // one more frame - just in case a request popped up lately, we want it and will show it, too
		
		while (GameServer.GameServerManager.Instance.ActiveRequests > 0)
			yield return null;
		
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if (callback != null)
			callback();
	}

	private void LoadMenu()
	{
		Loading.LoadMenu (Loading.LoadFrom.GAMEPLAY, string.Empty, string.Empty);
	}

	private void LoadGameplay()
	{
		Loading.LoadGameplay (Loading.LoadFrom.GAMEPLAY);
	}
	#endregion
	
	public void ResetOnEndOfTurn()
	{
		fieldingManager.ResetOnEndOfTurn(activeGame);
		soundManager.Stop();
		
		if(activeGame.Matchup == MatchType.CollegeOT)
		{
			// In this game type the scoreboard is put back to quarter 1 at the end of every turn.
			activeGame.Scoreboard.ResetForBeginningOfQuarter(1, true, false);
		}
		
		// Misc user data deferred while outside gameplay is saved at this point in the turn's
		// cleanup.
		if ( bSaveMiscUserDataOnExit)
			SilentSaveMiscUserData();
		
	}
	
	
	#endregion
	#region state handling
	
	private void Update()
	{
		//don't want any work done on much of Update while we're waiting for
		//the system to load activeGame and setup fielding manager for instance
		if (isLoading || !RequestGeneratingMethodsEnabled)
			return;

		switch (gameState)
		{
			case EGameState.DebugState:
				break;

			case EGameState.PrePlay:
			case EGameState.TutorialPrePlay:
				if (!bSimCurrentTurn)
					UpdatePrePlayTimer();
				else if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					// The flag is cleared before the handler runs, so the automatic choice happens
					// only once per entry into the state, even if the handler does not leave it.
					bDoSimUpdateForThisState = false;
					SimulateCurrentPlay();
					SetGameState (EGameState.PostPlay);
				}
				break;
			
			case EGameState.Play:
				UpdateTimerRelatedVars();
				
				// A pass click takes priority over a cut in the same frame, and a scramble
				// override turns the pass into a QB run.
				if (activePlayMiscData.bUserClickToPassDetected)
				{
					if (activePlayMiscData.bOverridePassWithQBScramble)
						StartQBScramble();
					else
						LaunchPassPerUserClick();
				}
				else if (activePlayMiscData.bRunCutAllowed && activePlayMiscData.bUserClickToCutDetected)
				{
					DoRunnerCutAndSpeedBurst();
				}
			
				// Only one of these transitions can happen per frame, with a pitch checked first.
				// A pass is only counted as in the air once the ball has no owner.
				if (fieldingManager.DidQBStartPitchingBall()) 
				{
					SetPlayState(EPlayState.PitchInAir);
				}
				else if (playState == EPlayState.QBTryingToHandoff)
				{
					HandleHandoffWhenItOccurs();
				}
				else if (fieldingManager.ShouldQBRunWithBallNow())
				{
					QBRunWithBall();
				}
				else if (playState == EPlayState.QBInPassingMotion && fieldingManager.Ball.Owner == null)
				{
					SetPlayState(EPlayState.PassInAir);
				}
				
				CheckForPlayerToPlayerCollision();
				UpdateCrowdVolumeForBallCarrier(Time.deltaTime);
				UpdatePlayState();
				CheckForRunnerScoredTDOrWentOutOfBounds();				
				break;	

			
			case EGameState.PostPlay:
				if (!bSimCurrentTurn)
					UpdateTimerRelatedVars();
				else if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
			
					bDoSimUpdateForThisState = false;
					// While simming, the post-play timer is forced to zero and ticked a single
					// time, instead of counting down each frame.
					fTimer = 0f;
					UpdateTimerRelatedVars();
				}
				break;
			
			case EGameState.PostPlaySaveResume:
				UpdateTimerRelatedVars();
				break;
			
			case EGameState.PostShowPuntResults:
			case EGameState.PostShowFGResults:
			case EGameState.PostShowOnsideKickResults:
			case EGameState.PostShowKickoffResultsEndOfDrive:
			case EGameState.PostShowKickoffResultsStartOfDrive:
				HandleEndOfSimulationScreen();
				break;




			
			case EGameState.BeginAutoplayTurn:
				// The dialog is opened only once per autoplay turn, even though this state can be
				// entered again.
				if (!bShowingAutoplayDialog)
				{
					HUDController.Instance.EnableOrDisableAutoplayDialog(true, StopAutoPlayToEnd, bUserWantsToSimRemainderOfGame);
					bShowingAutoplayDialog = true;
				}
				// Must be set before switching to the resume state, so that state's branch in
				// Update takes the sim path on its next frame.
				bSimCurrentTurn = true;
				SetGameState (activeGame.GameStateToResumeTo);
				break;
			
			case EGameState.EndAutoplayTurn:
				if (bDoSimUpdateForThisState)
				{
					
					bDoSimUpdateForThisState = false;
					CompleteTurnWhenNotEndOfGame();
				}
				break;
			
			//the following states are that stops along the way for autoplay/sim games
			case EGameState.SelectingOffensiveStrategy:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					OffensiveStrategyJustSelected(footballSim.AutoSelectOffensiveStrategy(activeGame));
				}
				break;
			
			case EGameState.SelectingDefensiveStrategy:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					DefensiveStrategyJustSelected(footballSim.AutoSelectDefensiveStrategy(activeGame));
				}
				break;
			
			case EGameState.SelectingFourthDownPlay:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					FourthDownPlayJustSelected(footballSim.AutoSelectShouldGoForFieldGoal(activeGame), footballSim.AutoSelectShouldPunt(activeGame));
				}
				break;
			
			case EGameState.SelectingConversion:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					ConversionJustSelected(footballSim.AutoSelectConversionGoForTwo(activeGame));
				}
				break;
			
			case EGameState.SelectingKickoff:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					KickoffJustSelected(footballSim.AutoSelectShouldGoForOnsideKick(activeGame));
				}
				break;

			case EGameState.ShowPuntResults:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					SetGameState(EGameState.PostShowPuntResults);
				}
				break;
			
			case EGameState.ShowFGResults:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					SetGameState(EGameState.PostShowFGResults);
				}
				break;
			
			case EGameState.ShowOnsideKickResults:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					SetGameState(EGameState.PostShowOnsideKickResults);
				}
				break;
			
			case EGameState.ShowKickoffResultsStartOfDrive:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					SetGameState(EGameState.PostShowKickoffResultsStartOfDrive);
				}
				break;
			
			case EGameState.ShowKickoffResultsEndOfDrive:
				if (bSimCurrentTurn && bDoSimUpdateForThisState)
				{
					bDoSimUpdateForThisState = false;
					SetGameState(EGameState.PostShowKickoffResultsEndOfDrive);
				}
				break;
			
			case EGameState.OpponentTurnDuringCollegeOTGame:
				// Polls at most once per LIVE_UPDATE_REFRESH seconds, and never while a poll is
				// still waiting for its answer. The next time is advanced from the last scheduled
				// time, not from now. With a refresh of 10 and a first poll at 100, the next is
				// due at 110; if the answer only arrives at 125, the next poll goes out on the
				// very next frame.
				if (!waitingForUpdate && Time.realtimeSinceStartup > liveUpdateTime)
				{
					// Scheduled before the request, so a callback that returns at once cannot
					// cause a repeat poll on the same frame.
					liveUpdateTime += LIVE_UPDATE_REFRESH;
					waitingForUpdate = true;
					Persistence.Game.LiveGameStatus(activeGame, liveAttributes, 
		    			AppManager.Instance.Configuration.BlitzList.SecondsToExpireTurn, UpdateLiveGame);
				}
				break;
		}
	}
	#endregion
	
	#region live update

	public float liveUpdateTime;
	public bool waitingForUpdate = false;
	public bool ignoreLiveUpdate = false;
	/// <summary>
	/// Callback for each live poll. It moves the user to end of game or to their turn once the
	/// opponent has played.
	/// </summary>
	private void UpdateLiveGame(GameServer.ResponseStatus status)
	{
		if (status == GameServer.ResponseStatus.GAME_EXPIRED) 
		{
			// The guard makes the expiry handling and HandleEndOfGame run only once, even if
			// several polls come back as GAME_EXPIRED.
			if (!ignoreLiveUpdate)
			{
				ignoreLiveUpdate = true;
				GameManager.MarkLiveGameAsExpiredForOpponentUser(activeGame);
				GameAnalytics.SetBlitzWinFlagDueToExpiration(true);
				HandleEndOfGame();
			}
		}
		else if (status == GameServer.ResponseStatus.NO_ERROR || status == GameServer.ResponseStatus.NOT_YOUR_TURN)
		{
			// Only these two statuses clear waitingForUpdate. After any other status, the poll in
			// Update stays disarmed.
			waitingForUpdate = false;
			
			if (activeGame.IsYourTurn() && !ignoreLiveUpdate)
			{
				// Set before the asynchronous fetch, so a later poll that also sees it is the
				// user's turn only refreshes the dialog instead of starting a second fetch.
				// Nothing in this class clears it again.
				ignoreLiveUpdate = true;
				
				Persistence.Game.GetGameAndAttributes(activeGame, GameData.AllSavableGameAttributes, 
	                                          delegate(GameData newGame, GameServer.ResponseStatus result)
				{
					if (result == GameServer.ResponseStatus.NO_ERROR)
					{
						ignoreLiveUpdate = true;

						HUDController.Instance.UpdateLiveGameOpponentTurnDialog(activeGame);
						
						if (activeGame.Complete)
						{
							SetGameState(EGameState.ShowEndOfGame);

						}
						else
						{
							HUDController.Instance.Init(activeGame);
							SetGameState(EGameState.StartOfUserTurn);
						}
					}
				});
			}
			else
			{
				HUDController.Instance.UpdateLiveGameOpponentTurnDialog(activeGame);	
			}
		}
	}
	#endregion
}
