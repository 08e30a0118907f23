using System;
using UnityEngine;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public partial class FieldingManager : MonoBehaviour
{
    const float fYShotgunSnapCatchHeightInYards = 1.0f;
    const float fYPitchCatchHeightInYards = 1.0f;
    const float fFastPassVelocityInYardsPerSecond = 19.555555f;
    const float fShotgunSnapToTargetVelocity = 19.555555f;
    const float fPitchToTargetStandardVelocity = 19.555555f;
    const float fMaxFastAllowablePassToTargetVelocity = 22.0f;
    const float fMinFastAllowablePassToTargetVelocity = 10.755555f;
    const float fMaxAllowablePitchToTargetVelocity = 22.0f;
    const float fMinAllowablePitchToTargetVelocity = 0.4888889f;
    public const float fYFastestBatDownBallVelocity = -2.0f;
    public const float fMaxYTipVelocity = 5.0f;
    public const float fMin2DPassTipSpeed = 8.5f;
    public const float fMax2DPassTipSpeed = 13.0f;
    public const float fPostTipCollisionAllowedAgainTime = 0.5f;
    public const float fXScrambleMinStartDist = 5.0f;
    public const float fXScrambleMaxStartDistRange = 5.0f;
    public const float fMaxDistZonePlayerShouldBreakOnBall = 15.0f;
    public const float fVeryCloseToSpot = 4.0f;
    const int iReceiverWideOpenBonus = 20;
    const int iReceiverAlmostOpenBonus = 5;
    const int iReceiverCoveredPenalty = 10;
    const int iReceiverAtSpotNowBonusOpen = 15;
    const int iReceiverAtSpotNowBonusNotOpen = 3;
    const int iReceiverAtSpotNowScrambleBonus = 10;
    const float fDistReceiverAlmostAtSpotNow = 2.0f;
    const float fDistReceiverFarFromSpot = 6.0f;
    /// <summary>
    /// These squared values must stay equal to the squares of the distances above them: 2 * 2 = 4
    /// and 6 * 6 = 36. Code that compares against squared distances would drift from the plain
    /// distances if only one of a pair were changed.
    /// </summary>
    const float fSquaredDistReceiverAlmostAtSpotNow = 4.0f;      
    const float fSquaredDistReceiverFarFromSpot = 36.0f;       
    /// <summary>
    /// This value is far below any bonus or penalty here, so a backward pass can never score best
    /// in a QB read.
    /// </summary>
    const int iBadChoiceToPassBackwardOnQBReadValue = -999;  
    const int iReceiverAlmostAtSpotNowBonus = 3;
    const int iReceiverFarFromSpotNowPenalty = 15;
    const float fDistVeryShortPass = 7.0f;
    const float fDistShortPass = 15.0f;
    const float fDistLongPass = 22.0f;
    /// <summary>
    /// These are the squares of 7, 15 and 22: 49, 225 and 484.
    /// </summary>
    const float fSquaredDistVeryShortPass = 49.0f;
    const float fSquaredDistShortPass = 225.0f;
    const float fSquaredDistLongPass = 484.0f; 
    const int iVeryShortPassBonus = 15;
    const int iShortPassBonus = 7;
    const int iDistLongPassPenalty = 20;
    const int iBehindTheLineOfScrimmagePenalty = 12;
    const int iPastFirstDownMarkerOnFourthDownBonus = 15;
    const int iPastFirstDownMarkerOnThirdDownBonus = 6;
    const float fDefenderCloseDistance = 4.0f;
    const float fDefenderVeryCloseDistance = 2.0f;
    const float fDefenderCloseSquaredDistance = fDefenderCloseDistance * fDefenderCloseDistance;
    const float fDefenderVeryCloseSquaredDistance = fDefenderVeryCloseDistance * fDefenderVeryCloseDistance; 
    const int iMaxScrambleChoiceFirstDown = 7;
    const int iMaxScrambleChoiceShortYardage = 14;
    const int iMaxScrambleChoiceLongYardage = 7;
    const int iMaxScrambleChoiceFourthDown = 0;

    const float fCloseToSpotForNoPassInterferenceDist = 2.5f;
    const float fCloseToSpotForNoPassInterferenceDistSqr = fCloseToSpotForNoPassInterferenceDist * fCloseToSpotForNoPassInterferenceDist;
    
    /// <summary>
    /// The thresholds fall in order: 0, then -10, then -20. Each one is the upper bound of a worse
    /// stamina band.
    /// </summary>
    public const int iStaminaTiringUpperThreshold = 0;
    public const int iStaminaGassedUpperThreshold = -10;
    public const int iStaminaExhaustedUpperThreshold = -20;

    public static List<List<Vector3>> OffensiveLineUpOffsetsFromBall;
    /// <summary>
    /// Static field initializers run in text order. The derived half-range and squared values must
    /// stay below the fields they use, or they would read zero. For example, 1.5 * 0.5 gives 0.75,
    /// and 3 * 3 gives 9.
    /// </summary>
    private static float fDefendPassSpotTargetOffset = 1.5f;
    private static float fDefendPassSpotNewTargetRange = 1.5f;
    private static float fDefendPassSpotNewTargetHalfRange = fDefendPassSpotNewTargetRange * 0.5f;
    private static float fCloseToSpotForTipDist = 3.0f;
    private static float fCloseToSpotForTipDistSquared = fCloseToSpotForTipDist * fCloseToSpotForTipDist;

    public static List<List<Vector3>> DefensiveInitialLineUpOffsetsFromBall;
    public Ball Ball;
    List<FootballPlayer> offensivePlayers;
    public List<FootballPlayer> OffensivePlayers
    {
        get
        {
            return offensivePlayers;
        }
    }

    List<FootballPlayer> defensivePlayers;
    public List<FootballPlayer> DefensivePlayers
    {
        get
        {
            return defensivePlayers;
        }
    }

    RandomPassRoutes randomPassRoutes;

    float _fXLineOfScrimmage;  
    float _fZLineOfScrimmage;

    OffensivePlay _offensivePlay;
    ActivePlayMiscData _activePlayMiscData;
    FootballSim _footballSim;
    GameData _activeGame;
    int _iMostRecentBestRatingWhenChoosingQBReadReceiver;

    /// <summary>
    /// Builds the formation tables once for the type. Each offensive and defensive formation holds
    /// eleven offsets (x sideways, z toward the defense), but only nine players are placed. An
    /// entry is found by position enum value, not by list order.
    /// </summary>
    static FieldingManager()
    {
        // The order in which the formations are added must match the offensive formation enum
        // values, because InitOffenseLocations indexes by (int)offensiveFormation.
        List<List<Vector3>> OffensiveLineUpOffsetsFromBallDummy = new List<List<Vector3>>();
        List<Vector3> formationOffsetShotGun = new List<Vector3>();
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -7.0f));
        formationOffsetShotGun.Add(new Vector3(-10.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-12.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(12.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(4.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-3.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(3.0f, 0.0f, -1.0f));
        OffensiveLineUpOffsetsFromBallDummy.Add(formationOffsetShotGun);
        formationOffsetShotGun = new List<Vector3>();
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -7.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -4.5f));
        formationOffsetShotGun.Add(new Vector3(-12.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(12.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(4.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-3.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(3.0f, 0.0f, -1.0f));
        OffensiveLineUpOffsetsFromBallDummy.Add(formationOffsetShotGun);
        formationOffsetShotGun = new List<Vector3>();
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -7.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -4.5f));
        formationOffsetShotGun.Add(new Vector3(-4.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(6.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(4.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-3.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(3.0f, 0.0f, -1.0f));
        OffensiveLineUpOffsetsFromBallDummy.Add(formationOffsetShotGun);

        formationOffsetShotGun = new List<Vector3>();
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -5.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -3.5f));
        formationOffsetShotGun.Add(new Vector3(4.5f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(-12.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(7.5f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(6.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-3.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(3.0f, 0.0f, -1.0f));
        OffensiveLineUpOffsetsFromBallDummy.Add(formationOffsetShotGun);
        formationOffsetShotGun = new List<Vector3>();
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -5.0f));
        formationOffsetShotGun.Add(new Vector3(-10.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(10.5f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(-12.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(12.0f, 0.0f, -2.0f));
        formationOffsetShotGun.Add(new Vector3(4.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-3.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(-1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(0.0f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(1.5f, 0.0f, -1.0f));
        formationOffsetShotGun.Add(new Vector3(3.0f, 0.0f, -1.0f));
        OffensiveLineUpOffsetsFromBallDummy.Add(formationOffsetShotGun);
      
        OffensiveLineUpOffsetsFromBall = OffensiveLineUpOffsetsFromBallDummy;

        // The order in which the defensive formations are added must match the defensive formation
        // enum values. These offsets have positive z, in front of the ball; the offensive offsets
        // have negative z.
        List<List<Vector3>> DefensiveInitialLineUpOffsetsFromBallDummy = new List<List<Vector3>>();
        List<Vector3> formationOffsetLineUp = new List<Vector3>();
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(0.00f, 0.0f, 3.5f)); 
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        formationOffsetLineUp.Add(new Vector3(-3.75f, 0.0f, 10.0f));
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 8.0f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        DefensiveInitialLineUpOffsetsFromBallDummy.Add(formationOffsetLineUp);
        formationOffsetLineUp = new List<Vector3>();
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(-1.5f, 0.0f, 3.5f)); 
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 3.0f)); 
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 10.0f));
        formationOffsetLineUp.Add(new Vector3(1.5f, 0.0f,  3.5f)); 
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        DefensiveInitialLineUpOffsetsFromBallDummy.Add(formationOffsetLineUp);
        formationOffsetLineUp = new List<Vector3>();
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(0.00f, 0.0f, 3.5f)); 
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 0.5f));
        formationOffsetLineUp.Add(new Vector3(-3.75f, 0.0f, 10.0f));
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f,  8.0f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 0.5f));
        DefensiveInitialLineUpOffsetsFromBallDummy.Add(formationOffsetLineUp);

        formationOffsetLineUp = new List<Vector3>();
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(-3.75f, 0.0f, 8.0f));
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 3.0f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 10.0f));
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 8.0f)); 
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        DefensiveInitialLineUpOffsetsFromBallDummy.Add(formationOffsetLineUp);
        formationOffsetLineUp = new List<Vector3>();
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(1.0f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(2.25f, 0.0f, 1.0f));
        formationOffsetLineUp.Add(new Vector3(-2.25f, 0.0f, 3.0f)); 
        formationOffsetLineUp.Add(new Vector3(-1.5f, 0.0f, 3.5f)); 
        formationOffsetLineUp.Add(new Vector3(3.75f, 0.0f, 3.0f)); 
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 10.0f));
        formationOffsetLineUp.Add(new Vector3(1.5f, 0.0f,  3.5f));
        formationOffsetLineUp.Add(new Vector3(0.0f, 0.0f, 2.75f));
        DefensiveInitialLineUpOffsetsFromBallDummy.Add(formationOffsetLineUp);
        
        DefensiveInitialLineUpOffsetsFromBall = DefensiveInitialLineUpOffsetsFromBallDummy;
    }

    void Awake()
    {

    }

    public void Init(GameData gameData)
    {
        Debug.Log("FieldingManager.Init()");
        PlayerOutfitManager outfitManagaer = AppManager.Instance.OutfitManager;
        defensivePlayers = new List<FootballPlayer>();

        // Nine null slots are added so that InitPlayerOnFieldPositionsAndPlayerIDs can assign by
        // index 0 to 8. Until that runs, every slot is null, which is why the reset loops skip
        // nulls.
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);


        for (int i = 0; i < outfitManagaer.DefensivePlayers.Count; i++)
        {
            FootballPlayer footballPlayer = outfitManagaer.DefensivePlayers[i];
            footballPlayer.SetFieldingManager(this);
        }

        for (int i = 0; i < outfitManagaer.OffensivePlayers.Count; i++)
        {
            FootballPlayer footballPlayer = outfitManagaer.OffensivePlayers[i];
            footballPlayer.SetFieldingManager(this);
        }

        // The offensive list is padded with nine slots for the same reason as the defensive one.
        offensivePlayers = new List<FootballPlayer>();

        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);
        offensivePlayers.Add(null);

        randomPassRoutes = new RandomPassRoutes();

        Vector3 ballInitPosition = new Vector3();

        // This sets the ball's starting spot before any play has set a line of scrimmage.
        ballInitPosition.x = 26.666666f;
        ballInitPosition.y = 0.0f;
        ballInitPosition.z = 35.0f;

        Ball.InitPosition(ballInitPosition);
    }


    /// <summary>
    /// Slots can still be null before the first play has filled them, so each one is checked.
    /// </summary>
    public void ResetOnStartOfTurn(GameData acviveGame)
    {
        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            if (defensivePlayers[i] != null) defensivePlayers[i].ResetOnStartOfTurn();
        }

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            if (offensivePlayers[i] != null) offensivePlayers[i].ResetOnStartOfTurn();
        }
    }

    /// <summary>
    /// Both updates run as coroutines. They may finish after this method returns, across later
    /// frames.
    /// </summary>
    public void ResetOnStartOfPlay(GameData acviveGame)
    {
        StartCoroutine(AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfPlay(acviveGame));
        StartCoroutine(AppManager.Instance.CrowdManager.UpdateTeamsOnStartOfPlay(acviveGame));
    }

    /// <summary>
    /// Ball physics is turned off before the players are reset.
    /// </summary>
    public void ResetOnEndOfPlay(GameData acviveGame)
    {
        Ball.EnableBallPhysics(false);

        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            if (defensivePlayers[i] != null) defensivePlayers[i].ResetOnEndOfPlay();
        }

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            if (offensivePlayers[i] != null) offensivePlayers[i].ResetOnEndOfPlay();
        }
    }

    /// <summary>
    /// Players are reset first and then all set inactive. InitPlayerOnFieldPositionsAndPlayerIDs
    /// turns on only the ones it chooses.
    /// </summary>
    public void ResetOnEndOfTurn(GameData acviveGame)
    {
        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            if (defensivePlayers[i] != null) defensivePlayers[i].ResetOnEndOfTurn();
        }

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            if (offensivePlayers[i] != null) offensivePlayers[i].ResetOnEndOfTurn();
        }

        PlayerOutfitManager outfitManagaer = AppManager.Instance.OutfitManager;
        outfitManagaer.SetPlayersActive(false);
    }

    /// <summary>
    /// Caches the game state and the line of scrimmage for the current play. Other methods use
    /// these cached values instead of taking them as arguments.
    /// </summary>
    public void UpdateLocalInfoForNewPlay(GameData gameData, OffensivePlay offensivePlay, ActivePlayMiscData activePlayMiscData, FootballSim footballSim)
    {
        _activeGame = gameData;
        _fXLineOfScrimmage = gameData.Scoreboard.fXLineOfScrimmage;
        _fZLineOfScrimmage = gameData.Scoreboard.fZLineOfScrimmage;
        _offensivePlay = offensivePlay;
        _activePlayMiscData = activePlayMiscData;
        _footballSim = footballSim;
    }

    /// <summary>
    /// Picks the nine players on each side for this play and sets their stance and HUD labels. Slot
    /// i of offensivePlayers and defensivePlayers is filled in the same pass, so both lists stay
    /// paired by index.
    /// </summary>
    public void InitPlayerOnFieldPositionsAndPlayerIDs(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        // Attackers are switched off before the loop and switched on again one by one. Any roster
        // player not chosen for this play stays hidden.
        AppManager.Instance.OutfitManager.SetAttackersActive(false);

        for (int i = 0; i < 9; i++)
        {
            bool useLeftTackleVersionOfOffense = false;
            bool useRightTackleVersionOfOffense = false;

            if (offensivePlay.offensivePlayType == EOffensivePlayType.RunningNonRandomDirections)
            {
                if (offensivePlay.runType == ERunType.OffLeftTackle)
                {
                    useLeftTackleVersionOfOffense = true;
                }
                else if (offensivePlay.runType == ERunType.OffRightTackle)
                {
                    useRightTackleVersionOfOffense = true;
                }
            }

            EOnFieldOffensivePosition ofp = (EOnFieldOffensivePosition)i;

            // This relies on enum order: every position from LT onward is a line spot, and C is
            // the one spot in that range left alone.
            if ((int)ofp >= (int)EOnFieldOffensivePosition.LT && ofp != EOnFieldOffensivePosition.C)
            {
                // On a run off the right tackle, the left-side line slots become the right tackle
                // and right guard. On any play other than a left-tackle run, the LT slot becomes
                // RG. A left-tackle run keeps LT and LG unchanged.
                if (useRightTackleVersionOfOffense)
                {
                    if (ofp == EOnFieldOffensivePosition.LT)
                    {
                        ofp = EOnFieldOffensivePosition.RT;
                    }
                    else if (ofp == EOnFieldOffensivePosition.LG)
                    {
                        ofp = EOnFieldOffensivePosition.RG;
                    }
                }
                else if (!useLeftTackleVersionOfOffense && ofp == EOnFieldOffensivePosition.LT)
                {
                    ofp = EOnFieldOffensivePosition.RG;
                }
            }

            string playerIDForOnFieldPosition = GetOffensivePlayerIDFromRosterGivenPlayAndOnFieldPosition(gameData, offensivePlay, ofp);
            PlayerData pdata = AppManager.Instance.PlayerDataList.getByID(playerIDForOnFieldPosition);
            // OutfitManager's offensive list is indexed by the roster position of the chosen
            // player ID. The on-field slot is not used for this index.
            offensivePlayers[i] = AppManager.Instance.OutfitManager.OffensivePlayers[(int)gameData.OffenseTeam().RosterData.GetPosition(playerIDForOnFieldPosition)];
            offensivePlayers[i].gameObject.SetActive(true);
            offensivePlayers[i].onFieldOffensivePosition = ofp;
            offensivePlayers[i].onFieldDefensivePosition = EOnFieldDefensivePosition.None;
            SetCurrentStaminaStatusForVisualLabel(gameData, offensivePlayers[i]);
            offensivePlayers[i].ResetOnStartOfPlay(GetStartOfPlayStance(offensivePlay, ofp), IsLeftSidePlay(offensivePlay));

            // The name label shows for the QB on any play that is not a fixed-direction run, and
            // for the designated runner or receiver. The stamina label shows for those players
            // only when they are not Fresh.
            if (ofp == EOnFieldOffensivePosition.QB && offensivePlay.offensivePlayType != EOffensivePlayType.RunningNonRandomDirections ||
                (ofp == offensivePlay.offensivePositionRunnerOrReceiver))
            {            
                HUDController.Instance.EnablePlayerName(true, offensivePlayers[i]);

                if (!offensivePlayers[i].staminaStatus.Equals(EStaminaStatus.Fresh))
                {
                    HUDController.Instance.EnableStaminaStatus(true, offensivePlayers[i]);
                }
                else
                {
                    HUDController.Instance.EnableStaminaStatus(false, offensivePlayers[i]);
                }
            }
            else
            {
                HUDController.Instance.EnablePlayerName(false, offensivePlayers[i]);
                HUDController.Instance.EnableStaminaStatus(false, offensivePlayers[i]);
            }                

            EOnFieldDefensivePosition fdpos;
             
            if ((int)ofp >= (int)EOnFieldOffensivePosition.LT && ofp != EOnFieldOffensivePosition.C)
            {
                if (ofp == EOnFieldOffensivePosition.LT)
                {
                    fdpos = EOnFieldDefensivePosition.LDE1; 
                }
                else if (ofp == EOnFieldOffensivePosition.LG)
                {
                    fdpos = EOnFieldDefensivePosition.LDE2;
                }
                else if (ofp == EOnFieldOffensivePosition.RG)
                {              
                    fdpos = EOnFieldDefensivePosition.DT1;
                }                
                else if (ofp == EOnFieldOffensivePosition.RT)
                {                  
                    fdpos = EOnFieldDefensivePosition.DT2;
                }
                else
                {
                    fdpos = EOnFieldDefensivePosition.LDE1;
                }
            }
            else if (ofp == EOnFieldOffensivePosition.C)
            {
                fdpos = EOnFieldDefensivePosition.MLB;
            }
            else
            {
                // Non-line slots map straight to defensive positions 4 + i. For example, slot 0
                // becomes position 4. This ties the first offensive slots to a fixed run of
                // defensive enum values.
                fdpos = (EOnFieldDefensivePosition)(4 + i);
            }

            string playerIDForDefensivePosition = GetDefensivePlayerIDFromRosterGivenOffensivePlayAndOnFieldPosition(gameData, offensivePlay, fdpos);
            // OutfitManager's defensive list starts at zero. The roster's defensive positions
            // start at DefenseFirstPosition, so that value is subtracted to get the list index.
            defensivePlayers[i] = AppManager.Instance.OutfitManager.DefensivePlayers[(int)gameData.DefenseTeam().RosterData.GetPosition(playerIDForDefensivePosition) - (int)RosterData.DefenseFirstPosition];
            defensivePlayers[i].onFieldDefensivePosition = fdpos;
            defensivePlayers[i].onFieldOffensivePosition = EOnFieldOffensivePosition.None;
            defensivePlayers[i].gameObject.SetActive(true);
            defensivePlayers[i].ResetOnStartOfPlay(GetStartOfPlayStance(offensivePlay, fdpos), IsLeftSidePlay(offensivePlay));

            HUDController.Instance.EnablePlayerName(false, defensivePlayers[i]);
            HUDController.Instance.EnableStaminaStatus(false, defensivePlayers[i]);
        }
    }      

    public void InitPlayerLocations(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        InitOffenseLocations(gameData, offensivePlay, defensivePlay);
        InitDefenseLocations(gameData, offensivePlay, defensivePlay);
    }

    /// <summary>
    /// Positions every offensive player from the line of scrimmage plus the offset for its
    /// formation and on-field position. It does not check for null, so
    /// InitPlayerOnFieldPositionsAndPlayerIDs must have filled all nine slots first.
    /// </summary>
    void InitOffenseLocations(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        int offensiveFormation = (int)offensivePlay.offensiveFormation;
        Vector3 ballPosition = new Vector3();

        ballPosition.x = gameData.Scoreboard.fXLineOfScrimmage;
        ballPosition.y = 0.0f;
        ballPosition.z = gameData.Scoreboard.fZLineOfScrimmage;

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            // The outer index is the formation enum value and the inner index is the position enum
            // value. Both enums must keep the same order as the lists built in the static
            // constructor.
            offensivePlayers[i].InitPosition(ballPosition + OffensiveLineUpOffsetsFromBall[offensiveFormation][(int)offensivePlayers[i].onFieldOffensivePosition]);
        }
    }

    /// <summary>
    /// Positions defenders from their formation table, then may move some of them sideways to line
    /// up on receivers. Finally it limits how deep any of them can stand.
    /// </summary>
    void InitDefenseLocations(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        EOffensiveFormation offensiveFormation = offensivePlay.offensiveFormation;
        int defensiveFormation = (int)defensivePlay.defensiveFormation;
        Vector3 ballPosition = new Vector3();

        ballPosition.x = gameData.Scoreboard.fXLineOfScrimmage;
        ballPosition.y = 0.0f;
        ballPosition.z = gameData.Scoreboard.fZLineOfScrimmage;

        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            // The position enum value indexes the defensive table directly, so that enum's order
            // must match the order the offsets are added in.
            defensivePlayers[i].InitPosition(ballPosition + DefensiveInitialLineUpOffsetsFromBall[defensiveFormation][(int)defensivePlayers[i].onFieldDefensivePosition]);

            float fXLocationToUse;
            // Only X changes here. Z stays at the depth just set from the table, which is why
            // currLoc is read after the first InitPosition.
            if (DoesDefensiveOnFieldPositionChangeInitialXDueToFormations(defensivePlayers[i].onFieldDefensivePosition, offensiveFormation, (EDefensiveFormation)defensiveFormation, ballPosition, out fXLocationToUse))
            {
                Vector3 passRushTargetDudeLocation = new Vector3();
                passRushTargetDudeLocation.x = fXLocationToUse;
                passRushTargetDudeLocation.y = 0.0f;
                Vector3 currLoc = defensivePlayers[i].GetWorldLocation();
                passRushTargetDudeLocation.z = currLoc.z;

                defensivePlayers[i].InitPosition(passRushTargetDudeLocation);
            }

            // The depth limit is checked after the sideways shift, so the limit holds for every
            // defender. Example: with the line at z 100 and an offset of 10, the defender would
            // stand at 110 and is set back to 108.
            Vector3 loce = defensivePlayers[i].GetWorldLocation();
            if (loce.z > 108.0f)
            {
                Vector3 oldwpos = new Vector3();
                oldwpos.x = defensivePlayers[i].GetWorldLocation().x;
                oldwpos.z = 108.0f;
                oldwpos.y = 0.0f;
                defensivePlayers[i].InitPosition(oldwpos);
            }
        }
    }

    /// <summary>
    /// We will use this to align defensive players with images on the field.
    /// currently this assumes that positions to shift are LLB, MLB, RLB, LCB, RCB. positions cant be shifted outside
    /// this 5 list.   
    /// </summary>
    bool DoesDefensiveOnFieldPositionChangeInitialXDueToFormations(EOnFieldDefensivePosition onFieldDefPos, EOffensiveFormation offFormation, EDefensiveFormation defFormation, Vector3 v3BallLoc, out float fXLocationToUse)
    {
        // Returns true with a new X when the position should shift for this formation pairing.
        // Otherwise it returns false with X 0. LCB and RCB always shift; the linebackers shift
        // only for the formations listed.
        bool bDoesMove = false;
        fXLocationToUse = 0.0f;
        Vector3 receiverGuyOne;
        Vector3 receiverGuyTwo;

        switch (onFieldDefPos)
        {
            case EOnFieldDefensivePosition.LLB:
                if (offFormation == EOffensiveFormation.SingleBack || offFormation == EOffensiveFormation.ShotgunEmpty || offFormation == EOffensiveFormation.TwoTightEnds)
                {
                    bDoesMove = true;
                    if (offFormation == EOffensiveFormation.SingleBack)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LC];
                        // Offsets of 0.75 put the defender just to one side of the receiver's
                        // spot. For example, a receiver at x 14.67 puts the defender at 15.42 with
                        // + 0.75, or at 13.92 with - 0.75.
                        fXLocationToUse = receiverGuyOne.x + 0.75f;
                    }
                    else if (offFormation == EOffensiveFormation.ShotgunEmpty)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.RB];
                        fXLocationToUse = receiverGuyOne.x + 0.75f;
                    }
                    else if (offFormation == EOffensiveFormation.TwoTightEnds)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LWR];
                        receiverGuyTwo = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LT];
                        // Against TwoTightEnds, LLB stands halfway between LWR and LT. For
                        // example, x 14 and 22 give 18.
                        fXLocationToUse = (receiverGuyOne.x + receiverGuyTwo.x) * 0.5f;
                    }
                }
                break;      
            case EOnFieldDefensivePosition.MLB:
                if (offFormation == EOffensiveFormation.ShotgunTrips)
                {
                    if (defFormation == EDefensiveFormation.Nickel || defFormation == EDefensiveFormation.StopQuickPass)
                    {
                        bDoesMove = true;
                        // MLB shifts 2.25 to the right of the ball, for example from 26.67 to
                        // 28.92. This happens only for ShotgunTrips against Nickel or
                        // StopQuickPass.
                        fXLocationToUse = v3BallLoc.x + 2.25f;
                    }               
                }
                break;
            case EOnFieldDefensivePosition.RLB:
                if (offFormation == EOffensiveFormation.ShotgunTrips || offFormation == EOffensiveFormation.ShotgunEmpty)
                {
                    bDoesMove = true;
                    if (offFormation == EOffensiveFormation.ShotgunTrips)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.RC];
                        fXLocationToUse = receiverGuyOne.x - 0.75f;
                    }
                    else if (offFormation == EOffensiveFormation.ShotgunEmpty)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LC];
                        fXLocationToUse = receiverGuyOne.x -0.75f;
                    } 
                }             
                break;
            case EOnFieldDefensivePosition.LCB:
                bDoesMove = true;
                receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LWR];
                // Against TwoTightEnds, LCB sets up 0.75 to the left of LWR. For every other
                // formation it sets up 0.75 to the right.
                if (offFormation == EOffensiveFormation.TwoTightEnds)
                {
                    float fLeftMostReceiver = receiverGuyOne.x - 0.75f;
                    fXLocationToUse = fLeftMostReceiver;
                }
                else
                {
                    fXLocationToUse = receiverGuyOne.x + 0.75f;
                }
                break;
            case EOnFieldDefensivePosition.RCB:
                bDoesMove = true;
                receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.RWR];
                fXLocationToUse = receiverGuyOne.x - 0.75f;
                break;               
        }
        return bDoesMove;
    }
}
