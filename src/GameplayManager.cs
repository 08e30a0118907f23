using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameServer;
using Zenmetor.Localization;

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

	/// <summary>
	/// The data-driven camera and post effect events (Resources/GameEvents.xml), run with the loop.
	/// </summary>
	private GameEventManager gameEventManager;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			gameEventManager = new GameEventManager();
			gameEventManager.Init();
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
			fieldingManager.Ball.InitPosition(v3TutorialBallSpot);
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
		if (Instance == this)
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
		gameEventManager.Update(Time.deltaTime);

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
					if (string.IsNullOrEmpty(activeGame.OpponentTeam().UserID))
					{
						// A contest game waits for a second entrant, until one has played the first turn.
						Persistence.Game.HasLiveGameStarted(GameData.AllSavableGameAttributes, UpdateStartedLiveGame);
					}
					else
					{
						Persistence.Game.LiveGameStatus(activeGame, liveAttributes, 
			    			AppManager.Instance.Configuration.BlitzList.SecondsToExpireTurn, UpdateLiveGame);
					}
				}
				break;
		}
	}
	#endregion
	
	#region live update

	/// <summary>
	/// Callback for each poll while the game waits for its opponent: once the game has started,
	/// the opponent's team takes its side and the turns are polled.
	/// </summary>
	private void UpdateStartedLiveGame(GameData startedGame, GameServer.ResponseStatus status)
	{
		waitingForUpdate = false;
		if (status == GameServer.ResponseStatus.NO_ERROR && startedGame.ID == activeGame.ID)
		{
			activeGame.HomeTeam = startedGame.HomeTeam;
			activeGame.VisitingTeam = startedGame.VisitingTeam;
			HUDController.Instance.UpdateLiveGameOpponentTurnDialog(activeGame);
		}
	}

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
			waitingForUpdate = false;
			
			if (activeGame.IsYourTurn() && !ignoreLiveUpdate)
			{
				// Set before the asynchronous fetch, so a later poll that also sees it is the
				// user's turn only refreshes the dialog instead of starting a second fetch. A
				// failed fetch clears it, so the next poll fetches again.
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
					else
					{
						ignoreLiveUpdate = false;
					}
				});
			}
			else
			{
				HUDController.Instance.UpdateLiveGameOpponentTurnDialog(activeGame);	
			}
		}
		else
		{
			// A failed poll (a network error) lets the next one go out.
			waitingForUpdate = false;
		}
	}
	#endregion

	#region state queries
	/// <summary>
	/// The state of the turn the game loop is in.
	/// </summary>
	public EGameState GetGameState()
	{
		return gameState;
	}

	/// <summary>
	/// What is happening with the ball on the current (or last) play.
	/// </summary>
	public EPlayState GetPlayState()
	{
		return playState;
	}

	/// <summary>
	/// The game can be paused while a play is set up, run or shown on the field, and not while a
	/// turn is being simulated or a dialog waits for the user.
	/// </summary>
	public bool AllowPause()
	{
		if (bSimCurrentTurn)
		{
			return false;
		}
		switch (gameState)
		{
			case EGameState.PrePlay:
			case EGameState.TutorialPrePlay:
			case EGameState.Play:
			case EGameState.PostPlay:
				return true;
		}
		return false;
	}
	#endregion

	#region play facts
	/// <summary>
	/// Seconds the game clock runs on between plays while it keeps running (a tackle in bounds).
	/// </summary>
	private const int iSecondsBetweenPlaysWhenClockRuns = 25;

	/// <summary>
	/// The field: its width, its middle, and how far from the middle the ball is spotted for the
	/// next play (the hash marks).
	/// </summary>
	private const float fFieldWidth = 53.333332f;
	private const float fFieldCenterX = 26.666666f;
	private const float fHashMarkOffsetFromCenter = 6.0f;

	/// <summary>
	/// A defender this close to the ball carrier brings him down (a diving one reaches
	/// fDiveReach further); a live play is whistled dead after fMaxPlayTime seconds.
	/// </summary>
	private const float fTackleContactDist = 1.2f;
	private const float fDiveReach = 0.8f;
	private const float fMaxPlayTime = 20.0f;
	private const float fMaxHandoffTime = 2.5f;
	private const float fHandoffDist = 1.5f;

	/// <summary>
	/// The tutorial's plays all start here.
	/// </summary>
	private static readonly Vector3 v3TutorialBallSpot = new Vector3(fFieldCenterX, 0f, 20f);

	/// <summary>
	/// The players of the current play as the results are counted: who threw, who caught, who
	/// carried the ball at the end, who made the tackle and who took the ball away. Null when
	/// nobody did.
	/// </summary>
	private string strPlayIDPasser;
	private string strPlayIDReceiver;
	private string strPlayIDCarrier;
	private string strPlayIDTackler;
	private string strPlayIDTakeaway;

	/// <summary>
	/// The down the play was run on, and whether it reached the first down marker.
	/// </summary>
	private int iDownOfPlay;
	private bool bFirstDownOnThisPlay;

	/// <summary>
	/// The defender the sim lets intercept the pass in the air, and how long the handoff has been
	/// tried.
	/// </summary>
	private FootballPlayer fbInterceptor;
	private float fHandoffTimer;
	#endregion

	#region turn flow
	private void HandleStartOfTurn()
	{
		if (activeGame.GameStateToResumeTo == EGameState.None || activeGame.GameStateToResumeTo == EGameState.PreGameMatchup)
		{
			SetUpNewGame();
		}

		ResetOnStartOfTurn();
		activeGame.UpdateStartOfTurn();
		StartTurnLogIfNeeded();
		if (AppManager.Instance.OutfitManager.Initialized)
		{
			// after an autoplayed turn the players on the field carry the other side's data
			AppManager.Instance.OutfitManager.UpdatePlayerDataForTeams(activeGame);
		}

		bHandledFatigue = false;
		iEndOfInningSoftCurrencyEarned = 0;
		strEndOfInningAwardAchieved = null;
		iAchievementCount = 0;
		bNeedToSendEndOfTurnMetric = true;

		if (bNeedToDeductFranchisePlayerGamesRemainingOnStartInning)
		{
			bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;
			DeductFranchisePlayerGamesRemaining();
		}
		if (bSaveMiscUserDataOnExit)
		{
			SilentSaveMiscUserData();
		}

		HUDController.Instance.Init(activeGame);
		HUDController.Instance.DimScoreboard(false);
		HUDController.Instance.ShowStartOfTurnDialog(activeGame,
			delegate() { SetGameState(EGameState.DoesUserNeedToSeeFatigueDialog); },
			delegate() { bUserWantsToSimRemainderOfGame = false; SetGameState(EGameState.BeginAutoplayTurn); },
			delegate() { bUserWantsToSimRemainderOfGame = true; SetGameState(EGameState.BeginAutoplayTurn); });
	}

	/// <summary>
	/// A game that has not been played yet: the clock at the start of the first quarter, the score
	/// at 0, the team whose turn it is receives the opening kickoff, and neither defense has
	/// chosen a strategy yet (Vary).
	/// </summary>
	private void SetUpNewGame()
	{
		activeGame.Scoreboard.ResetForBeginningOfQuarter(1, true, true);
		activeGame.strIDWhoReceivedFirstHalfKickoff = activeGame.NextTurnUserID();
		activeGame.HomeTeam.DefensiveStrategy = EDefensiveStrategy.Vary;
		activeGame.VisitingTeam.DefensiveStrategy = EDefensiveStrategy.Vary;
		activeGame.CurrentTurnLog = null;
		activeGame.LastTurnLog = null;
		activeGame.GameStateToResumeTo = EGameState.ShowKickoffResultsStartOfDrive;
	}

	/// <summary>
	/// A franchise player plays for a limited number of games: each one on the user's roster
	/// uses one up when a game starts.
	/// </summary>
	private void DeductFranchisePlayerGamesRemaining()
	{
		FranchiseRosterData franchise = AppManager.Instance.UserData.FranchiseRosterData;
		if (franchise == null)
		{
			return;
		}
		bool bChanged = false;
		foreach (FranchiseRosterPlayer player in franchise.Players)
		{
			if (player.GamesLeft > 0 && activeGame.UserTeam().RosterData.Contains(player.ID))
			{
				player.GamesLeft--;
				bChanged = true;
			}
		}
		if (bChanged)
		{
			Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>() { "FranchiseRosterData" }, null);
		}
	}

	/// <summary>
	/// On the user's first turn of a game his side of it takes his current team (roster,
	/// upgrades, gameplan, division and kit); on later turns it does so when any of them changed
	/// since. A first turn also starts the franchise players' game count and records which of
	/// them play.
	/// </summary>
	private void UpdateGameDataAsNeededIfUserDataHasChanged()
	{
		UserData userData = AppManager.Instance.UserData;
		TeamData team = activeGame.UserTeam();
		bool bVisiting = activeGame.IsCurrentUserVisitingTeam();

		if (bVisiting ? !activeGame.VisitingTeamUserDataFirstTurnUpdate : !activeGame.HomeTeamUserDataFirstTurnUpdate)
		{
			if (bVisiting)
			{
				activeGame.VisitingTeamUserDataFirstTurnUpdate = true;
			}
			else
			{
				activeGame.HomeTeamUserDataFirstTurnUpdate = true;
			}
			bFirstTurnOfGameForThisUser = true;
			bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = true;

			team.FranchisePlayersInGame = new List<string>();
			if (userData.FranchiseRosterData != null)
			{
				foreach (FranchiseRosterPlayer player in userData.FranchiseRosterData.Players)
				{
					if (player.GamesLeft > 0 && userData.RosterData.Contains(player.ID))
					{
						team.FranchisePlayersInGame.Add(player.ID);
					}
				}
			}
		}

		string before = team.ToXML();
		team.RosterData = userData.RosterData;
		team.UpgradesOwned = userData.UpgradesOwned;
		team.Gameplan = userData.Gameplan;
		team.DivisionRank = userData.UserProgressionData.DivisionRank;
		Uniform uniform = AppManager.Instance.Configuration.Uniforms.GetByID(userData.ActiveUniformID);
		if (uniform != null)
		{
			team.Uniform = (team == activeGame.HomeTeam) ? uniform.HomeUniform : uniform.VisitingUniform;
		}
		if (bFirstTurnOfGameForThisUser || team.ToXML() != before)
		{
			activeGame.IsDirtyAndNeedsSave = true;
		}
	}

	private void ShowPreGameMatchupScreen()
	{
		HUDController.Instance.ShowMatchupPopup(activeGame, delegate() { SetGameState(EGameState.StartOfUserTurn); }, true, true);
	}

	/// <summary>
	/// The user's team is ranked lower than a human opponent's: he may play with a handicap that
	/// evens the teams out.
	/// </summary>
	private void ShowHandicapScreen(int iDeltaRanks)
	{
		HUDController.Instance.ShowHandicapChoicePopup(iDeltaRanks,
			delegate() { activeGame.UseHandicaps = true; GoToPreGameMatchup(); },
			delegate() { activeGame.UseHandicaps = false; GoToPreGameMatchup(); });
	}

	private void GoToPreGameMatchup()
	{
		SetGameState(EGameState.PreGameMatchup);
		ShowPreGameMatchupScreen();
	}

	/// <summary>
	/// Before the first turn of a prime event game the user may boost his team with one of the
	/// first three of the configuration's boosts, bought or earned by watching a video.
	/// </summary>
	private void ShowDialogBoostPrimeGameScreen()
	{
		List<PrimeBoost> boosts = AppManager.Instance.Configuration.PrimeBoosts.Items;
		Action[] buy = new Action[3];
		Action[] earn = new Action[3];
		for (int i = 0; i < 3; i++)
		{
			PrimeBoost boost = i < boosts.Count ? boosts[i] : null;
			buy[i] = delegate() { BuyPrimeBoost(boost); };
			earn[i] = delegate() { ApplyPrimeBoost(boost); GoToPreGameMatchup(); };
		}
		HUDController.Instance.ShowBuyPrimeEventBoostPopup(buy[0], buy[1], buy[2], earn[0], earn[1], earn[2], GoToPreGameMatchup);
	}

	private void BuyPrimeBoost(PrimeBoost boost)
	{
		_primeBoostUserAttemptedToPurchase = boost;
		if (boost == null)
		{
			GoToPreGameMatchup();
			return;
		}
		GameActions.StoreActions.BuyPrimeBoost(boost, delegate(bool bSuccess)
		{
			if (bSuccess)
			{
				ApplyPrimeBoost(_primeBoostUserAttemptedToPurchase);
			}
			_primeBoostUserAttemptedToPurchase = null;
			GoToPreGameMatchup();
		});
	}

	private void ApplyPrimeBoost(PrimeBoost boost)
	{
		if (boost != null)
		{
			activeGame.UserTeam().PrimeBoostID = boost.ID;
			activeGame.IsDirtyAndNeedsSave = true;
		}
	}

	/// <summary>
	/// Before his drive the user sees which of his key players are tired, once a turn, and may
	/// give them energy bars; then the turn goes on where it was left.
	/// </summary>
	private void CheckTeamFatigue()
	{
		bool bUserHasTheBall = activeGame.OffenseTeam() == activeGame.UserTeam();
		if (!bSimCurrentTurn && !bHandledFatigue && bUserHasTheBall && HowManyFatiguedKeyPlayers(activeGame.UserTeam()) > 0)
		{
			bHandledFatigue = true;
			HUDController.Instance.ShowRosterFatiguePopup(
				delegate() { IAPPopupsManager.ShowNotEnoughEnergyBarDialog(ResumeTurn); },
				delegate(string playerID) { UpdateNumberOfFatiguedPlayersOnUsersTeamVisuals(); },
				ResumeTurn);
		}
		else
		{
			ResumeTurn();
		}
	}

	private void ResumeTurn()
	{
		SetGameState(activeGame.GameStateToResumeTo);
	}

	private int HowManyFatiguedKeyPlayers(TeamData team)
	{
		int iCount = 0;
		foreach (ERosterPositionType position in RosterData.aRosterPositionKeyPlayers)
		{
			EStaminaStatusType status = fieldingManager.GetStaminaStatusForPlayerID(activeGame, team.RosterData.GetID(position));
			if (status != EStaminaStatusType.Strong && status != EStaminaStatusType.Max)
			{
				iCount++;
			}
		}
		return iCount;
	}

	private void UpdateNumberOfFatiguedPlayersOnUsersTeamVisuals()
	{
		HUDController.Instance.UpdateFatiguedPlayersAutoPlay(HowManyFatiguedKeyPlayers(activeGame.UserTeam()));
	}

	/// <summary>
	/// The user may change the called play for one Audible before the snap: he picks the kind of
	/// play, or keeps the one called.
	/// </summary>
	private void ShowAudibleScreen()
	{
		HUDController.Instance.ShowAudiblePopup(offensivePlay,
			delegate(EOffensivePlayType playType)
			{
				StrategyManager.SetUpOffensivePlayForAudibleFromPlayType(activeGame, playType, ref offensivePlayAudible);
				SetGameState(EGameState.PrePlay);
			},
			delegate() { IAPPopupsManager.ShowNotEnoughAudibleDialog(KeepCalledPlay); },
			KeepCalledPlay);
	}

	private void KeepCalledPlay()
	{
		StrategyManager.SetFallbackAudibleFromCurrentOffensivePlay(offensivePlay, ref offensivePlayAudible);
		SetGameState(EGameState.PrePlay);
	}

	private void OffensiveStrategyJustSelected(EOffensiveStrategy strategy)
	{
		activeGame.OffenseTeam().OffensiveStrategy = strategy;
		SetGameState(NextSnapState());
	}

	/// <summary>
	/// The team now on defense has chosen how to defend the coming drive; the turn of the team
	/// that had the ball is over.
	/// </summary>
	private void DefensiveStrategyJustSelected(EDefensiveStrategy strategy)
	{
		activeGame.DefenseTeam().DefensiveStrategy = strategy;
		FinishTurn();
	}

	private void FourthDownPlayJustSelected(bool bFieldGoal, bool bPunt)
	{
		if (bFieldGoal)
		{
			SetGameState(EGameState.ShowFGResults);
		}
		else if (bPunt)
		{
			SetGameState(EGameState.ShowPuntResults);
		}
		else
		{
			SetGameState(EGameState.PrePlay);
		}
	}

	/// <summary>
	/// After a touchdown: a two point try is one more play from the 2; otherwise the kicker tries
	/// the extra point (the better his standard kicking, the surer).
	/// </summary>
	private void ConversionJustSelected(bool bGoForTwo)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (bGoForTwo)
		{
			scoreboard.bThisIsATwoPointConversionAttempt = true;
			scoreboard.fXLineOfScrimmage = fFieldCenterX;
			scoreboard.fZLineOfScrimmage = 98.0f;
			scoreboard.iStatisticalSpotLineOfScrimmage = 98;
			scoreboard.fXEndOfPlay = scoreboard.fXLineOfScrimmage;
			scoreboard.fZEndOfPlay = scoreboard.fZLineOfScrimmage;
			scoreboard.iStatisticalSpotEndOfPlay = 98;
			scoreboard.ResetForBeginningOfNewSetOfDowns(fieldingManager.Ball);
			SetGameState(EGameState.PrePlay);
			return;
		}

		TeamData offense = activeGame.OffenseTeam();
		PlayerData kicker = AppManager.Instance.PlayerDataList.getByID(offense.RosterData.GetID(ERosterPositionType.K));
		float fRating = kicker != null ? kicker.GetValueForRatingCategory(EPlayerRatingType.StandardFG) : 1.0f;
		if (UnityEngine.Random.Range(0.0f, 1.0f) < Mathf.Clamp(0.88f + 0.012f * fRating, 0.0f, 0.995f))
		{
			AddPoints(offense, 1);
			if (kicker != null)
			{
				AddPlayerStat(offense, kicker.ID, EStats.ScoringExtraPoints, 1);
				AddPlayerStat(offense, kicker.ID, EStats.ScoringTotalPoints, 1);
			}
			AddTeamStat(offense, EStats.ScoringExtraPoints, 1);
			if (!bSimCurrentTurn)
			{
				soundManager.PlayAnnouncerItsGoodAfterDelay(0.5f);
			}
		}
		else if (!bSimCurrentTurn)
		{
			soundManager.PlayAnnouncerHeMissedItAfterDelay(0.5f);
		}
		UpdateTurnLogScores();
		ContinueAfterOffenseScored();
	}

	private void KickoffJustSelected(bool bOnsideKick)
	{
		SetGameState(bOnsideKick ? EGameState.ShowOnsideKickResults : EGameState.ShowKickoffResultsEndOfDrive);
	}

	/// <summary>
	/// Where the next snap is set up: fourth down, or a field goal try in range with the half
	/// (or the college overtime possession) about to end, goes through the fourth down choice.
	/// </summary>
	private EGameState NextSnapState()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (scoreboard.bThisIsATwoPointConversionAttempt)
		{
			return EGameState.PrePlay;
		}
		if (scoreboard.iDown >= 4)
		{
			return EGameState.SelectingFourthDownPlay;
		}
		bool bInRange = scoreboard.fZLineOfScrimmage >= fLongFieldGoalMinLineOfScrimmage;
		bool bHalfEnding = (scoreboard.iQuarter == 2 || scoreboard.iQuarter >= 4) && scoreboard.iMinutesLeft == 0;
		if (bInRange && (bHalfEnding || activeGame.Matchup == MatchType.CollegeOT))
		{
			return EGameState.SelectingFourthDownPlay;
		}
		return EGameState.PrePlay;
	}

	/// <summary>
	/// The possession of the team whose turn it was is over: the next offense's turn is saved
	/// with where it starts, and the turn ends (simulated or the user's).
	/// </summary>
	private void FinishTurn()
	{
		UpdateTurnLogScores();
		activeGame.LastTurnLog = activeGame.CurrentTurnLog;
		activeGame.CurrentTurnLog = null;
		StartTurnLogIfNeeded();
		SilentSaveAllGameAttributes(activeGame.GameStateToResumeTo, true);
		SetGameState(bSimCurrentTurn ? EGameState.EndAutoplayTurn : EGameState.EndOfUserTurn);
	}

	/// <summary>
	/// The other team gets the ball, first and ten at fZ (its own yard line): the drive is
	/// counted, the turn passes to that team, and the team now on defense chooses its defense
	/// before the turn ends. In college overtime the possession simply ends the turn.
	/// </summary>
	private void GiveBallToOtherTeam(float fZ, float fX)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.IsGameOverNow(true))
		{
			HandleEndOfGame();
			return;
		}
		if (activeGame.Matchup == MatchType.CollegeOT)
		{
			EndCollegeOTTurn();
			return;
		}

		scoreboard.iDrivesSoFarThisHalf++;
		activeGame.UserIDCurrentTurn = activeGame.DefenseTeam().UserID;
		PlaceBallForNewDrive(fZ, fX);
		activeGame.GameStateToResumeTo = EGameState.SelectingOffensiveStrategy;
		SetGameState(EGameState.SelectingDefensiveStrategy);
	}

	/// <summary>
	/// First and ten at fZ for the team that has the ball, the ball on the hash nearest fX.
	/// </summary>
	private void PlaceBallForNewDrive(float fZ, float fX)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		scoreboard.fZLineOfScrimmage = Mathf.Clamp(fZ, 1.0f, 99.0f);
		scoreboard.fXLineOfScrimmage = SpotBetweenHashMarks(fX);
		scoreboard.iStatisticalSpotLineOfScrimmage = Mathf.RoundToInt(scoreboard.fZLineOfScrimmage);
		scoreboard.fZEndOfPlay = scoreboard.fZLineOfScrimmage;
		scoreboard.fXEndOfPlay = scoreboard.fXLineOfScrimmage;
		scoreboard.iStatisticalSpotEndOfPlay = scoreboard.iStatisticalSpotLineOfScrimmage;
		scoreboard.bThisIsATwoPointConversionAttempt = false;
		scoreboard.ResetForBeginningOfNewSetOfDowns(fieldingManager.Ball);
	}

	private static float SpotBetweenHashMarks(float fX)
	{
		return Mathf.Clamp(fX, fFieldCenterX - fHashMarkOffsetFromCenter, fFieldCenterX + fHashMarkOffsetFromCenter);
	}

	/// <summary>
	/// In college overtime each team has one possession from the same spot. When it ends the
	/// game may be decided; after both, a tie starts another round; otherwise the other team
	/// has its turn.
	/// </summary>
	private void EndCollegeOTTurn()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.OffenseTeam() == activeGame.HomeTeam)
		{
			scoreboard.bHomeTeamTurnCompleteInCollegeOT = true;
		}
		else
		{
			scoreboard.bVisitingTeamTurnCompleteInCollegeOT = true;
		}
		if (activeGame.IsCollegeOTGameOverNow())
		{
			HandleEndOfGame();
			return;
		}
		if (scoreboard.bHomeTeamTurnCompleteInCollegeOT && scoreboard.bVisitingTeamTurnCompleteInCollegeOT)
		{
			scoreboard.bHomeTeamTurnCompleteInCollegeOT = false;
			scoreboard.bVisitingTeamTurnCompleteInCollegeOT = false;
		}
		scoreboard.bThisIsATwoPointConversionAttempt = false;
		activeGame.UserIDCurrentTurn = activeGame.DefenseTeam().UserID;
		activeGame.GameStateToResumeTo = EGameState.SelectingOffensiveStrategy;
		FinishTurn();
	}

	/// <summary>
	/// A half (or an overtime period) starts with a kickoff to strReceiverUserID's team. If that
	/// team already has the ball its turn goes on; otherwise the ball goes over.
	/// </summary>
	private void StartHalfWithKickoff(string strReceiverUserID)
	{
		activeGame.Scoreboard.bThisIsATwoPointConversionAttempt = false;
		activeGame.GameStateToResumeTo = EGameState.ShowKickoffResultsStartOfDrive;
		if (strReceiverUserID == activeGame.NextTurnUserID())
		{
			SetGameState(EGameState.ShowKickoffResultsStartOfDrive);
		}
		else
		{
			activeGame.UserIDCurrentTurn = strReceiverUserID;
			SetGameState(EGameState.SelectingDefensiveStrategy);
		}
	}

	private bool IsClockOut()
	{
		return activeGame.Matchup != MatchType.CollegeOT && activeGame.Scoreboard.iMinutesLeft <= 0 && activeGame.Scoreboard.iSecondsLeft <= 0;
	}

	/// <summary>
	/// The clock has run out. After the first and third quarters the drive goes on in the next
	/// one (true). At halftime the team that kicked off first receives; at the end of the fourth
	/// quarter (or of an overtime period) the game is over unless it is tied, and then an
	/// overtime period starts with a kickoff to the team that received first (false).
	/// </summary>
	private bool HandleEndOfQuarter()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		int iQuarter = scoreboard.iQuarter;
		if (iQuarter == 1 || iQuarter == 3)
		{
			scoreboard.ResetForBeginningOfQuarter(iQuarter + 1, false, false);
			return true;
		}

		AddTurnLogEvent(iQuarter == 2 ? EPlayResultEvent.Halftime : EPlayResultEvent.EndOfRegulation, 0, -1, -1, false);
		string strFirstReceiver = activeGame.strIDWhoReceivedFirstHalfKickoff;
		if (string.IsNullOrEmpty(strFirstReceiver))
		{
			strFirstReceiver = activeGame.HomeTeam.UserID;
		}
		string strSecondReceiver = (strFirstReceiver == activeGame.HomeTeam.UserID) ? activeGame.VisitingTeam.UserID : activeGame.HomeTeam.UserID;

		if (iQuarter == 2)
		{
			scoreboard.ResetForBeginningOfQuarter(3, true, false);
			activeGame.HomeTeam.TeamStatusFatigueInGame.ResetForNewHalf();
			activeGame.VisitingTeam.TeamStatusFatigueInGame.ResetForNewHalf();
			StartHalfWithKickoff(strSecondReceiver);
			return false;
		}

		if (scoreboard.HomeTeamScore != scoreboard.VisitingTeamScore)
		{
			HandleEndOfGame();
			return false;
		}
		scoreboard.ResetForBeginningOfQuarter(iQuarter + 1, true, false);
		StartHalfWithKickoff(strFirstReceiver);
		return false;
	}

	/// <summary>
	/// The offense has scored and converted (or kicked a field goal): in overtime that may end
	/// the game; with the clock out the period ends; otherwise it kicks off.
	/// </summary>
	private void ContinueAfterOffenseScored()
	{
		activeGame.Scoreboard.bThisIsATwoPointConversionAttempt = false;
		if (activeGame.Matchup == MatchType.CollegeOT)
		{
			EndCollegeOTTurn();
			return;
		}
		if (activeGame.IsGameOverNow(true))
		{
			HandleEndOfGame();
			return;
		}
		if (IsClockOut() && !HandleEndOfQuarter())
		{
			return;
		}
		SetGameState(EGameState.SelectingKickoff);
	}

	/// <summary>
	/// What follows a play once its result has been shown: the conversion after a touchdown,
	/// the kickoff after a score against the offense, the end of the quarter, the ball going
	/// over after a takeaway or on downs, or the next snap.
	/// </summary>
	private void GoOnAfterPlay()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.Matchup == MatchType.Tutorial)
		{
			GoOnAfterTutorialPlay();
			return;
		}

		if (scoreboard.bThisIsATwoPointConversionAttempt)
		{
			ContinueAfterOffenseScored();
			return;
		}
		if (playState == EPlayState.Touchdown)
		{
			if (activeGame.IsGameOverNow(true))
			{
				HandleEndOfGame();
				return;
			}
			SetGameState(EGameState.SelectingConversion);
			return;
		}
		if (playState == EPlayState.DefensiveTouchdown || IsSafety())
		{
			if (activeGame.Matchup == MatchType.CollegeOT || activeGame.IsGameOverNow(true))
			{
				if (activeGame.Matchup == MatchType.CollegeOT)
				{
					EndCollegeOTTurn();
				}
				else
				{
					HandleEndOfGame();
				}
				return;
			}
			if (IsClockOut() && !HandleEndOfQuarter())
			{
				return;
			}
			// After a defensive touchdown the defense kicks off to the offense; after a safety the
			// offense kicks from its 20.
			SetGameState(playState == EPlayState.DefensiveTouchdown ? EGameState.ShowKickoffResultsStartOfDrive : EGameState.ShowKickoffResultsEndOfDrive);
			return;
		}

		if (activeGame.Matchup != MatchType.CollegeOT && activeGame.IsQuarterLegallyOverNow(playState) && !HandleEndOfQuarter())
		{
			return;
		}

		if (playState == EPlayState.InterceptedForTouchback)
		{
			GiveBallToOtherTeam(100.0f - FootballSim.fTouchbackSpot, fFieldCenterX);
		}
		else if (playState == EPlayState.InterceptionReturn || playState == EPlayState.FumbleRecoveredByDefense || scoreboard.iDown > 4)
		{
			GiveBallToOtherTeam(100.0f - scoreboard.fZEndOfPlay, fFieldWidth - scoreboard.fXEndOfPlay);
		}
		else
		{
			SetGameState(NextSnapState());
		}
	}

	/// <summary>
	/// A safety: the ball carrier of the offense was downed in his own end zone.
	/// </summary>
	private bool IsSafety()
	{
		return activePlayMiscData.bSafetyOccured ||
			((playState == EPlayState.PlayerTackled || playState == EPlayState.QBSacked || playState == EPlayState.RunnerOutOfBounds)
			 && activeGame.Scoreboard.fZEndOfPlay <= 0.0f);
	}

	/// <summary>
	/// A tutorial step is passed by doing what it teaches; then the next one is introduced (the
	/// tutorial ends after four), else the step is tried again. Every try starts from the same
	/// spot.
	/// </summary>
	private void GoOnAfterTutorialPlay()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		scoreboard.bThisIsATwoPointConversionAttempt = false;
		scoreboard.fXLineOfScrimmage = scoreboard.fXEndOfPlay = v3TutorialBallSpot.x;
		scoreboard.fZLineOfScrimmage = scoreboard.fZEndOfPlay = v3TutorialBallSpot.z;
		scoreboard.iStatisticalSpotLineOfScrimmage = scoreboard.iStatisticalSpotEndOfPlay = Mathf.RoundToInt(v3TutorialBallSpot.z);
		scoreboard.ResetForBeginningOfNewSetOfDowns(fieldingManager.Ball);

		int iStep = activeGame.TutorialStep;
		if (DidUserSuccessfullyCompleteTutorialStep(iStep))
		{
			GameAnalytics.ReportTutorialStepCompleted("Step" + iStep, iStep);
			activeGame.TutorialStep = iStep + 1;
			iTutorialAttemptsOnThisStep = 0;
			if (activeGame.TutorialStep >= 4)
			{
				GameAnalytics.ReportTutorialCompleted();
			}
			SetGameState(EGameState.TutorialStepIntro);
		}
		else
		{
			iTutorialAttemptsOnThisStep++;
			SetGameState(EGameState.TutorialRetry);
		}
	}

	/// <summary>
	/// Step 0: a pass caught by the target. Step 1: a caught outlet pass (the QB's read). Step 2:
	/// a cut made once the runner had the ball. Step 3: a caught pass thrown in time to lead the
	/// receiver.
	/// </summary>
	private bool DidUserSuccessfullyCompleteTutorialStep(int iTutorialStep)
	{
		bool bPassCaught = strPlayIDReceiver != null &&
			(playState == EPlayState.PlayerTackled || playState == EPlayState.Touchdown || playState == EPlayState.RunnerOutOfBounds);
		switch (iTutorialStep)
		{
			case 0:
				return bPassCaught;
			case 1:
				return bPassCaught && activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None;
			case 2:
				return activePlayMiscData.bRunCutHappened && !activePlayMiscData.bUserPressedRunCutButtonTooSoon;
			case 3:
				return bPassCaught && !activePlayMiscData.bUserPassedToTargetReceiverTooLate;
		}
		return true;
	}

	private void DismissTutorialPopup()
	{
		if (activeGame.TutorialStep >= 4)
		{
			ExitToMainMenu();
		}
		else
		{
			SetGameState(EGameState.TutorialPrePlay);
		}
	}

	private void DismissTutorialTryAgainPopup()
	{
		SetGameState(EGameState.TutorialPrePlay);
	}

	/// <summary>
	/// The end of a turn: the user's own (EndOfUserTurn) or, when he loads a game that is not his
	/// to play, the opponent's (NotYourTurn). His turn counts toward his achievements. The dialog
	/// tells how it went; dismissing it plays on (his next turn, or the computer's), waits for a
	/// live opponent, or goes back to the menu.
	/// </summary>
	private void HandleEndOfTurn(bool bNotYourTurn)
	{
		if (!bNotYourTurn && !activeGame.Complete)
		{
			UpdateUserAchievementsAsAppropriate(false);
			AppManager.Instance.UserData.MiscUserData.TurnsPlayed++;
			SilentSaveMiscUserData();
			bNeedToSendEndOfTurnMetric = false;
		}
		ResetOnEndOfTurn();
		HUDController.Instance.ShowEndOfTurnDialog(activeGame, ContinueAfterEndOfTurn, bNotYourTurn,
			iEndOfInningSoftCurrencyEarned, strEndOfInningAwardAchieved, iAchievementCount);
	}

	private void ContinueAfterEndOfTurn()
	{
		if (activeGame.Complete)
		{
			ExitToMainMenu();
		}
		else if (activeGame.IsYourTurn())
		{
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
			ExitToMainMenu();
		}
	}

	/// <summary>
	/// A simulated turn is over: simulating the rest of the game goes straight on; otherwise the
	/// autoplay dialog goes away and the next turn starts (the user's, or the computer's again).
	/// </summary>
	private void CompleteTurnWhenNotEndOfGame()
	{
		if (activeGame.Complete)
		{
			return;
		}
		ResetOnEndOfTurn();
		if (bUserWantsToSimRemainderOfGame)
		{
			SetGameState(EGameState.BeginAutoplayTurn);
			return;
		}
		StopSimulating();
		if (activeGame.IsYourTurn())
		{
			SetGameState(EGameState.StartOfUserTurn);
		}
		else if (activeGame.ShouldNextTurnBeAutoplayedDueToGameType())
		{
			SetGameState(EGameState.BeginAutoplayTurn);
		}
		else
		{
			SetGameState(EGameState.NotYourTurn);
		}
	}

	private void StopSimulating()
	{
		if (bShowingAutoplayDialog)
		{
			HUDController.Instance.EnableOrDisableAutoplayDialog(false);
			bShowingAutoplayDialog = false;
		}
		bSimCurrentTurn = false;
		bDoSimUpdateForThisState = false;
	}

	/// <summary>
	/// The autoplay dialog's stop button: the turn being simulated is finished, then the user
	/// plays his own again.
	/// </summary>
	private void StopAutoPlayToEnd()
	{
		bUserWantsToSimRemainderOfGame = false;
		bUserStoppedSim = true;
		if (bShowingAutoplayDialog)
		{
			HUDController.Instance.EnableOrDisableAutoplayDialog(true, StopAutoPlayToEnd, false);
		}
	}

	/// <summary>
	/// The game is over: it is marked complete and saved, any simulation stops, and the end of
	/// the game is shown.
	/// </summary>
	private void HandleEndOfGame()
	{
		if (!activeGame.Complete)
		{
			activeGame.MarkComplete();
			activeGame.UpdateEndOfGame();
		}
		activeGame.Scoreboard.bThisIsATwoPointConversionAttempt = false;
		UpdateTurnLogScores();
		bUserWantsToSimRemainderOfGame = false;
		StopSimulating();
		SilentSaveAllGameAttributes(EGameState.ShowEndOfGame, true);
		SetGameState(EGameState.ShowEndOfGame);
	}
	#endregion

	#region the play
	/// <summary>
	/// A new play: nothing has happened yet, and the cut button only works on a run.
	/// </summary>
	private void InitActivePlayMiscData(bool bRunPlay)
	{
		activePlayMiscData = new ActivePlayMiscData();
		activePlayMiscData.bRunCutAllowed = bRunPlay;
		playState = EPlayState.None;
		autoPlayResults = null;
		fbInterceptor = null;
		fHandoffTimer = 0.0f;
		fTimerPassOrPitchAnimation = 0.0f;
		fTimerBeforeEndingFumblePlay = 0.0f;
		strPlayIDPasser = null;
		strPlayIDReceiver = null;
		strPlayIDCarrier = null;
		strPlayIDTackler = null;
		strPlayIDTakeaway = null;
		iDownOfPlay = activeGame.Scoreboard.iDown;
		bFirstDownOnThisPlay = false;
		offensivePlay.plabelPostPlayDescription = null;
		offensivePlay.plabelPostPlayEndOfQuarter = null;
		offensivePlay.plabelPostPlayRatingNote = null;
		offensivePlay.plabelPostPlayRatingUpgradeNote = null;
		offensivePlay.strPlayerID1ForPostPlayDisplay = null;
		offensivePlay.strPlayerID2ForPostPlayDisplay = null;
		offensivePlay.playerPos1ForPostPlayDisplay = EPlayerPosition.None;
		offensivePlay.playerPos2ForPostPlayDisplay = EPlayerPosition.None;
	}

	private void SetCameraForNewPlay()
	{
		if (gameState == EGameState.TutorialPrePlay)
		{
			cameraManager.SwitchToTutorialCloseup(fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB));
		}
		cameraManager.SwitchToPrePlayMode(offensivePlay);
	}

	/// <summary>
	/// The pre-play text (down and distance, the play and its runner or target) and the field
	/// overlay at the ball. The user may call an Audible on his own drive.
	/// </summary>
	private void SetUpAndEnablePrePlayDisplay()
	{
		FootballPlayer keyPlayer = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
		if (keyPlayer == null)
		{
			keyPlayer = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		}
		bool bAudibleAllowed = gameState == EGameState.PrePlay && activeGame.OffenseTeam() == activeGame.UserTeam() &&
			!activeGame.Scoreboard.bThisIsATwoPointConversionAttempt;
		HUDController.Instance.EnablePrePlayText(activeGame, offensivePlay.offensivePlayType, keyPlayer != null ? keyPlayer.Data : null, bAudibleAllowed,
			delegate() { SetGameState(EGameState.ShowAudibleScreen); });
		HUDController.Instance.SetupOnScreenOverlay(fieldingManager.Ball.CurrentPosition());
	}

	/// <summary>
	/// Counts down the pre-play: the QB calls "ready" and "set", and at 0 the ball is snapped.
	/// </summary>
	private void UpdatePrePlayTimer()
	{
		float fBefore = fTimer;
		fTimer -= Time.deltaTime;
		if (fBefore > fPrePlayShowReadyTime && fTimer <= fPrePlayShowReadyTime)
		{
			soundManager.PlayQBReady();
		}
		else if (fBefore > fPrePlayShowReadyTime * 0.5f && fTimer <= fPrePlayShowReadyTime * 0.5f)
		{
			soundManager.PlayQBSet();
		}
		if (fTimer <= 0.0f)
		{
			SetGameState(EGameState.Play);
		}
	}

	private static bool IsShotgun(EOffensiveFormation formation)
	{
		return formation == EOffensiveFormation.ShotgunTrips || formation == EOffensiveFormation.ShotgunEmpty;
	}

	/// <summary>
	/// The snap: from the shotgun the ball flies to the QB, under center he has it at once (and
	/// on a run up the middle tries to hand it off); everyone starts on his assignments.
	/// </summary>
	private void HikeBall()
	{
		activePlayMiscData.fTimeLengthOfPlay = 0.0f;
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		bool bHandoff = offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.runType == ERunType.UpMiddle &&
			offensivePlay.offensivePositionRunnerOrReceiver != EOnFieldOffensivePosition.QB;
		if (IsShotgun(offensivePlay.offensiveFormation))
		{
			fieldingManager.LaunchShotgunHike();
			SetPlayState(EPlayState.ShotgunHikeInAir);
		}
		else
		{
			fieldingManager.Ball.Catch(CarryPoint(qb), qb);
			SetPlayState(bHandoff ? EPlayState.QBTryingToHandoff : EPlayState.QBHasBallBehindLineOfScrimmage);
		}
		fieldingManager.StartPlayersOnHike();
		soundManager.PlayQBHike();
		cameraManager.SwitchToBasicMode(offensivePlay);
		HUDController.Instance.EnablePlayerName(false, null, null);
		HUDController.Instance.EnableStaminaStatus(false, null);
	}

	private static Transform CarryPoint(FootballPlayer player)
	{
		return player.BallCarryingPoint != null ? player.BallCarryingPoint : player.transform;
	}

	/// <summary>
	/// Sets what the ball is doing. A pass or pitch in the air gives fAnimationTime for the
	/// throw to finish.
	/// </summary>
	private void SetPlayState(EPlayState newPlayState, float fAnimationTime = 0.0f)
	{
		playState = newPlayState;
		fTimerPassOrPitchAnimation = fAnimationTime;
		if (bSimCurrentTurn)
		{
			return;
		}
		switch (newPlayState)
		{
			case EPlayState.PassInAir:
				cameraManager.SwitchToPassInAirMode();
				break;
			case EPlayState.PitchInAir:
				soundManager.PlayPitchOrPass(false);
				break;
			case EPlayState.PlayerRunningWithBall:
				cameraManager.SwitchToPlayerRunningWithBallMode(true);
				break;
			case EPlayState.InterceptionReturn:
				cameraManager.SwitchToInterceptorWithBallMode();
				break;
			case EPlayState.FGAttempt:
				cameraManager.SwitchToFieldGoalCameraMode();
				break;
			case EPlayState.Punting:
			case EPlayState.KickingOff:
			case EPlayState.OnsideKickAttempt:
				cameraManager.SwitchToMidfieldMode();
				break;
		}
	}

	/// <summary>
	/// The live play's own clocks: the length of the play, the throw, and a loose ball.
	/// </summary>
	private void UpdateTimerRelatedVars()
	{
		float fDeltaTime = Time.deltaTime;
		switch (gameState)
		{
			case EGameState.Play:
				activePlayMiscData.fTimeLengthOfPlay += fDeltaTime;
				if (fTimerPassOrPitchAnimation > 0.0f)
				{
					fTimerPassOrPitchAnimation -= fDeltaTime;
				}
				if (playState == EPlayState.FumbleLoose)
				{
					fTimerBeforeEndingFumblePlay -= fDeltaTime;
				}
				break;

			case EGameState.PostPlay:
				if (!bSimCurrentTurn)
				{
					fTimer -= fDeltaTime;
				}
				if (fWhenPostPlayCutSceneShouldStart > 0.0f && fTimer <= fWhenPostPlayCutSceneShouldStart)
				{
					fWhenPostPlayCutSceneShouldStart = 0.0f;
					fieldingManager.SwitchPlayersToPostPlay();
					if (activePlayMiscData.fbPlayerForPostPlayAnimation != null)
					{
						cameraManager.SwitchToCloseUpMode(activePlayMiscData.fbPlayerForPostPlayAnimation);
					}
				}
				if (fTimer <= 0.0f)
				{
					GoOnAfterPlay();
				}
				break;

			case EGameState.PostPlaySaveResume:
				// A game saved right after a play resumes here: the play is over and counted, so
				// only what follows it is left to do.
				playState = activeGame.PostPlaySavePlayState;
				GoOnAfterPlay();
				break;
		}
	}

	/// <summary>
	/// Follows the ball through the live play and ends the play when it is dead.
	/// </summary>
	private void UpdatePlayState()
	{
		if (gameState != EGameState.Play)
		{
			return;
		}
		Ball ball = fieldingManager.Ball;
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		switch (playState)
		{
			case EPlayState.ShotgunHikeInAir:
				if (ball.Owner == qb)
				{
					bool bHandoff = offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.runType == ERunType.UpMiddle &&
						offensivePlay.offensivePositionRunnerOrReceiver != EOnFieldOffensivePosition.QB;
					SetPlayState(bHandoff ? EPlayState.QBTryingToHandoff : EPlayState.QBHasBallBehindLineOfScrimmage);
				}
				else if (ball.HasTouchedGround && ball.Owner == null)
				{
					ball.Catch(CarryPoint(qb), qb);
					SetPlayState(EPlayState.QBHasBallBehindLineOfScrimmage);
				}
				break;

			case EPlayState.PassInAir:
			case EPlayState.PitchInAir:
				if (fbInterceptor != null && playState == EPlayState.PassInAir)
				{
					// Due a moment before the receiver, so he gets to the ball first.
					fbInterceptor.ExpectBallIn(ball.GetRemainingTimeToLanding() - 0.1f);
					fbInterceptor = null;
				}
				if (ball.Owner != null)
				{
					OnBallCaught(ball.Owner);
				}
				else if (ball.HasTouchedGround)
				{
					if (playState == EPlayState.PitchInAir)
					{
						// A pitch on the ground is a fumble that the offense falls on.
						strPlayIDCarrier = qb != null && qb.Data != null ? qb.Data.ID : null;
						EndPlay(EPlayState.FumbleRecoveredByOffense);
					}
					else
					{
						EndPlay(EPlayState.PassIncomplete);
					}
				}
				break;

			case EPlayState.FumbleLoose:
				if (fTimerBeforeEndingFumblePlay <= 0.0f)
				{
					RecoverFumble();
				}
				break;
		}

		if (gameState == EGameState.Play && activePlayMiscData.fTimeLengthOfPlay > fMaxPlayTime)
		{
			// Whistled dead where the ball is.
			EndPlay(ball.Owner != null ? EPlayState.PlayerTackled : EPlayState.PassIncomplete);
		}
	}

	/// <summary>
	/// Someone caught the pass or the pitch: a teammate runs with it, a defender intercepted it
	/// (in his end zone that is a touchback).
	/// </summary>
	private void OnBallCaught(FootballPlayer catcher)
	{
		bool bDefender = catcher.onFieldDefensivePosition != EOnFieldDefensivePosition.None;
		if (!bSimCurrentTurn)
		{
			soundManager.PlayCatchOrDeflection();
		}
		if (bDefender)
		{
			strPlayIDTakeaway = catcher.Data != null ? catcher.Data.ID : null;
			if (!bSimCurrentTurn)
			{
				soundManager.PlayAnnouncerInterception();
				HUDController.Instance.EnableFumbleOrInterceptionText(Strings.GetString("Intercepted!"));
			}
			if (catcher.GetWorldLocation().z >= 100.0f)
			{
				EndPlay(EPlayState.InterceptedForTouchback);
				return;
			}
			SetPlayState(EPlayState.InterceptionReturn);
			catcher.OverrideAssignmentAfterDelay(EAssignmentType.RunTowardEndZone, 0.0f);
			foreach (FootballPlayer p in fieldingManager.OffensivePlayers)
			{
				if (p != null)
				{
					p.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, UnityEngine.Random.Range(0.1f, 0.5f));
				}
			}
			return;
		}

		if (playState == EPlayState.PassInAir)
		{
			strPlayIDReceiver = catcher.Data != null ? catcher.Data.ID : null;
			fieldingManager.TriggerDefensivePassCaughtReactionTimes(footballSim, activeGame, offensivePlay, defensivePlay,
				catcher.onFieldOffensivePosition == offensivePlay.offensivePositionRunnerOrReceiver);
		}
		else
		{
			fieldingManager.TriggerDefensiveRunReactionTimes(footballSim, activeGame);
		}
		SetPlayState(EPlayState.PlayerRunningWithBall);
	}

	/// <summary>
	/// The loose ball goes to whoever is nearest to it.
	/// </summary>
	private void RecoverFumble()
	{
		Vector3 ballPos = fieldingManager.Ball.CurrentPosition();
		FootballPlayer nearest = null;
		float fNearest = float.MaxValue;
		foreach (FootballPlayer p in AllPlayersOnField())
		{
			float fDist = (p.GetWorldLocation() - ballPos).sqrMagnitude;
			if (fDist < fNearest)
			{
				fNearest = fDist;
				nearest = p;
			}
		}
		if (nearest == null)
		{
			EndPlay(EPlayState.FumbleRecoveredByOffense);
			return;
		}
		fieldingManager.Ball.Catch(CarryPoint(nearest), nearest);
		bool bDefense = nearest.onFieldDefensivePosition != EOnFieldDefensivePosition.None;
		if (bDefense)
		{
			strPlayIDTakeaway = nearest.Data != null ? nearest.Data.ID : null;
		}
		EndPlay(bDefense ? EPlayState.FumbleRecoveredByDefense : EPlayState.FumbleRecoveredByOffense);
	}

	private List<FootballPlayer> AllPlayersOnField()
	{
		List<FootballPlayer> players = new List<FootballPlayer>();
		foreach (FootballPlayer p in fieldingManager.OffensivePlayers)
		{
			if (p != null)
			{
				players.Add(p);
			}
		}
		foreach (FootballPlayer p in fieldingManager.DefensivePlayers)
		{
			if (p != null)
			{
				players.Add(p);
			}
		}
		return players;
	}

	/// <summary>
	/// The play is over with this result; the post-play follows.
	/// </summary>
	private void EndPlay(EPlayState endState)
	{
		SetPlayState(endState);
		FootballPlayer carrier = fieldingManager.Ball.Owner;
		if (carrier != null)
		{
			strPlayIDCarrier = carrier.Data != null ? carrier.Data.ID : strPlayIDCarrier;
			activePlayMiscData.fbPlayerForPostPlayAnimation = carrier;
		}
		SetGameState(EGameState.PostPlay);
	}

	/// <summary>
	/// Tackles: a defender (on his feet, or diving) who reaches the offense's ball carrier brings
	/// him down, a sack if it is the QB behind the line before he throws; an offensive player does
	/// the same to a defender returning an interception. A tackle may shake the ball loose.
	/// </summary>
	private void CheckForPlayerToPlayerCollision()
	{
		if (gameState != EGameState.Play)
		{
			return;
		}
		FootballPlayer carrier = fieldingManager.Ball.Owner;
		if (carrier == null)
		{
			return;
		}
		bool bCarrierIsDefender = carrier.onFieldDefensivePosition != EOnFieldDefensivePosition.None;
		List<FootballPlayer> tacklers = bCarrierIsDefender ? fieldingManager.OffensivePlayers : fieldingManager.DefensivePlayers;
		Vector3 carrierPos = carrier.GetWorldLocation();
		if (bCarrierIsDefender ? carrierPos.z <= 0.0f : carrierPos.z >= 100.0f)
		{
			return; // across the goal line he attacks: a score, not a tackle
		}
		foreach (FootballPlayer p in tacklers)
		{
			if (p == null || p.IsDown() || (!p.IsFalling() && p.IsBeingBlockedOrKnockedDown()))
			{
				continue;
			}
			if ((p.GetWorldLocation() - carrierPos).magnitude > fTackleContactDist + (p.IsFalling() ? fDiveReach : 0.0f))
			{
				continue;
			}

			strPlayIDTackler = p.Data != null ? p.Data.ID : null;
			activePlayMiscData.defPosTackler = p.onFieldDefensivePosition;
			activePlayMiscData.fXLocBallWhenTacklingBegan = carrierPos.x;
			activePlayMiscData.fZLocBallWhenTacklingBegan = carrierPos.z;
			activePlayMiscData.fZLocForwardProgressSpotAfterGain = carrierPos.z;
			if (!bSimCurrentTurn)
			{
				soundManager.PlayTackle(carrier.GetCurrentSpeed() > carrier.GetMaxSpeed() * 0.6f);
			}

			if (bCarrierIsDefender)
			{
				EndPlay(EPlayState.InterceptionReturn);
				return;
			}
			if (UnityEngine.Random.Range(0.0f, 1.0f) < FumbleChance(carrier))
			{
				StartFumble(carrier, p);
				return;
			}
			bool bSack = carrier.onFieldOffensivePosition == EOnFieldOffensivePosition.QB && offensivePlay.offensivePlayType != EOffensivePlayType.Run &&
				strPlayIDPasser == null && carrierPos.z < activeGame.Scoreboard.fZLineOfScrimmage;
			if (carrierPos.z <= 0.0f)
			{
				activePlayMiscData.bSafetyOccured = true;
			}
			EndPlay(bSack ? EPlayState.QBSacked : EPlayState.PlayerTackled);
			return;
		}
	}

	/// <summary>
	/// A ball carrier's chance to fumble when tackled: 1.5%, more for a tired one.
	/// </summary>
	private float FumbleChance(FootballPlayer carrier)
	{
		switch (carrier.staminaStatus)
		{
			case EStaminaStatusType.Tiring: return 0.025f;
			case EStaminaStatusType.Gassed: return 0.035f;
			case EStaminaStatusType.Exhausted: return 0.05f;
		}
		return 0.015f;
	}

	/// <summary>
	/// The ball comes loose and rolls a short way off; whoever is nearest when it stops has it.
	/// </summary>
	private void StartFumble(FootballPlayer carrier, FootballPlayer tackler)
	{
		activePlayMiscData.offPosFumbled = carrier.onFieldOffensivePosition;
		activePlayMiscData.defPosForcedFumble = tackler.onFieldDefensivePosition;
		activePlayMiscData.fZLocBallWhenFumbleOccured = carrier.GetWorldLocation().z;
		activePlayMiscData.bFumbleOccuredOnPassPlay = strPlayIDReceiver != null;
		strPlayIDCarrier = carrier.Data != null ? carrier.Data.ID : null;
		Ball ball = fieldingManager.Ball;
		Vector3 start = ball.CurrentPosition();
		float fX = UnityEngine.Random.Range(fFumbleMinDistPerAxis, fFumbleMaxDistPerAxis) * (UnityEngine.Random.Range(0, 2) == 0 ? -1.0f : 1.0f);
		float fZ = UnityEngine.Random.Range(fFumbleMinDistPerAxis, fFumbleMaxDistPerAxis) * (UnityEngine.Random.Range(0, 2) == 0 ? -1.0f : 1.0f);
		Vector3 target = new Vector3(start.x + fX, 0.0f, start.z + fZ);
		float fTime = Mathf.Max((target - start).magnitude / fFumbleToTargetVelocity, 0.2f);
		ball.Launch(start, target, fTime);
		fTimerBeforeEndingFumblePlay = fTime + 0.5f;
		SetPlayState(EPlayState.FumbleLoose);
		if (!bSimCurrentTurn)
		{
			soundManager.PlayAnnouncerFumble();
			HUDController.Instance.EnableFumbleOrInterceptionText(Strings.GetString("Fumble!"));
		}
	}

	/// <summary>
	/// A ball carrier in the end zone he attacks scores; one who steps out of bounds is down there.
	/// </summary>
	private void CheckForRunnerScoredTDOrWentOutOfBounds()
	{
		if (gameState != EGameState.Play)
		{
			return;
		}
		FootballPlayer carrier = fieldingManager.Ball.Owner;
		if (carrier == null || playState == EPlayState.QBInPassingMotion)
		{
			return;
		}
		Vector3 pos = carrier.GetWorldLocation();
		bool bCarrierIsDefender = carrier.onFieldDefensivePosition != EOnFieldDefensivePosition.None;
		if (!bCarrierIsDefender && pos.z >= 100.0f)
		{
			EndPlay(EPlayState.Touchdown);
		}
		else if (bCarrierIsDefender && pos.z <= 0.0f)
		{
			EndPlay(EPlayState.DefensiveTouchdown);
		}
		else if (pos.x < 0.0f || pos.x > fFieldWidth)
		{
			EndPlay(bCarrierIsDefender ? EPlayState.InterceptionReturn : EPlayState.RunnerOutOfBounds);
		}
	}

	/// <summary>
	/// The crowd gets louder as the offense's ball carrier breaks into the open.
	/// </summary>
	private void UpdateCrowdVolumeForBallCarrier(float fDeltaTime)
	{
		if (bSimCurrentTurn || gameState != EGameState.Play)
		{
			return;
		}
		FootballPlayer carrier = fieldingManager.Ball.Owner;
		if (carrier == null || carrier.onFieldDefensivePosition != EOnFieldDefensivePosition.None)
		{
			return;
		}
		float fGain = carrier.GetWorldLocation().z - activeGame.Scoreboard.fZLineOfScrimmage;
		if (fGain > 10.0f && !activePlayMiscData.bMediumCheerPlayedAlreadyThisPlay)
		{
			activePlayMiscData.bMediumCheerPlayedAlreadyThisPlay = true;
			soundManager.PlayCrowdMediumCheer();
		}
		if (carrier.GetWorldLocation().z > 80.0f && soundManager.CrowdCurrentVolume() < soundManager.fLoudCrowdVol)
		{
			soundManager.SetBackgroundCrowdVolumeGradual(soundManager.fLoudCrowdVol, true);
		}
	}

	/// <summary>
	/// Up the middle the runner takes the ball when he reaches the QB (or, if he does not get
	/// there, after fMaxHandoffTime).
	/// </summary>
	private void HandleHandoffWhenItOccurs()
	{
		Ball ball = fieldingManager.Ball;
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		FootballPlayer runner = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
		if (runner == null || ball.Owner != qb)
		{
			return;
		}
		fHandoffTimer += Time.deltaTime;
		if ((runner.GetWorldLocation() - qb.GetWorldLocation()).magnitude < fHandoffDist || fHandoffTimer > fMaxHandoffTime)
		{
			ball.Catch(CarryPoint(runner), runner);
			fieldingManager.TriggerDefensiveRunReactionTimes(footballSim, activeGame);
			SetPlayState(EPlayState.PlayerRunningWithBall);
		}
	}

	/// <summary>
	/// The QB keeps it: he runs for the goal and the defense comes at him.
	/// </summary>
	private void QBRunWithBall()
	{
		fieldingManager.StartQBRunWithBall();
		fieldingManager.TriggerDefensiveRunReactionTimes(footballSim, activeGame);
		SetPlayState(EPlayState.PlayerRunningWithBall);
	}

	/// <summary>
	/// The QB's read turned into a scramble: he runs to the side with fewer defenders.
	/// </summary>
	private void StartQBScramble()
	{
		activePlayMiscData.bUserClickToPassDetected = false;
		activePlayMiscData.bOverridePassWithQBScramble = false;
		fieldingManager.StartQBScramble(activeGame, footballSim);
		HUDController.Instance.HidePassButtons();
		HUDController.Instance.EnableQBScrambleText(Strings.GetString("Scramble!"));
		soundManager.PlayAnnouncerHeScrambles();
	}

	/// <summary>
	/// The user tapped to pass: once the QB has the ball (behind the line) he throws, to the
	/// play's target or to the receiver his read chose. A defender the sim lets intercept breaks
	/// on the ball (and, once it is in the air, is due to it a moment before the receiver).
	/// </summary>
	private void LaunchPassPerUserClick()
	{
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		if (qb == null || fieldingManager.Ball.Owner != qb)
		{
			return;
		}
		activePlayMiscData.bUserClickToPassDetected = false;
		strPlayIDPasser = qb.Data != null ? qb.Data.ID : null;
		float fAnimationTime = fieldingManager.LaunchPassPerUserClick(activeGame, offensivePlay, activePlayMiscData, footballSim);
		SetPlayState(EPlayState.QBInPassingMotion, fAnimationTime);
		HUDController.Instance.HidePassButtons();
		HUDController.Instance.MakePassTargetStatic();
		soundManager.PlayPitchOrPass(true);

		SimPlayInfo info = footballSim.GetSimPlayInfo();
		bool bTargetPass = activePlayMiscData.offPosPassClick == EOnFieldOffensivePosition.None;
		if (activeGame.Matchup != MatchType.Tutorial &&
			(bTargetPass ? info.bDBsOrLBsShouldInterceptATargetPassIfTheyCan : info.bDBsOrLBsShouldInterceptAQBDecisionPassIfTheyCan))
		{
			Vector3 target = bTargetPass ? offensivePlay.v3PassTarget : offensivePlay.v3SecondaryPassTarget;
			target.y = 0.0f;
			float fNearest = float.MaxValue;
			foreach (FootballPlayer p in fieldingManager.DefensivePlayers)
			{
				if (p == null || p.onFieldDefensivePosition < EOnFieldDefensivePosition.FirstNonLineman)
				{
					continue;
				}
				float fDist = (p.GetWorldLocation() - target).magnitude;
				if (fDist < fNearest)
				{
					fNearest = fDist;
					fbInterceptor = p;
				}
			}
			if (fbInterceptor != null)
			{
				fbInterceptor.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall, 0.0f, target.x, target.z, EOnFieldOffensivePosition.None, 0.0f);
			}
		}
	}

	/// <summary>
	/// The cut: the runner turns away from the nearest tackler ahead with a burst, and the
	/// defenders react.
	/// </summary>
	private void DoRunnerCutAndSpeedBurst()
	{
		activePlayMiscData.bUserClickToCutDetected = false;
		if (fieldingManager.DoRunnerCutAndSpeedBurst())
		{
			activePlayMiscData.bRunCutHappened = true;
			activePlayMiscData.bRunCutAllowed = false;
			fieldingManager.HaveDefendersReactToRunnerCutAndSpeedBurst(defensivePlay);
		}
	}

	/// <summary>
	/// The pass button: the QB throws to the play's target.
	/// </summary>
	private void PassToTargetPressed()
	{
		if (gameState != EGameState.Play || strPlayIDPasser != null)
		{
			return;
		}
		activePlayMiscData.offPosPassClick = EOnFieldOffensivePosition.None;
		activePlayMiscData.bUserClickToPassDetected = true;
	}

	/// <summary>
	/// The outlet (QB read) button: the QB throws to the open receiver nearest to him other than
	/// the target, or scrambles when the sim says he should.
	/// </summary>
	private void QBReadPressed()
	{
		if (gameState != EGameState.Play || strPlayIDPasser != null)
		{
			return;
		}
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		FootballPlayer best = null;
		float fBest = float.MinValue;
		foreach (FootballPlayer p in fieldingManager.OffensivePlayers)
		{
			if (p == null || qb == null || p.onFieldOffensivePosition < EOnFieldOffensivePosition.FirstEligibleReceiver ||
				p.onFieldOffensivePosition > EOnFieldOffensivePosition.LastEligibleReceiver || p.onFieldOffensivePosition == offensivePlay.offensivePositionRunnerOrReceiver)
			{
				continue;
			}
			int iCovering = 0;
			foreach (FootballPlayer d in fieldingManager.DefensivePlayers)
			{
				if (d != null && (d.GetWorldLocation() - p.GetWorldLocation()).sqrMagnitude < fDefenderAndReceiverAreCloseSquaredDist * 4.0f)
				{
					iCovering++;
				}
			}
			float fScore = -10.0f * iCovering - 0.2f * (p.GetWorldLocation() - qb.GetWorldLocation()).magnitude;
			if (fScore > fBest)
			{
				fBest = fScore;
				best = p;
			}
		}
		activePlayMiscData.offPosPassClick = best != null ? best.onFieldOffensivePosition : EOnFieldOffensivePosition.None;
		activePlayMiscData.bOverridePassWithQBScramble = activeGame.Matchup != MatchType.Tutorial && footballSim.GetSimPlayInfo().bQBShouldConsiderScramble;
		activePlayMiscData.bUserClickToPassDetected = true;
	}

	/// <summary>
	/// The cut button: it works once the runner has the ball; a tap before that is noted.
	/// </summary>
	private void CutButtonPressed()
	{
		if (gameState != EGameState.Play || !activePlayMiscData.bRunCutAllowed)
		{
			return;
		}
		if (playState != EPlayState.PlayerRunningWithBall)
		{
			activePlayMiscData.bUserPressedRunCutButtonTooSoon = true;
			return;
		}
		activePlayMiscData.bUserClickToCutDetected = true;
	}
	#endregion

	#region simulated play
	/// <summary>
	/// Plays the snap out at once from what the sim expects of it. A run gains the expected yards
	/// (a rare fumble aside). A pass to an open target is caught for the expected gain unless the
	/// receiver drops it; to a covered one the QB scrambles when the sim says so, else it may be
	/// intercepted, or he is sacked or throws it away. The ball is left where the play ended.
	/// </summary>
	private void SimulateCurrentPlay()
	{
		SimPlayInfo info = footballSim.GetSimPlayInfo();
		ScoreboardData scoreboard = activeGame.Scoreboard;
		float fLos = scoreboard.fZLineOfScrimmage;
		float fX = scoreboard.fXLineOfScrimmage;
		FootballPlayer qb = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
		FootballPlayer target = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
		string strQB = qb != null && qb.Data != null ? qb.Data.ID : null;
		string strTarget = target != null && target.Data != null ? target.Data.ID : strQB;

		autoPlayResults = new AutoPlayResults();
		EPlayState endState;
		float fEndZ;
		float fPlayLength;
		string strCarrier = null;

		if (offensivePlay.offensivePlayType == EOffensivePlayType.Run)
		{
			float fGain = info.fExpectedGainForRunningPlayPerSim;
			strCarrier = strTarget;
			fEndZ = fLos + fGain;
			fPlayLength = 4.0f + Mathf.Abs(fGain) * 0.12f;
			endState = EndStateOfCarry(fEndZ, info, strCarrier, fGain);
		}
		else if (!info.bPrimaryReceiverExpectedToBeOpen && info.bQBShouldConsiderScramble)
		{
			float fGain = info.bQBScrambleGetsStartingBurst ? UnityEngine.Random.Range(2.0f, 12.0f) : UnityEngine.Random.Range(-2.0f, 6.0f);
			strCarrier = strQB;
			fEndZ = Mathf.Min(fLos + fGain, 100.0f);
			fPlayLength = 5.0f + Mathf.Abs(fGain) * 0.12f;
			endState = EndStateOfCarry(fEndZ, info, strCarrier, fGain);
		}
		else if (!info.bPrimaryReceiverExpectedToBeOpen)
		{
			strPlayIDPasser = strQB;
			float fRoll = UnityEngine.Random.Range(0.0f, 1.0f);
			if (info.bDBsOrLBsShouldInterceptATargetPassIfTheyCan)
			{
				strPlayIDTakeaway = offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass ? info.strIDInterceptorToUseIfLB : info.strIDInterceptorToUseIfDB;
				float fSpot = fLos + info.fPassGainExpected;
				fPlayLength = 6.0f;
				if (fSpot >= 100.0f)
				{
					fEndZ = 100.0f;
					endState = EPlayState.InterceptedForTouchback;
				}
				else
				{
					fEndZ = fSpot - UnityEngine.Random.Range(0.0f, 18.0f);
					endState = fEndZ <= 0.0f ? EPlayState.DefensiveTouchdown : EPlayState.InterceptionReturn;
					strCarrier = strPlayIDTakeaway;
					strPlayIDTackler = strQB;
				}
			}
			else if (fRoll < 0.3f)
			{
				fEndZ = fLos - UnityEngine.Random.Range(3.0f, 9.0f);
				fPlayLength = 4.0f;
				strCarrier = strQB;
				strPlayIDTackler = info.strIDSackerToUseIfDL;
				endState = EPlayState.QBSacked;
				if (fEndZ <= 0.0f)
				{
					activePlayMiscData.bSafetyOccured = true;
				}
			}
			else
			{
				fEndZ = fLos;
				fPlayLength = 4.0f;
				endState = EPlayState.PassIncomplete;
			}
		}
		else
		{
			strPlayIDPasser = strQB;
			PlayerData receiver = AppManager.Instance.PlayerDataList.getByID(strTarget);
			float fCatching = receiver != null ? receiver.GetValueForRatingCategory(EPlayerRatingType.Catching) : 1.0f;
			if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.02f + (9.0f - fCatching) * 0.01f)
			{
				fEndZ = fLos;
				fPlayLength = 4.0f;
				endState = EPlayState.PassIncomplete;
				activePlayMiscData.bDroppedPassOccured = true;
				activePlayMiscData.offPosDroppedPass = offensivePlay.offensivePositionRunnerOrReceiver;
				activePlayMiscData.iOneBasedCatchingRatingDroppedPass = Mathf.RoundToInt(fCatching);
				strPlayIDReceiver = strTarget;
			}
			else
			{
				strPlayIDReceiver = strTarget;
				strCarrier = strTarget;
				fEndZ = fLos + info.fPassGainExpected;
				fPlayLength = 5.0f + info.fPassGainExpected * 0.1f;
				endState = EndStateOfCarry(fEndZ, info, strCarrier, info.fPassGainExpected);
			}
		}

		strPlayIDCarrier = strCarrier;
		activePlayMiscData.defPosTackler = DefensivePositionOfPlayer(strPlayIDTackler);
		activePlayMiscData.fTimeLengthOfPlay = fPlayLength;
		float fEndX = Mathf.Clamp(fX + UnityEngine.Random.Range(-8.0f, 8.0f), 1.0f, fFieldWidth - 1.0f);
		fieldingManager.Ball.InitPosition(new Vector3(fEndX, 0.0f, fEndZ));

		autoPlayResults.playStateEndOfPlay = endState;
		autoPlayResults.fGain = fEndZ - fLos;
		autoPlayResults.fEndOfPlayBallZLocation = fEndZ;
		autoPlayResults.fbPlayerWhoCarriedBall = FootballPlayerOfID(strCarrier);
		autoPlayResults.defPosTackler = activePlayMiscData.defPosTackler;
		autoPlayResults.offPosDroppedPass = activePlayMiscData.offPosDroppedPass;
		autoPlayResults.bSafety = activePlayMiscData.bSafetyOccured;
		activePlayMiscData.fbPlayerForPostPlayAnimation = autoPlayResults.fbPlayerWhoCarriedBall;
		SetPlayState(endState);
	}

	/// <summary>
	/// How a carry by the offense ends at fEndZ: a touchdown past the goal line, a safety
	/// behind its own, a rare fumble, else a tackle by a lineman (short of 2 yards), a linebacker
	/// (short of 8) or a back.
	/// </summary>
	private EPlayState EndStateOfCarry(float fEndZ, SimPlayInfo info, string strCarrier, float fGain)
	{
		if (fEndZ >= 100.0f)
		{
			return EPlayState.Touchdown;
		}
		strPlayIDTackler = fGain < 2.0f ? info.strIDTacklerToUseIfDL : (fGain < 8.0f ? info.strIDTacklerToUseIfLB : info.strIDTacklerToUseIfDB);
		if (fEndZ <= 0.0f)
		{
			activePlayMiscData.bSafetyOccured = true;
			return EPlayState.PlayerTackled;
		}
		if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.015f)
		{
			activePlayMiscData.offPosFumbled = offensivePlay.offensivePositionRunnerOrReceiver;
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				strPlayIDTakeaway = info.strIDTacklerToUseIfLB;
				return EPlayState.FumbleRecoveredByDefense;
			}
			return EPlayState.FumbleRecoveredByOffense;
		}
		return EPlayState.PlayerTackled;
	}

	private EOnFieldDefensivePosition DefensivePositionOfPlayer(string strID)
	{
		FootballPlayer p = FootballPlayerOfID(strID);
		return p != null ? p.onFieldDefensivePosition : EOnFieldDefensivePosition.None;
	}

	private FootballPlayer FootballPlayerOfID(string strID)
	{
		if (string.IsNullOrEmpty(strID))
		{
			return null;
		}
		foreach (FootballPlayer p in AllPlayersOnField())
		{
			if (p.Data != null && p.Data.ID == strID)
			{
				return p;
			}
		}
		return null;
	}
	#endregion

	#region post play
	/// <summary>
	/// Where the play ended, from the ball (the carrier when someone has it): an incomplete pass
	/// goes back to the line of scrimmage, a touchdown is at the goal line, and a tackled runner
	/// keeps his forward progress. The ball is spotted between the hash marks.
	/// </summary>
	private void SetPostPlayStatisticalSpotFromBallLocation()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		FootballPlayer carrier = fieldingManager.Ball.Owner;
		Vector3 spot = carrier != null ? carrier.GetWorldLocation() : fieldingManager.Ball.CurrentPosition();
		float fZ;
		switch (playState)
		{
			case EPlayState.PassIncomplete:
			case EPlayState.PassBattedDown:
				fZ = scoreboard.fZLineOfScrimmage;
				spot.x = scoreboard.fXLineOfScrimmage;
				break;
			case EPlayState.Touchdown:
			case EPlayState.InterceptedForTouchback:
				fZ = 100.0f;
				break;
			case EPlayState.DefensiveTouchdown:
				fZ = 0.0f;
				break;
			default:
				fZ = spot.z;
				if (playState == EPlayState.PlayerTackled && activePlayMiscData.fZLocForwardProgressSpotAfterGain > fZ)
				{
					fZ = activePlayMiscData.fZLocForwardProgressSpotAfterGain;
				}
				break;
		}
		if (scoreboard.bThisIsATwoPointConversionAttempt && playState != EPlayState.Touchdown)
		{
			fZ = Mathf.Min(fZ, 99.0f);
		}
		scoreboard.fZEndOfPlay = Mathf.Clamp(fZ, 0.0f, 100.0f);
		scoreboard.fXEndOfPlay = SpotBetweenHashMarks(spot.x);
		// A ball short of a goal line is not on it: only a score or a safety is spotted on the 100 or the 0.
		scoreboard.iStatisticalSpotEndOfPlay = scoreboard.fZEndOfPlay > 0.0f && scoreboard.fZEndOfPlay < 100.0f ?
			Mathf.Clamp(Mathf.RoundToInt(scoreboard.fZEndOfPlay), 1, 99) : Mathf.RoundToInt(scoreboard.fZEndOfPlay);
		if (scoreboard.fZEndOfPlay <= 0.0f && (playState == EPlayState.PlayerTackled || playState == EPlayState.QBSacked || playState == EPlayState.RunnerOutOfBounds))
		{
			activePlayMiscData.bSafetyOccured = true;
		}
	}

	/// <summary>
	/// The play's result: its notable event for the drive log (with a second event for a
	/// fumble's recovery, an interception's return and a stop on downs), the post-play text and
	/// the players it names.
	/// </summary>
	private void SetPlayRecapPlayResult()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		int iStart = scoreboard.iStatisticalSpotLineOfScrimmage;
		int iEnd = scoreboard.iStatisticalSpotEndOfPlay;
		int iGain = iEnd - iStart;
		bool bPass = strPlayIDReceiver != null && !activePlayMiscData.bDroppedPassOccured;
		bool bTwoPointTry = scoreboard.bThisIsATwoPointConversionAttempt;
		bFirstDownOnThisPlay = !bTwoPointTry && iEnd >= scoreboard.iStatisticalSpotFirstDownMarker &&
			(playState == EPlayState.PlayerTackled || playState == EPlayState.RunnerOutOfBounds || playState == EPlayState.FumbleRecoveredByOffense);
		EPlayResultEvent result = EPlayResultEvent.None;
		string strText = null;

		switch (playState)
		{
			case EPlayState.Touchdown:
				if (bTwoPointTry)
				{
					result = bPass ? EPlayResultEvent.PassForTwoPointsSuccessful : EPlayResultEvent.RunForTwoPointsSuccessful;
				}
				else
				{
					result = bPass ? EPlayResultEvent.PassForTouchdown : EPlayResultEvent.RunForTouchdown;
				}
				break;
			case EPlayState.PassIncomplete:
			case EPlayState.PassBattedDown:
				result = activePlayMiscData.bDroppedPassOccured ? EPlayResultEvent.DroppedPass : EPlayResultEvent.IncompletePass;
				break;
			case EPlayState.QBSacked:
				result = EPlayResultEvent.Sack;
				break;
			case EPlayState.InterceptedForTouchback:
				result = EPlayResultEvent.InterceptionForTouchback;
				break;
			case EPlayState.InterceptionReturn:
				result = EPlayResultEvent.InterceptionReturned;
				break;
			case EPlayState.DefensiveTouchdown:
				result = EPlayResultEvent.DefensiveTouchdown;
				break;
			case EPlayState.FumbleRecoveredByDefense:
				result = EPlayResultEvent.FumbleRecoveredByDefense;
				break;
			case EPlayState.FumbleRecoveredByOffense:
				result = EPlayResultEvent.FumbleRecoveredByOffense;
				break;
			default:
				if (bPass)
				{
					result = bFirstDownOnThisPlay ? EPlayResultEvent.PassForFirstDown : EPlayResultEvent.PassForYards;
				}
				else
				{
					result = bFirstDownOnThisPlay ? EPlayResultEvent.RunForFirstDown : EPlayResultEvent.RunForYards;
				}
				break;
		}
		if (bTwoPointTry && playState != EPlayState.Touchdown)
		{
			result = bPass || strPlayIDPasser != null ? EPlayResultEvent.PassForTwoPointsStopped : EPlayResultEvent.RunForTwoPointsStopped;
		}
		if (IsSafety())
		{
			result = EPlayResultEvent.Safety;
		}

		bool bDefensiveEvent = result == EPlayResultEvent.InterceptionReturned || result == EPlayResultEvent.DefensiveTouchdown ||
			result == EPlayResultEvent.FumbleRecoveredByDefense || result == EPlayResultEvent.InterceptionForTouchback;
		if (bDefensiveEvent)
		{
			AddTurnLogEvent(result, iGain, iStart, iEnd, true);
		}
		else if (result == EPlayResultEvent.IncompletePass || result == EPlayResultEvent.DroppedPass)
		{
			AddTurnLogEvent(result, 0, -1, -1, false);
		}
		else
		{
			AddTurnLogEvent(result, iGain, iStart, iEnd, false);
		}
		if (!bTwoPointTry && scoreboard.iDown == 4 && !bFirstDownOnThisPlay && !bDefensiveEvent && playState != EPlayState.Touchdown && !IsSafety())
		{
			AddTurnLogEvent(EPlayResultEvent.DriveStopped, 0, -1, -1, false);
		}
		activePlayMiscData.notablePlayEvent = result;

		DriveRecapLogEntry.EventLogEntry described = new DriveRecapLogEntry.EventLogEntry { ePlayResult = result, iYards = iGain, iFieldStartLocation = iStart, iFieldEndLocation = iEnd };
		strText = described.GetPlayResultStringForOutput();
		offensivePlay.plabelPostPlayDescription = strText;
		offensivePlay.strPlayerID1ForPostPlayDisplay = bDefensiveEvent ? strPlayIDTakeaway : (strPlayIDCarrier ?? strPlayIDPasser);
		offensivePlay.strPlayerID2ForPostPlayDisplay = (bPass && strPlayIDPasser != null && strPlayIDPasser != strPlayIDReceiver) ? strPlayIDReceiver : null;
		offensivePlay.playerPos1ForPostPlayDisplay = PositionOfPlayer(offensivePlay.strPlayerID1ForPostPlayDisplay);
		offensivePlay.playerPos2ForPostPlayDisplay = PositionOfPlayer(offensivePlay.strPlayerID2ForPostPlayDisplay);
		activePlayMiscData.bShouldDoPostPlayCameraCutIfLingerOrTD = playState == EPlayState.Touchdown || bDefensiveEvent || playState == EPlayState.QBSacked;
	}

	private static EPlayerPosition PositionOfPlayer(string strID)
	{
		PlayerData data = string.IsNullOrEmpty(strID) ? null : AppManager.Instance.PlayerDataList.getByID(strID);
		return data != null ? data.PlayerPosition : EPlayerPosition.None;
	}

	/// <summary>
	/// Runs the game clock by the play (its length and, when the clock keeps running, the time
	/// to the next snap), scores touchdowns, defensive touchdowns (with the point after) and
	/// safeties, and moves the downs: a first down at the marker, else the next down (5 is the
	/// ball going over on downs).
	/// </summary>
	private void UpdateClockDownsAndDistancePostPlay()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.Matchup == MatchType.Tutorial)
		{
			return;
		}

		bool bScoreOrTurnover = playState == EPlayState.Touchdown || playState == EPlayState.DefensiveTouchdown || IsSafety() ||
			playState == EPlayState.InterceptionReturn || playState == EPlayState.InterceptedForTouchback || playState == EPlayState.FumbleRecoveredByDefense;
		bool bClockStops = bScoreOrTurnover || playState == EPlayState.PassIncomplete || playState == EPlayState.PassBattedDown || playState == EPlayState.RunnerOutOfBounds;
		if (!scoreboard.bThisIsATwoPointConversionAttempt)
		{
			int iSeconds = Mathf.RoundToInt(activePlayMiscData.fTimeLengthOfPlay);
			if (!bClockStops)
			{
				iSeconds += iSecondsBetweenPlaysWhenClockRuns;
			}
			RunClock(iSeconds);
		}

		TeamData offense = activeGame.OffenseTeam();
		TeamData defense = activeGame.DefenseTeam();
		if (scoreboard.bThisIsATwoPointConversionAttempt)
		{
			if (playState == EPlayState.Touchdown)
			{
				AddPoints(offense, 2);
				AddTeamStat(offense, EStats.ScoringTwoPointConversions, 1);
				AddPlayerStat(offense, strPlayIDCarrier, EStats.ScoringTwoPointConversions, 1);
			}
			return;
		}
		if (playState == EPlayState.Touchdown)
		{
			AddPoints(offense, 6);
			return;
		}
		if (playState == EPlayState.DefensiveTouchdown)
		{
			AddPoints(defense, 7);
			return;
		}
		if (IsSafety())
		{
			AddPoints(defense, 2);
			return;
		}
		if (bScoreOrTurnover)
		{
			return;
		}

		if (bFirstDownOnThisPlay)
		{
			scoreboard.iDown = 1;
			scoreboard.iStatisticalSpotFirstDownMarker = Math.Min(scoreboard.iStatisticalSpotEndOfPlay + 10, 100);
			scoreboard.fFirstDownLocationNeeded = Mathf.Min(scoreboard.fZEndOfPlay + 10.0f, 100.0f);
		}
		else
		{
			scoreboard.iDown++;
		}
		scoreboard.iToGo = scoreboard.iStatisticalSpotFirstDownMarker - scoreboard.iStatisticalSpotEndOfPlay;
	}

	/// <summary>
	/// Takes iSeconds off the game clock (never below 0:00), counted as the offense's time of
	/// possession; the end of a period is named in the post-play text.
	/// </summary>
	private void RunClock(int iSeconds)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.Matchup == MatchType.CollegeOT || activeGame.Matchup == MatchType.Tutorial || (scoreboard.iMinutesLeft <= 0 && scoreboard.iSecondsLeft <= 0))
		{
			return;
		}
		int iLeft = scoreboard.iMinutesLeft * 60 + scoreboard.iSecondsLeft;
		int iUsed = Math.Min(iSeconds, iLeft);
		iLeft -= iUsed;
		scoreboard.iMinutesLeft = iLeft / 60;
		scoreboard.iSecondsLeft = iLeft % 60;
		AddTeamStat(activeGame.OffenseTeam(), EStats.TimeOfPossessionInSeconds, iUsed);
		AddTeamStat(activeGame.DefenseTeam(), EStats.OpponentTimeOfPossessionInSeconds, iUsed);
		if (iLeft == 0)
		{
			string[] names = { "End of the 1st Quarter", "Halftime", "End of the 3rd Quarter", "End of Regulation" };
			offensivePlay.plabelPostPlayEndOfQuarter = Strings.GetString(scoreboard.iQuarter <= 4 ? names[Math.Max(scoreboard.iQuarter, 1) - 1] : "End of Overtime");
		}
	}

	/// <summary>
	/// The play's stats for both teams and the players in it: plays and yards; rushes, passes,
	/// catches, drops and their touchdowns and longest gains; sacks, tackles, takeaways.
	/// </summary>
	private void UpdateRunAndPassStatsFromPlayResult()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.Matchup == MatchType.Tutorial || scoreboard.bThisIsATwoPointConversionAttempt)
		{
			return;
		}
		TeamData offense = activeGame.OffenseTeam();
		TeamData defense = activeGame.DefenseTeam();
		int iGain = scoreboard.iStatisticalSpotEndOfPlay - scoreboard.iStatisticalSpotLineOfScrimmage;
		bool bTouchdown = playState == EPlayState.Touchdown;
		AddTeamStat(offense, EStats.TotalPlays, 1);
		AddTeamStat(defense, EStats.OpponentTotalPlays, 1);

		bool bTakeaway = playState == EPlayState.InterceptionReturn || playState == EPlayState.InterceptedForTouchback ||
			playState == EPlayState.DefensiveTouchdown || playState == EPlayState.FumbleRecoveredByDefense;
		bool bInterception = playState == EPlayState.InterceptionReturn || playState == EPlayState.InterceptedForTouchback ||
			(playState == EPlayState.DefensiveTouchdown && strPlayIDPasser != null && strPlayIDReceiver == null);

		if (playState == EPlayState.QBSacked)
		{
			AddPlayerStat(offense, strPlayIDCarrier, EStats.TimesSackedTryingToPass, 1);
			AddTeamStat(offense, EStats.TimesSackedTryingToPass, 1);
			AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseSacks, 1);
			AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseYardsFromSacks, -iGain);
			AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseTackles, 1);
			AddYards(offense, defense, iGain, EStats.PassingYards, EStats.OpponentPassingYards);
		}
		else if (strPlayIDPasser != null)
		{
			AddPlayerStat(offense, strPlayIDPasser, EStats.PassesThrown, 1);
			AddTeamStat(offense, EStats.PassesThrown, 1);
			if (bInterception)
			{
				AddPlayerStat(offense, strPlayIDPasser, EStats.PassingInterceptions, 1);
				AddTeamStat(offense, EStats.PassingInterceptions, 1);
				AddPlayerStat(defense, strPlayIDTakeaway, EStats.DefenseInterceptions, 1);
			}
			else if (activePlayMiscData.bDroppedPassOccured)
			{
				AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingDrops, 1);
			}
			else if (strPlayIDReceiver != null && playState != EPlayState.PassIncomplete && playState != EPlayState.PassBattedDown)
			{
				AddPlayerStat(offense, strPlayIDPasser, EStats.PassesComplete, 1);
				AddTeamStat(offense, EStats.PassesComplete, 1);
				AddPlayerStat(offense, strPlayIDPasser, EStats.PassingYards, iGain);
				MaxPlayerStat(offense, strPlayIDPasser, EStats.PassingLongestPlay, iGain);
				AddPlayerStat(offense, strPlayIDReceiver, EStats.Receptions, 1);
				AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingYards, iGain);
				MaxPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingLongestPlay, iGain);
				if (iGain >= 20)
				{
					AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingPlays20YardsOrMore, 1);
				}
				AddYards(offense, defense, iGain, EStats.PassingYards, EStats.OpponentPassingYards);
				if (bTouchdown)
				{
					AddPlayerStat(offense, strPlayIDPasser, EStats.PassingTDs, 1);
					AddTeamStat(offense, EStats.PassingTDs, 1);
					AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingTDs, 1);
				}
				if (playState == EPlayState.FumbleRecoveredByDefense)
				{
					AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingFumbles, 1);
					AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingFumblesLost, 1);
				}
			}
		}
		else if (strPlayIDCarrier != null)
		{
			AddPlayerStat(offense, strPlayIDCarrier, EStats.RushesAttempted, 1);
			AddTeamStat(offense, EStats.RushesAttempted, 1);
			AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingYards, iGain);
			MaxPlayerStat(offense, strPlayIDCarrier, EStats.RushingLongestPlay, iGain);
			if (iGain >= 20)
			{
				AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingPlays20YardsOrMore, 1);
			}
			AddYards(offense, defense, iGain, EStats.RushingYards, EStats.OpponentRushingYards);
			if (bTouchdown)
			{
				AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingTDs, 1);
				AddTeamStat(offense, EStats.RushingTDs, 1);
			}
			if (playState == EPlayState.FumbleRecoveredByDefense || playState == EPlayState.FumbleRecoveredByOffense)
			{
				AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingFumbles, 1);
				if (playState == EPlayState.FumbleRecoveredByDefense)
				{
					AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingFumblesLost, 1);
				}
			}
		}

		if (playState == EPlayState.PlayerTackled || playState == EPlayState.FumbleRecoveredByDefense || playState == EPlayState.FumbleRecoveredByOffense)
		{
			AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseTackles, 1);
			if (iGain < 0)
			{
				AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseTacklesForLoss, 1);
			}
		}
		if (playState == EPlayState.FumbleRecoveredByDefense)
		{
			AddPlayerStat(defense, strPlayIDTakeaway, EStats.DefenseFumblesRecovered, 1);
			AddPlayerStat(defense, strPlayIDTackler, EStats.DefenseFumblesForced, 1);
		}
		if (bTouchdown)
		{
			AddTeamStat(offense, EStats.ScoringTouchdowns, 1);
			AddPlayerStat(offense, strPlayIDCarrier, EStats.ScoringTouchdowns, 1);
			AddPlayerStat(offense, strPlayIDCarrier, EStats.ScoringTotalPoints, 6);
		}
		if (playState == EPlayState.DefensiveTouchdown)
		{
			AddPlayerStat(defense, strPlayIDTakeaway, EStats.DefensiveTouchdowns, 1);
			if (bInterception)
			{
				AddPlayerStat(defense, strPlayIDTakeaway, EStats.DefenseInterceptionTDs, 1);
			}
		}
		if (bTakeaway)
		{
			AddTeamStat(offense, EStats.Turnovers, 1);
			AddTeamStat(defense, EStats.OpponentTurnovers, 1);
		}
	}

	private void AddYards(TeamData offense, TeamData defense, int iGain, EStats stat, EStats opponentStat)
	{
		AddTeamStat(offense, stat, iGain);
		AddTeamStat(offense, EStats.TotalYards, iGain);
		AddTeamStat(defense, opponentStat, iGain);
		AddTeamStat(defense, EStats.OpponentTotalYards, iGain);
	}

	/// <summary>
	/// What the new downs credit: first downs (by rush or catch), third and fourth down tries and
	/// conversions; and the stamina the play cost its runner, passer and receiver.
	/// </summary>
	private void UpdateRunAndPassingYardCreditsPostPlay()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (activeGame.Matchup == MatchType.Tutorial || scoreboard.bThisIsATwoPointConversionAttempt)
		{
			return;
		}
		TeamData offense = activeGame.OffenseTeam();
		TeamData defense = activeGame.DefenseTeam();
		bool bConverted = bFirstDownOnThisPlay || playState == EPlayState.Touchdown;
		if (bFirstDownOnThisPlay && playState != EPlayState.Touchdown)
		{
			AddTeamStat(offense, EStats.FirstDownsTotal, 1);
			AddTeamStat(defense, EStats.OpponentFirstDownsTotal, 1);
			if (strPlayIDReceiver != null && strPlayIDPasser != null)
			{
				AddPlayerStat(offense, strPlayIDReceiver, EStats.ReceivingFirstDowns, 1);
			}
			else if (strPlayIDCarrier != null)
			{
				AddPlayerStat(offense, strPlayIDCarrier, EStats.RushingFirstDowns, 1);
			}
		}
		if (iDownOfPlay == 3)
		{
			AddTeamStat(offense, EStats.ThirdDownPlays, 1);
			AddTeamStat(defense, EStats.OpponentThirdDownPlays, 1);
			if (bConverted)
			{
				AddTeamStat(offense, EStats.ThirdDownConversions, 1);
				AddTeamStat(defense, EStats.OpponentThirdDownConversions, 1);
			}
		}
		else if (iDownOfPlay == 4)
		{
			AddTeamStat(offense, EStats.FourthDownPlays, 1);
			AddTeamStat(defense, EStats.OpponentFourthDownPlays, 1);
			if (bConverted)
			{
				AddTeamStat(offense, EStats.FourthDownConversions, 1);
				AddTeamStat(defense, EStats.OpponentFourthDownConversions, 1);
			}
		}

		TeamStatus fatigue = offense.TeamStatusFatigueInGame;
		if (playState == EPlayState.QBSacked)
		{
			fatigue.UseStamina(strPlayIDCarrier, iStaminaUsedWhenQBSacked);
		}
		else if (strPlayIDPasser != null && strPlayIDReceiver != null && !activePlayMiscData.bDroppedPassOccured)
		{
			fatigue.UseStamina(strPlayIDPasser, iStaminaUsedWhenQBPassIsComplete);
			fatigue.UseStamina(strPlayIDReceiver, iStaminaUsedWhenPassReceiverTackled);
		}
		else if (strPlayIDPasser == null && strPlayIDCarrier != null)
		{
			fatigue.UseStamina(strPlayIDCarrier, iStaminaUsedWhenRBTackledOnRun);
		}
	}

	/// <summary>
	/// On the user's screen: the announcer and the crowd react to the result, the key player is
	/// highlighted, and the two teams' morale moves with a good or bad play for the offense.
	/// </summary>
	private void UpdatePostPlayDescriptionGraphicsAndTeamMoraleForCelebrations()
	{
		Vector3 ballPos = fieldingManager.Ball.CurrentPosition();
		float fDelay = soundManager.fPostWhistleCommentDelay;
		int iGoodForOffense = 0;
		switch (activePlayMiscData.notablePlayEvent)
		{
			case EPlayResultEvent.RunForTouchdown:
			case EPlayResultEvent.PassForTouchdown:
			case EPlayResultEvent.RunForTwoPointsSuccessful:
			case EPlayResultEvent.PassForTwoPointsSuccessful:
				soundManager.PlayAnnouncerTouchdownAfterDelay(fDelay, ballPos);
				soundManager.PlayCrowdExplosiveCheer();
				soundManager.PlayLongPostPlayStinger(ballPos);
				iGoodForOffense = 2;
				break;
			case EPlayResultEvent.RunForFirstDown:
			case EPlayResultEvent.PassForFirstDown:
				soundManager.PlayAnnouncerFirstDownAfterDelay(fDelay, ballPos);
				soundManager.PlayShortPostPlayStinger(ballPos);
				iGoodForOffense = 1;
				break;
			case EPlayResultEvent.IncompletePass:
				soundManager.PlayAnnouncerIncompleteAfterDelay(fDelay, ballPos);
				break;
			case EPlayResultEvent.DroppedPass:
				soundManager.PlayAnnouncerHeDroppedItAfterDelay(fDelay);
				soundManager.PlayCrowdShortGroan();
				iGoodForOffense = -1;
				break;
			case EPlayResultEvent.Sack:
				soundManager.PlayAnnouncerSackedAfterDelay(fDelay, ballPos);
				iGoodForOffense = -1;
				break;
			case EPlayResultEvent.Safety:
				soundManager.PlayAnnouncerSafetyAfterDelay(fDelay, ballPos);
				iGoodForOffense = -2;
				break;
			case EPlayResultEvent.InterceptionForTouchback:
			case EPlayResultEvent.InterceptionReturned:
			case EPlayResultEvent.FumbleRecoveredByDefense:
			case EPlayResultEvent.DefensiveTouchdown:
				soundManager.PlayCrowdShortSurprise();
				iGoodForOffense = -2;
				break;
			case EPlayResultEvent.RunForYards:
			case EPlayResultEvent.PassForYards:
				if (activeGame.Scoreboard.iStatisticalSpotEndOfPlay - activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage >= 20)
				{
					soundManager.PlayAnnouncerHugeGainAfterDelay(fDelay);
					iGoodForOffense = 1;
				}
				break;
		}
		if (iGoodForOffense > 0)
		{
			bool bHomeHasBall = activeGame.OffenseTeam() == activeGame.HomeTeam;
			if (bHomeHasBall)
			{
				crowdAI.SetHomeState(CrowdAI.CrowdState.CHEER);
			}
			else
			{
				crowdAI.SetVisitorState(CrowdAI.CrowdState.CHEER);
			}
		}

		FootballPlayer keyPlayer = FootballPlayerOfID(offensivePlay.strPlayerID1ForPostPlayDisplay);
		if (keyPlayer != null)
		{
			HUDController.Instance.EnablePlayerHighlight(true, keyPlayer, iGoodForOffense < -1);
		}

		TeamData offense = activeGame.OffenseTeam();
		TeamData defense = activeGame.DefenseTeam();
		offense.MoraleLevel = Mathf.Clamp01(offense.MoraleLevel + 0.05f * iGoodForOffense);
		defense.MoraleLevel = Mathf.Clamp01(defense.MoraleLevel - 0.05f * iGoodForOffense);
	}

	/// <summary>
	/// Leaving the post-play: the players stand down, the play's HUD goes away and the drive
	/// log takes the score.
	/// </summary>
	private void HandlePlayEnd()
	{
		ResetOnEndOfPlay();
		if (!bSimCurrentTurn)
		{
			HUDController.Instance.HidePlayResult();
			HUDController.Instance.EnablePassTarget(false);
			HUDController.Instance.HidePassButtons();
			HUDController.Instance.HideCutButtons();
			HUDController.Instance.EnablePlayerHighlight(false, null);
			HUDController.Instance.DismissSmallTextManually();
			crowdAI.SetHomeState(CrowdAI.CrowdState.IDLE);
			crowdAI.SetVisitorState(CrowdAI.CrowdState.IDLE);
		}
		fbInterceptor = null;
		UpdateTurnLogScores();
	}
	#endregion

	#region stats and score
	private void AddPoints(TeamData team, int iPoints)
	{
		if (team == activeGame.HomeTeam)
		{
			activeGame.Scoreboard.HomeTeamScore += iPoints;
		}
		else
		{
			activeGame.Scoreboard.VisitingTeamScore += iPoints;
		}
		AddTeamStat(team, EStats.ScoringTotalPoints, iPoints);
		AddTeamStat(team == activeGame.HomeTeam ? activeGame.VisitingTeam : activeGame.HomeTeam, EStats.OpponentScoringTotalPoints, iPoints);
	}

	private static void AddTeamStat(TeamData team, EStats stat, int iValue)
	{
		if (team.TeamStats == null)
		{
			team.TeamStats = new Stats();
		}
		team.TeamStats.Items[stat] = team.TeamStats.Get(stat) + iValue;
	}

	private static Stats PlayerStatsOf(TeamData team, string strPlayerID)
	{
		if (team.PlayerStats == null)
		{
			team.PlayerStats = new DictionaryOfStats();
		}
		Stats stats;
		if (!team.PlayerStats.Items.TryGetValue(strPlayerID, out stats))
		{
			stats = new Stats();
			team.PlayerStats.Items[strPlayerID] = stats;
		}
		return stats;
	}

	private static void AddPlayerStat(TeamData team, string strPlayerID, EStats stat, int iValue)
	{
		if (string.IsNullOrEmpty(strPlayerID))
		{
			return;
		}
		Stats stats = PlayerStatsOf(team, strPlayerID);
		stats.Items[stat] = stats.Get(stat) + iValue;
	}

	private static void MaxPlayerStat(TeamData team, string strPlayerID, EStats stat, int iValue)
	{
		if (string.IsNullOrEmpty(strPlayerID))
		{
			return;
		}
		Stats stats = PlayerStatsOf(team, strPlayerID);
		if (!stats.Items.ContainsKey(stat) || iValue > stats.Get(stat))
		{
			stats.Items[stat] = iValue;
		}
	}
	#endregion

	#region drive log
	/// <summary>
	/// The turn's drive log: who has the ball against whom, and the score they started from.
	/// </summary>
	private void StartTurnLogIfNeeded()
	{
		if (activeGame.CurrentTurnLog != null && activeGame.CurrentTurnLog.OffenseTeamName == activeGame.OffenseTeam().Name)
		{
			return;
		}
		DriveRecapLogEntry log = new DriveRecapLogEntry();
		log.OffenseTeamName = activeGame.OffenseTeam().Name;
		log.DefenseTeamName = activeGame.DefenseTeam().Name;
		log.OffenseIncomingScore = ScoreOf(activeGame.OffenseTeam());
		log.DefenseIncomingScore = ScoreOf(activeGame.DefenseTeam());
		log.OffenseOutgoingScore = log.OffenseIncomingScore;
		log.DefenseOutgoingScore = log.DefenseIncomingScore;
		activeGame.CurrentTurnLog = log;
	}

	private int ScoreOf(TeamData team)
	{
		return team == activeGame.HomeTeam ? activeGame.Scoreboard.HomeTeamScore : activeGame.Scoreboard.VisitingTeamScore;
	}

	private void UpdateTurnLogScores()
	{
		DriveRecapLogEntry log = activeGame.CurrentTurnLog;
		if (log == null)
		{
			return;
		}
		TeamData offense = log.OffenseTeamName == activeGame.HomeTeam.Name ? activeGame.HomeTeam : activeGame.VisitingTeam;
		TeamData defense = offense == activeGame.HomeTeam ? activeGame.VisitingTeam : activeGame.HomeTeam;
		log.OffenseOutgoingScore = ScoreOf(offense);
		log.DefenseOutgoingScore = ScoreOf(defense);
	}

	/// <summary>
	/// A new play in the drive log, from the down, distance and spot it is run from; a play
	/// logged but not yet run is replaced.
	/// </summary>
	private void SetPlayRecapDownDistanceAndBallLoc()
	{
		StartTurnLogIfNeeded();
		List<DriveRecapLogEntry.PlayLogEntry> plays = activeGame.CurrentTurnLog.Plays;
		DriveRecapLogEntry.PlayLogEntry play;
		if (plays.Count > 0 && plays[plays.Count - 1].Events.Count == 0)
		{
			play = plays[plays.Count - 1];
		}
		else
		{
			play = new DriveRecapLogEntry.PlayLogEntry();
			plays.Add(play);
		}
		ScoreboardData scoreboard = activeGame.Scoreboard;
		play.iDown = scoreboard.iDown;
		play.iToGo = scoreboard.iToGo;
		play.iStatisticalSpotLineOfScrimmage = scoreboard.iStatisticalSpotLineOfScrimmage;
	}

	private void AddTurnLogEvent(EPlayResultEvent result, int iYards, int iStart, int iEnd, bool bForDefensiveTeam)
	{
		StartTurnLogIfNeeded();
		List<DriveRecapLogEntry.PlayLogEntry> plays = activeGame.CurrentTurnLog.Plays;
		if (plays.Count == 0)
		{
			SetPlayRecapDownDistanceAndBallLoc();
		}
		plays[plays.Count - 1].Events.Add(new DriveRecapLogEntry.EventLogEntry
		{
			ePlayResult = result,
			iYards = iYards,
			iFieldStartLocation = iStart,
			iFieldEndLocation = iEnd,
			bForDefensiveTeam = bForDefensiveTeam
		});
	}

	/// <summary>
	/// A kick is a play of its own in the log when the last one has been run.
	/// </summary>
	private void StartKickRecap()
	{
		StartTurnLogIfNeeded();
		List<DriveRecapLogEntry.PlayLogEntry> plays = activeGame.CurrentTurnLog.Plays;
		if (plays.Count == 0 || plays[plays.Count - 1].Events.Count > 0)
		{
			plays.Add(new DriveRecapLogEntry.PlayLogEntry { iStatisticalSpotLineOfScrimmage = activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage });
		}
	}

	private void SetPlayRecapForPuntInfo(PuntAndReturnInfo pari)
	{
		int iStart = activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage;
		int iLanding = Math.Min(iStart + Mathf.RoundToInt(pari.fPuntDistance), 100);
		AddTurnLogEvent(EPlayResultEvent.PuntDistance, Mathf.RoundToInt(pari.fPuntDistance), iStart, iLanding, false);
		if (pari.bTouchback)
		{
			AddTurnLogEvent(EPlayResultEvent.PuntTouchback, 0, -1, -1, false);
		}
		else if (pari.bDowned)
		{
			AddTurnLogEvent(EPlayResultEvent.PuntDowned, 0, -1, -1, false);
		}
		else if (pari.bOutOfBounds)
		{
			AddTurnLogEvent(EPlayResultEvent.PuntOutOfBounds, 0, -1, -1, false);
		}
		else if (pari.bFairCatch)
		{
			AddTurnLogEvent(EPlayResultEvent.PuntFairCatch, 0, -1, -1, false);
		}
		else
		{
			AddTurnLogEvent(EPlayResultEvent.PuntReturnEnd, Mathf.RoundToInt(-pari.fReturnDistance), iLanding, Mathf.RoundToInt(pari.fZEndOfPlay), true);
		}
	}

	private void SetPlayRecapForKickoffInfo(KickoffAndReturnInfo kari)
	{
		StartKickRecap();
		bool bStartOfDrive = gameState == EGameState.ShowKickoffResultsStartOfDrive;
		int iReturnYards = Mathf.RoundToInt(-kari.fReturnDistance);
		if (kari.bTouchback)
		{
			AddTurnLogEvent(bStartOfDrive ? EPlayResultEvent.KickoffStartOfDriveTouchback : EPlayResultEvent.KickoffEndOfDriveTouchback, 0, -1, -1, !bStartOfDrive);
			return;
		}
		if (bStartOfDrive)
		{
			// Seen from the receiving offense.
			int iCaught = Math.Max(Mathf.RoundToInt(kari.fKickoffCaughtLocation), 0);
			AddTurnLogEvent(EPlayResultEvent.KickoffStartOfDriveReturnStartLocation, Mathf.RoundToInt(100 - FootballSim.fKickoffSpot - kari.fKickoffCaughtLocation), -1, -1, false);
			AddTurnLogEvent(EPlayResultEvent.KickoffStartOfDriveReturnEnd, iReturnYards, iCaught, iCaught + iReturnYards, false);
		}
		else
		{
			AddTurnLogEvent(EPlayResultEvent.KickoffEndOfDriveReturnStartLocation, Mathf.RoundToInt(100 - FootballSim.fKickoffSpot - kari.fKickoffCaughtLocation), -1, -1, false);
			AddTurnLogEvent(EPlayResultEvent.KickoffEndOfDriveReturnEnd, iReturnYards, -1, -1, true);
		}
	}

	private void SetPlayRecapForOnsideKickInfo(OnsideKickInfo oki)
	{
		StartKickRecap();
		AddTurnLogEvent(oki.bSucceeded ? EPlayResultEvent.OnsideKickSucceeded : EPlayResultEvent.OnsideKickFailed, 0, -1, -1, !oki.bSucceeded);
	}

	private void SetPlayRecapForFieldGoalInfo(FieldGoalInfo fgi)
	{
		AddTurnLogEvent(EPlayResultEvent.FieldGoalDistance, fgi.iFieldGoalDistance, -1, -1, false);
		EPlayResultEvent result = EPlayResultEvent.FieldGoalGood;
		if (!fgi.bGood)
		{
			result = fgi.bShort ? EPlayResultEvent.FieldGoalNoGoodShort : (fgi.bWideLeft ? EPlayResultEvent.FieldGoalNoGoodWideLeft : EPlayResultEvent.FieldGoalNoGoodWideRight);
		}
		AddTurnLogEvent(result, 0, -1, -1, false);
	}
	#endregion

	#region kicks
	private PlayerData RosterPlayer(TeamData team, ERosterPositionType position)
	{
		return AppManager.Instance.PlayerDataList.getByID(team.RosterData.GetID(position));
	}

	private static string NameOf(PlayerData player)
	{
		return player != null ? player.Firstname + " " + player.Lastname : string.Empty;
	}

	/// <summary>
	/// The game clock runs for a punt or kickoff (about 8 seconds, 2 more or less) or a field
	/// goal (about 4, 1.5 more or less), and the players stand down. The result tells whether the
	/// period ended with it, and whether that ended the game or sends it to overtime.
	/// </summary>
	private EndOfPeriodInfo HandlePostPuntAndFGTimingAndCleanups(bool bPuntOrKickoff)
	{
		float fSeconds = bPuntOrKickoff
			? fAverageTimePuntInGameSeconds + UnityEngine.Random.Range(-fHalfVariationOfPuntInSeconds, fHalfVariationOfPuntInSeconds)
			: fAverageTimeFGInGameSeconds + UnityEngine.Random.Range(-fHalfVariationOfFGInSeconds, fHalfVariationOfFGInSeconds);
		RunClock(Mathf.RoundToInt(fSeconds));
		ResetOnEndOfPlay();

		EndOfPeriodInfo info = new EndOfPeriodInfo();
		info.bEndOfPeriod = IsClockOut();
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (info.bEndOfPeriod && scoreboard.iQuarter >= 4)
		{
			bool bTied = scoreboard.HomeTeamScore == scoreboard.VisitingTeamScore;
			info.bShowGameOverMessage = !bTied;
			info.bShowOvertimeMessage = bTied;
		}
		return info;
	}

	private void DetermineAndPlayPuntAnnouncerSounds(PuntAndReturnInfo pari)
	{
		if (pari.bTouchback)
		{
			soundManager.PlayAnnouncerTouchbackAfterDelay(fPuntAnnouncerSoundDelay + 1.0f);
		}
		else if (pari.fPuntDistance >= 45.0f || pari.bInside20)
		{
			soundManager.PlayAnnouncerGreatPuntAfterDelay(fPuntAnnouncerSoundDelay);
		}
		else if (pari.fPuntDistance < 35.0f)
		{
			soundManager.PlayAnnouncerPoorPuntAfterDelay(fPuntAnnouncerSoundDelay);
		}
	}

	/// <summary>
	/// The punt's numbers: the punter's punts, yards, longest, inside the 20, touchbacks, downed,
	/// out of bounds, fair catches and returns; the returner's returns; and each team's totals
	/// against the other.
	/// </summary>
	private void UpdatePuntAndReturnStats(PuntAndReturnInfo pari)
	{
		TeamData kicking = activeGame.OffenseTeam();
		TeamData receiving = activeGame.DefenseTeam();
		PlayerData punter = RosterPlayer(kicking, ERosterPositionType.P);
		PlayerData returner = RosterPlayer(receiving, ERosterPositionType.KR);
		string strPunter = punter != null ? punter.ID : null;
		string strReturner = returner != null ? returner.ID : null;
		int iDistance = Mathf.RoundToInt(pari.fPuntDistance);
		int iReturn = Mathf.RoundToInt(-pari.fReturnDistance);

		foreach (string strID in new string[] { strPunter, null })
		{
			Action<EStats, int> add = delegate(EStats stat, int iValue)
			{
				if (strID == null) { AddTeamStat(kicking, stat, iValue); } else { AddPlayerStat(kicking, strID, stat, iValue); }
			};
			add(EStats.Punts, 1);
			add(EStats.PuntTotalYardage, iDistance);
			add(EStats.PuntsInside20YardLine, pari.bInside20 ? 1 : 0);
			add(EStats.PuntTouchbacks, pari.bTouchback ? 1 : 0);
			add(EStats.PuntsDowned, pari.bDowned ? 1 : 0);
			add(EStats.PuntsOutOfBounds, pari.bOutOfBounds ? 1 : 0);
			add(EStats.PuntsFairCaught, pari.bFairCatch ? 1 : 0);
			add(EStats.PuntsReturned, pari.bReturned ? 1 : 0);
			add(EStats.PuntReturnYardsAllowed, iReturn);
		}
		MaxPlayerStat(kicking, strPunter, EStats.PuntLongest, iDistance);
		AddTeamStat(receiving, EStats.OpponentPunts, 1);
		AddTeamStat(receiving, EStats.OpponentPuntTotalYardage, iDistance);
		if (pari.bReturned)
		{
			AddPlayerStat(receiving, strReturner, EStats.PuntReturns, 1);
			AddPlayerStat(receiving, strReturner, EStats.PuntReturnTotalYards, iReturn);
			MaxPlayerStat(receiving, strReturner, EStats.PuntReturnLongest, iReturn);
			AddTeamStat(receiving, EStats.PuntReturns, 1);
			AddTeamStat(receiving, EStats.PuntReturnTotalYards, iReturn);
			AddTeamStat(kicking, EStats.OpponentPuntReturns, 1);
			AddTeamStat(kicking, EStats.OpponentPuntReturnYards, iReturn);
		}
		else if (pari.bFairCatch)
		{
			AddPlayerStat(receiving, strReturner, EStats.PuntReturnFairCatches, 1);
		}
	}

	/// <summary>
	/// The punt in the punting team's frame: the ball goes over where it ended (see
	/// HandleEndOfSimulationScreen).
	/// </summary>
	private void UpdateBallLocationAfterPunt(PuntAndReturnInfo pari)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		scoreboard.fZEndOfPlay = pari.fZEndOfPlay;
		scoreboard.fXEndOfPlay = pari.fXEndOfPlay;
		scoreboard.iStatisticalSpotEndOfPlay = Mathf.RoundToInt(pari.fZEndOfPlay);
		activeGame.PostPlaySavePlayState = EPlayState.Punting;
	}

	private void SetRatingsNotesForPunt(PuntAndReturnInfo pari)
	{
		PlayerData punter = RosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.P);
		PlayerData returner = RosterPlayer(activeGame.DefenseTeam(), ERosterPositionType.KR);
		pari.bShowRatingNotes = punter != null;
		if (punter != null)
		{
			pari.strRatingNote1 = string.Format(Strings.GetString("{0}: Punting {1}"), NameOf(punter), punter.GetValueForRatingCategory(EPlayerRatingType.Punt));
		}
		if (returner != null && pari.bReturned)
		{
			pari.strRatingNote2 = string.Format(Strings.GetString("{0}: Returns {1}"), NameOf(returner), returner.GetValueForRatingCategory(EPlayerRatingType.Return));
		}
	}

	/// <summary>
	/// The kickoff's numbers: the kicker's kickoffs and touchbacks, the returner's returns, and
	/// the kicking team's returns against.
	/// </summary>
	private void UpdateKickoffAndReturnStats(KickoffAndReturnInfo kari, bool bStartOfDrive)
	{
		TeamData kicking = bStartOfDrive ? activeGame.DefenseTeam() : activeGame.OffenseTeam();
		TeamData receiving = bStartOfDrive ? activeGame.OffenseTeam() : activeGame.DefenseTeam();
		PlayerData returner = RosterPlayer(receiving, ERosterPositionType.KR);
		string strReturner = returner != null ? returner.ID : null;
		AddPlayerStat(kicking, kari.strKickerID, EStats.Kickoffs, 1);
		AddTeamStat(kicking, EStats.Kickoffs, 1);
		if (kari.bTouchback)
		{
			AddPlayerStat(kicking, kari.strKickerID, EStats.KickoffsForTouchback, 1);
			AddTeamStat(kicking, EStats.KickoffsForTouchback, 1);
			return;
		}
		int iReturn = Mathf.RoundToInt(-kari.fReturnDistance);
		AddPlayerStat(receiving, strReturner, EStats.KickoffReturns, 1);
		AddPlayerStat(receiving, strReturner, EStats.KickoffReturnTotalYards, iReturn);
		MaxPlayerStat(receiving, strReturner, EStats.KickoffReturnLongest, iReturn);
		AddTeamStat(receiving, EStats.KickoffReturns, 1);
		AddTeamStat(receiving, EStats.KickoffReturnTotalYards, iReturn);
		AddTeamStat(kicking, EStats.OpponentKickoffReturns, 1);
		AddTeamStat(kicking, EStats.OpponentKickoffReturnYards, iReturn);
	}

	/// <summary>
	/// At the start of a drive the offense receives: first and ten where the return ended. At the
	/// end of one the offense kicked: the spot is kept in its frame until the ball goes over.
	/// </summary>
	private void UpdateBallLocationAfterKickoff(KickoffAndReturnInfo kari)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (gameState == EGameState.ShowKickoffResultsStartOfDrive)
		{
			PlaceBallForNewDrive(100.0f - kari.fZEndOfPlay, fFieldWidth - kari.fXEndOfPlay);
		}
		else
		{
			scoreboard.fZEndOfPlay = kari.fZEndOfPlay;
			scoreboard.fXEndOfPlay = kari.fXEndOfPlay;
			scoreboard.iStatisticalSpotEndOfPlay = Mathf.RoundToInt(kari.fZEndOfPlay);
		}
		activeGame.PostPlaySavePlayState = EPlayState.KickingOff;
	}

	/// <summary>
	/// The onside kick: recovered by the kicking team it keeps the ball there (first and ten);
	/// otherwise the spot is kept in the kicking team's frame until the ball goes over.
	/// </summary>
	private void UpdateBallLocationForOnsideKick(OnsideKickInfo oki)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		if (oki.bSucceeded)
		{
			PlaceBallForNewDrive(oki.fZWhenBallRecovered, oki.fXWhenBallRecovered);
			playState = EPlayState.FumbleRecoveredByOffense;
		}
		else
		{
			scoreboard.fZEndOfPlay = oki.fZWhenBallRecovered;
			scoreboard.fXEndOfPlay = oki.fXWhenBallRecovered;
			scoreboard.iStatisticalSpotEndOfPlay = Mathf.RoundToInt(oki.fZWhenBallRecovered);
			playState = EPlayState.FumbleRecoveredByDefense;
		}
		activeGame.PostPlaySavePlayState = playState;
	}

	/// <summary>
	/// A good field goal scores 3 for the offense.
	/// </summary>
	private void UpdateFieldGoalScoreAndState(FieldGoalInfo fgi)
	{
		if (fgi.bGood)
		{
			AddPoints(activeGame.OffenseTeam(), 3);
		}
		playState = fgi.bGood ? EPlayState.FGAttemptGood : EPlayState.FGAttemptMissed;
		activeGame.PostPlaySavePlayState = playState;
	}

	/// <summary>
	/// The kicker's and the team's tries and makes, overall and by distance, his longest make and
	/// his points; the defense's tries against.
	/// </summary>
	private void UpdateFieldGoalStats(FieldGoalInfo fgi)
	{
		TeamData offense = activeGame.OffenseTeam();
		TeamData defense = activeGame.DefenseTeam();
		PlayerData kicker = RosterPlayer(offense, ERosterPositionType.K);
		string strKicker = kicker != null ? kicker.ID : null;
		int iMade = fgi.bGood ? 1 : 0;
		int iDistance = fgi.iFieldGoalDistance;
		EStats tried = iDistance < 20 ? EStats.FieldGoalsTried1To19 : iDistance < 30 ? EStats.FieldGoalsTried20To29 : iDistance < 40 ? EStats.FieldGoalsTried30To39 : iDistance < 50 ? EStats.FieldGoalsTried40To49 : EStats.FieldGoalsTried50Plus;
		EStats made = iDistance < 20 ? EStats.FieldGoalsMade1To19 : iDistance < 30 ? EStats.FieldGoalsMade20To29 : iDistance < 40 ? EStats.FieldGoalsMade30To39 : iDistance < 50 ? EStats.FieldGoalsMade40To49 : EStats.FieldGoalsMade50Plus;
		foreach (EStats stat in new EStats[] { EStats.FieldGoalAttempts, tried })
		{
			AddPlayerStat(offense, strKicker, stat, 1);
			AddTeamStat(offense, stat, 1);
		}
		foreach (EStats stat in new EStats[] { EStats.FieldGoalsMade, made })
		{
			AddPlayerStat(offense, strKicker, stat, iMade);
			AddTeamStat(offense, stat, iMade);
		}
		AddTeamStat(defense, EStats.OpponentFieldGoalAttempts, 1);
		AddTeamStat(defense, EStats.OpponentFieldGoalsMade, iMade);
		if (fgi.bGood)
		{
			MaxPlayerStat(offense, strKicker, EStats.FieldGoalLongest, iDistance);
			AddPlayerStat(offense, strKicker, EStats.ScoringTotalPoints, 3);
		}
	}

	/// <summary>
	/// A missed field goal goes over at the spot of the kick (7 yards behind the line), or at the
	/// other team's 20 if that is farther from its goal; kept in the kicking team's frame.
	/// </summary>
	private void UpdateBallLocationAfterFieldGoal(FieldGoalInfo fgi)
	{
		if (fgi.bGood)
		{
			return;
		}
		ScoreboardData scoreboard = activeGame.Scoreboard;
		float fNewOffenseZ = Mathf.Max(100.0f - (scoreboard.fZLineOfScrimmage - 7.0f), 100.0f - FootballSim.fTouchbackSpot);
		scoreboard.fZEndOfPlay = 100.0f - fNewOffenseZ;
		scoreboard.fXEndOfPlay = scoreboard.fXLineOfScrimmage;
		scoreboard.iStatisticalSpotEndOfPlay = Mathf.RoundToInt(scoreboard.fZEndOfPlay);
	}

	private void SetRatingsNotesForFieldGoalAttempt(FieldGoalInfo fgi)
	{
		PlayerData kicker = RosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.K);
		fgi.bShowRatingNotes = kicker != null;
		if (kicker != null)
		{
			EPlayerRatingType rating = fgi.iFieldGoalDistance < 40 ? EPlayerRatingType.StandardFG : EPlayerRatingType.LongFG;
			fgi.strRatingNote1 = string.Format(Strings.GetString("{0}: Kicking {1}"), NameOf(kicker), kicker.GetValueForRatingCategory(rating));
			fgi.strRatingNote2 = string.Format(Strings.GetString("{0} Yard Attempt"), fgi.iFieldGoalDistance);
		}
	}

	/// <summary>
	/// After a kick's result has been seen (or straight away in a simulated turn, or when a game
	/// saved there resumes): a good field goal leads to the kickoff, a kickoff to the receiving
	/// offense's drive, a recovered onside kick to a new drive; anything else gives the other
	/// team the ball where the kick ended, unless the clock ran out with it.
	/// </summary>
	private void HandleEndOfSimulationScreen()
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		EGameState kick = gameState;
		if (kick == EGameState.PostShowFGResults || kick == EGameState.PostShowOnsideKickResults)
		{
			playState = activeGame.PostPlaySavePlayState;
		}
		switch (kick)
		{
			case EGameState.ShowFGResults:
			case EGameState.PostShowFGResults:
				if (playState == EPlayState.FGAttemptGood)
				{
					UpdateTurnLogScores();
					ContinueAfterOffenseScored();
					return;
				}
				break;
			case EGameState.ShowOnsideKickResults:
			case EGameState.PostShowOnsideKickResults:
				if (playState == EPlayState.FumbleRecoveredByOffense)
				{
					if (IsClockOut() && !HandleEndOfQuarter())
					{
						return;
					}
					SetGameState(EGameState.SelectingOffensiveStrategy);
					return;
				}
				break;
			case EGameState.ShowKickoffResultsStartOfDrive:
			case EGameState.PostShowKickoffResultsStartOfDrive:
				if (IsClockOut() && !HandleEndOfQuarter())
				{
					return;
				}
				SetGameState(EGameState.SelectingOffensiveStrategy);
				return;
			case EGameState.ShowPuntResults:
			case EGameState.PostShowPuntResults:
			case EGameState.ShowKickoffResultsEndOfDrive:
			case EGameState.PostShowKickoffResultsEndOfDrive:
				break;
			default:
				return;
		}
		if (IsClockOut() && !HandleEndOfQuarter())
		{
			return;
		}
		GiveBallToOtherTeam(100.0f - scoreboard.fZEndOfPlay, fFieldWidth - scoreboard.fXEndOfPlay);
	}
	#endregion

	#region choice texts
	/// <summary>
	/// The strategy dialogs' texts: the title (whose ball, or whose drive to defend), the score
	/// and the game's situation.
	/// </summary>
	private string GetDetailTextForSelectingOffensiveOrDefensiveStrategy(bool bOffense, out string sBody1Text, out string sBody2Text)
	{
		ScoreboardData scoreboard = activeGame.Scoreboard;
		int iDelta = bOffense ? activeGame.GetDeltaScoreForOffense() : -activeGame.GetDeltaScoreForOffense();
		if (iDelta > 0)
		{
			sBody1Text = string.Format(Strings.GetString("Leading by {0}"), iDelta);
		}
		else if (iDelta < 0)
		{
			sBody1Text = string.Format(Strings.GetString("Trailing by {0}"), -iDelta);
		}
		else
		{
			sBody1Text = Strings.GetString("The game is tied");
		}
		sBody2Text = string.Format(Strings.GetString("{0} {1}, {2}"), Helpers.StringUtils.GetQuarterTextString(scoreboard, activeGame.Complete),
			Helpers.StringUtils.GetTimeRemainingInQuarterTextString(scoreboard, activeGame.Complete), Helpers.StringUtils.GetBallOnTextString(scoreboard));
		if (bOffense)
		{
			return string.Format(Strings.GetString("{0} Offensive Strategy"), activeGame.OffenseTeam().Name);
		}
		return string.Format(Strings.GetString("{0} Defensive Strategy"), activeGame.DefenseTeam().Name);
	}

	/// <summary>
	/// The field goal offer: its length and the kicker who would try it.
	/// </summary>
	private string GetDetailTextForFourthDownChoiceFieldGoals(out string sOfferText, out string sOfferText2)
	{
		int iDistance = Mathf.RoundToInt(100.0f - activeGame.Scoreboard.fZLineOfScrimmage) + FootballSim.iFieldGoalExtraDistance;
		PlayerData kicker = RosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.K);
		EPlayerRatingType rating = iDistance < 40 ? EPlayerRatingType.StandardFG : EPlayerRatingType.LongFG;
		sOfferText = kicker != null ? string.Format(Strings.GetString("{0}: Kicking {1}"), NameOf(kicker), kicker.GetValueForRatingCategory(rating)) : string.Empty;
		sOfferText2 = Strings.GetString(iDistance < 40 ? "A Standard Kick" : "A Long Kick");
		return string.Format(Strings.GetString("{0} Yard Field Goal"), iDistance);
	}

	/// <summary>
	/// The punt offer: where from, and the punter.
	/// </summary>
	private string GetDetailTextForFourthDownChoicePunts(out string sOfferText, out string sOfferText2)
	{
		PlayerData punter = RosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.P);
		sOfferText = punter != null ? string.Format(Strings.GetString("{0}: Punting {1}"), NameOf(punter), punter.GetValueForRatingCategory(EPlayerRatingType.Punt)) : string.Empty;
		sOfferText2 = Helpers.StringUtils.GetBallOnTextString(activeGame.Scoreboard);
		return Strings.GetString("Punt the Ball");
	}
	#endregion

	#region saving
	/// <summary>
	/// Saves the whole game without showing anything: where it resumes (stateToResumeTo) and, at
	/// the end of a turn, whose turn is next (the live game's turn expires after the configured
	/// time). A failed save leaves the game marked as needing one. The tutorial is never saved.
	/// </summary>
	private void SilentSaveAllGameAttributes(EGameState stateToResumeTo, bool bEndOfTurn)
	{
		activeGame.GameStateToResumeTo = stateToResumeTo;
		if (activeGame.Matchup == MatchType.Tutorial)
		{
			return;
		}
		long lExpireTime = -1L;
		if (bEndOfTurn)
		{
			activeGame.UpdateEndOfTurn();
			if (activeGame.Matchup == MatchType.CollegeOT && !activeGame.Complete)
			{
				lExpireTime = (long)Persistence.Utils.DateUtils.ToUnixTimestamp(AppManager.Instance.CurrentDateTime().AddSeconds(AppManager.Instance.Configuration.BlitzList.SecondsToExpireTurn));
			}
		}
		GameData game = activeGame;
		Persistence.Game.SaveGameAttributes(game, GameData.AllSavableGameAttributes,
			delegate(ResponseStatus status)
			{
				game.IsDirtyAndNeedsSave = status != ResponseStatus.NO_ERROR;
				if (status == ResponseStatus.GAME_EXPIRED)
				{
					// The user's own turn of a live game ran out: the game is lost.
					HUDController.Instance.ShowLiveGameTurnExpiredPopup(ExitToMainMenu);
				}
			},
			lExpireTime);
	}

	/// <summary>
	/// Saves the user's misc data without showing anything; a failure is retried at the next safe
	/// point of the game.
	/// </summary>
	private void SilentSaveMiscUserData()
	{
		bSaveMiscUserDataOnExit = false;
		Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>() { "MiscUserData" },
			delegate(ResponseStatus status) { bSaveMiscUserDataOnExit = status != ResponseStatus.NO_ERROR; });
	}
	#endregion

	#region end of game
	/// <summary>
	/// A lost tournament game may be bought back; otherwise the game's rewards come next.
	/// </summary>
	private void DismissEndOfGamePopup()
	{
		BracketTournamentData tournament = AppManager.Instance.UserData.BracketTournamentData;
		if (activeGame.Matchup == MatchType.TournamentSimulation && !activeGame.DidCurrentUserWon() &&
			tournament != null && tournament.BracketTournamentId != null && !tournament.Complete)
		{
			SetGameState(EGameState.ShowDoYouWantToBuyAnotherChanceInTournamentGame);
		}
		else
		{
			SetGameState(EGameState.UpdateUserRewards);
		}
	}

	/// <summary>
	/// Gives the user the game's reward, saved, before his progression is counted.
	/// </summary>
	private void UpdateAndSaveUserDataForRewardTypeToServer()
	{
		if (RewardData.IsNullOrEmpty(reward))
		{
			SetGameState(EGameState.UpdateProgressionDataForUser);
			return;
		}
		GameActions.AwardActions.AwardRewardWithSave(reward, delegate() { SetGameState(EGameState.UpdateProgressionDataForUser); });
	}

	/// <summary>
	/// The next progression save of a tournament or league game also saves the user's
	/// progression.
	/// </summary>
	private void SetSaveProgressionFlagAfterTourneyOrLeagueSave(bool bSaveProgression)
	{
		bSaveProgInfoAfterBracketOrLeagueSave = bSaveProgression;
	}

	private List<string> CompetitionAttributesToSave(string strCompetitionAttribute)
	{
		List<string> attributes = new List<string>() { strCompetitionAttribute };
		if (bSaveProgInfoAfterBracketOrLeagueSave)
		{
			attributes.Add("UserProgressionData");
		}
		return attributes;
	}

	private void SaveUserBracketPlayoffToServer()
	{
		Persistence.User.SetAttributes(AppManager.Instance.UserData, CompetitionAttributesToSave("BracketTournamentData"),
			delegate(ResponseStatus status)
			{
				if (status == ResponseStatus.NO_ERROR)
				{
					bSaveProgInfoAfterBracketOrLeagueSave = false;
					UserProgressionSaveComplete();
				}
				else
				{
					NetworkPopupsManager.Instance.ShowNetworkRetry(SaveUserBracketPlayoffToServer);
				}
			});
	}

	/// <summary>
	/// Saves the user's record in the league (a retry reuses the league of the first try).
	/// </summary>
	private void SaveLeagueInfoForLeagueAndLocalUserToServer(string strLeagueID)
	{
		if (strLeagueID == null)
		{
			strLeagueID = _leagueID;
		}
		_leagueID = strLeagueID;
		_leagueDataToSave = AppManager.Instance.UserData.LeagueList.Get(strLeagueID);
		if (_leagueDataToSave == null)
		{
			UserProgressionSaveComplete();
			return;
		}
		Persistence.League.UpdateLeagueUserData(_leagueDataToSave, delegate(bool bSuccess)
		{
			if (!bSuccess)
			{
				NetworkPopupsManager.Instance.ShowNetworkRetry(delegate() { SaveLeagueInfoForLeagueAndLocalUserToServer(null); });
				return;
			}
			if (bSaveProgInfoAfterBracketOrLeagueSave)
			{
				bSaveProgInfoAfterBracketOrLeagueSave = false;
				bSaveUserProgressionWithStats = true;
			}
			UserProgressionSaveComplete();
		});
	}

	/// <summary>
	/// A won prime event game raised the event score; the event is saved with it.
	/// </summary>
	private void UpdateUserPrimeEventLeaderboardData()
	{
		Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>() { "PrimeEventData" },
			delegate(ResponseStatus status)
			{
				if (status == ResponseStatus.NO_ERROR)
				{
					UserProgressionSaveComplete();
				}
				else
				{
					NetworkPopupsManager.Instance.ShowNetworkRetry(UpdateUserPrimeEventLeaderboardData);
				}
			});
	}

	/// <summary>
	/// A lost prime event game scores nothing; the event's standings are read again before going
	/// on.
	/// </summary>
	private void UpdateUserLeaderboardRank()
	{
		GameActions.EventActions.GetEventLeaderboard(AppManager.Instance.UserData.PrimeEventData,
			delegate(UserPrimeEventData eventData, GameServer.LeaderboardDataResponse response) { UserProgressionSaveComplete(); });
	}

	private void UserProgressionSaveComplete()
	{
		SetGameState(EGameState.UpdateStatsForUserTeamAndPlayers);
	}

	/// <summary>
	/// Saves the user's career stats and achievements (and his progression when it waits to go
	/// with them).
	/// </summary>
	private void SaveUserStatsToServer()
	{
		List<string> attributes = new List<string>() { "UserStatData", "ForTeamStats", "PlayerStats", "UserAchievementData" };
		if (bSaveUserProgressionWithStats)
		{
			attributes.Add("UserProgressionData");
		}
		Persistence.User.SetAttributes(AppManager.Instance.UserData, attributes, delegate(ResponseStatus status)
		{
			if (status == ResponseStatus.NO_ERROR)
			{
				bSaveUserProgressionWithStats = false;
				UserStatsSaveComplete();
			}
			else
			{
				NetworkPopupsManager.Instance.ShowNetworkRetry(SaveUserStatsToServer);
			}
		});
	}

	/// <summary>
	/// The user's side of the finished game is counted; the game is saved so it is not counted
	/// again, and the rewards are shown (a playoff championship's first).
	/// </summary>
	private void UserStatsSaveComplete()
	{
		if (activeGame.IsCurrentUserVisitingTeam())
		{
			activeGame.VisitingTeamUserDataPostGameUpdate = true;
		}
		else
		{
			activeGame.HomeTeamUserDataPostGameUpdate = true;
		}
		SilentSaveAllGameAttributes(EGameState.ShowEndOfGame, false);
		UserProgressionData progression = AppManager.Instance.UserData.UserProgressionData;
		if (activeGame.Matchup != MatchType.CollegeOT && (progression.JustWonPlayoffsAndGotPromoted || progression.JustWonPlayoffsForHighestDivChampionship))
		{
			SetGameState(EGameState.DetermineAndSaveProgressionChampionshipRewards);
		}
		else
		{
			SetGameState(EGameState.ShowRewardsAndProgressionStatus);
		}
	}

	private void SaveUserDataProgressionLevelUpRewardsToServer()
	{
		List<RewardData> rewards = new List<RewardData>();
		foreach (RewardData r in new RewardData[] { progressionReward1, progressionReward2, progressionReward3 })
		{
			if (!RewardData.IsNullOrEmpty(r))
			{
				rewards.Add(r);
			}
		}
		GameActions.AwardActions.AwardRewardsWithSave(rewards, delegate() { SetGameState(EGameState.ShowProgressionChampionshipAndRewards); });
	}

	private void DismissPostLevelUpProgressionRewardsInfoPopup()
	{
		SetGameState(EGameState.ShowRewardsAndProgressionStatus);
	}

	/// <summary>
	/// After the rewards: a rating prompt after a win (until answered), a rematch offer, the
	/// next tournament game, or the end of the turn.
	/// </summary>
	private void DismissGamePrizeAndProgressionInfoPopup()
	{
		if (!bRateAskedThisSession && activeGame.DidCurrentUserWon() && PlayerPrefs.GetInt(strRateGameAnswerKey, 0) == 0)
		{
			bRateAskedThisSession = true;
			SetGameState(EGameState.ShowRateDialog);
			return;
		}
		ContinueAfterPostGamePrize();
	}

	private void ContinueAfterPostGamePrize()
	{
		BracketTournamentData tournament = AppManager.Instance.UserData.BracketTournamentData;
		if (activeGame.IsRematchAllowed())
		{
			SetGameState(EGameState.ShowDoYouWantARematch);
		}
		else if (activeGame.Matchup == MatchType.TournamentSimulation && tournament != null && tournament.BracketTournamentId != null && !tournament.Complete &&
			tournament.RoundIndex < BracketTournamentData.Rounds)
		{
			SetGameState(EGameState.PostGameMatchup);
		}
		else
		{
			TransitionToEndOfTurn();
		}
	}

	private void DismissPostGameMatchupDialog()
	{
		TransitionToEndOfTurn();
	}

	private void TransitionToEndOfTurn()
	{
		SetGameState(EGameState.EndOfUserTurn);
	}

	/// <summary>
	/// PlayerPrefs answer to the rating prompt: 0 not yet, 1 rated, 2 not for this version.
	/// </summary>
	private const string strRateGameAnswerKey = "RateGameAnswer";
	private static bool bRateAskedThisSession = false;

	private void RateAction()
	{
		PlayerPrefs.SetInt(strRateGameAnswerKey, 1);
		PlayerPrefs.Save();
		ContinueAfterPostGamePrize();
	}

	private void RateMaybeLaterAction()
	{
		ContinueAfterPostGamePrize();
	}

	private void RateNotThisVersionAction()
	{
		PlayerPrefs.SetInt(strRateGameAnswerKey, 2);
		PlayerPrefs.Save();
		ContinueAfterPostGamePrize();
	}

	/// <summary>
	/// The achievements the user's turn (or finished game) earned; the last one's name and how
	/// many are shown at the end of the turn.
	/// </summary>
	public void UpdateUserAchievementsAsAppropriate(bool bEndOfGame)
	{
		if (activeGame == null || activeGame.Matchup == MatchType.Tutorial)
		{
			return;
		}
		string strAchievement;
		int iCount;
		bool bEarned = bEndOfGame
			? Achievements.UpdateUserAchievementDataAtEndOfGame(activeGame, out strAchievement, out iCount)
			: Achievements.UpdateAllUserAchievementLevelsAtEndOfInning(activeGame, out strAchievement, out iCount);
		if (bEarned)
		{
			strEndOfInningAwardAchieved = strAchievement;
			iAchievementCount += iCount;
		}
	}
	#endregion

	#region tournament restart and rematch
	/// <summary>
	/// Restarting a lost tournament game costs the tournament's entry fee for each round reached,
	/// in its currency.
	/// </summary>
	private ECurrencyType GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(BracketTournament bt, out int iCost)
	{
		if (bt == null)
		{
			iCost = 0;
			return ECurrencyType.SOFT;
		}
		iCost = bt.EntryFeeAmount * (AppManager.Instance.UserData.BracketTournamentData.RoundIndex + 1);
		return bt.EntryFeeCurrencyType;
	}

	private void TryToRestartTournamentGame()
	{
		BracketTournament bt = AppManager.Instance.Configuration.BracketTournaments.GetByID(AppManager.Instance.UserData.BracketTournamentData.BracketTournamentId);
		int iCost;
		ECurrencyType currency = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(bt, out iCost);
		GameActions.StoreActions.BuyTournamentGameRestart(iCost, currency, delegate(bool bSuccess)
		{
			if (bSuccess)
			{
				ResetTournamentGameAndRestartIt();
			}
			else
			{
				DontRestartTournamentGame();
			}
		});
	}

	private void DontRestartTournamentGame()
	{
		SetGameState(EGameState.UpdateUserRewards);
	}

	/// <summary>
	/// The lost game is played again from the start: score, clock, logs, stats and fatigue are
	/// cleared, it is the user's turn, and the gameplay scene is loaded again.
	/// </summary>
	private void ResetTournamentGameAndRestartIt()
	{
		activeGame.Complete = false;
		activeGame.ResignedBy = null;
		activeGame.HomeTeamUserDataPostGameUpdate = false;
		activeGame.VisitingTeamUserDataPostGameUpdate = false;
		activeGame.Scoreboard = new ScoreboardData();
		activeGame.Scoreboard.ResetForBeginningOfQuarter(1, false, false);
		activeGame.LastTurnLog = null;
		activeGame.CurrentTurnLog = null;
		foreach (TeamData team in new TeamData[] { activeGame.HomeTeam, activeGame.VisitingTeam })
		{
			team.TeamStats = new Stats();
			team.PlayerStats = new DictionaryOfStats();
			team.TeamStatusFatigueInGame = new TeamStatus();
		}
		activeGame.UserIDCurrentTurn = AppManager.Instance.UserData.ID;
		SilentSaveAllGameAttributes(EGameState.PreGameMatchup, false);
		InitLoadGameplay();
	}

	/// <summary>
	/// A new game against the same opponent (his current team), the user to play first; the
	/// dialog tells whether it could be made.
	/// </summary>
	private void CreateARematch()
	{
		UserData userData = AppManager.Instance.UserData;
		Persistence.MatchMaking.FindUserByNickname(activeGame.OpponentTeam().Name, GameData.UserAttributesForGame,
			delegate(UserData opponent, ResponseStatus status)
			{
				if (status != ResponseStatus.NO_ERROR || opponent == null)
				{
					ShowRematchResult(false);
					return;
				}
				_userDataOpponentForRematch = opponent;
				GameData rematch = GameData.NewGame(MatchType.Rematch, TeamData.ForNewGame(userData, false), TeamData.ForNewGame(opponent, true), null);
				Persistence.Game.Create(rematch, new List<string>() { userData.ID, opponent.ID }, GameData.AllSavableGameAttributes,
					delegate(ResponseStatus createStatus)
					{
						if (createStatus == ResponseStatus.NO_ERROR)
						{
							userData.GameList.Add(rematch.ToMetaData());
						}
						ShowRematchResult(createStatus == ResponseStatus.NO_ERROR);
					});
			});
	}

	private void ShowRematchResult(bool bSuccess)
	{
		if (bSuccess)
		{
			HUDController.Instance.ShowRematchConfirmation(true, Strings.GetString("Rematch!"),
				string.Format(Strings.GetString("Your rematch against {0} is waiting for you."), activeGame.OpponentTeam().Name),
				Strings.GetString("OK"), TransitionToEndOfTurn);
		}
		else
		{
			HUDController.Instance.ShowRematchConfirmation(false, Strings.GetString("Sorry!"),
				Strings.GetString("The rematch could not be started."), Strings.GetString("OK"), TransitionToEndOfTurn);
		}
	}

	#endregion
}
