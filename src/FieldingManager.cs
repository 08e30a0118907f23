/*
 * Sets up each football play on the field and scripts its players. It picks which roster players
 * fill nine offensive and nine defensive slots, places them at formation offsets from the line of
 * scrimmage, and queues what each does after the snap. Static tables are built once and hold
 * per-formation offsets indexed by on-field position; the lookups, stances, HUD labels and
 * assignments all read them. Init must run first to create the slot lists; then
 * InitPlayerOnFieldPositionsAndPlayerIDs fills the slots, InitPlayerLocations places them, and the
 * two assignment methods queue their moves. The Reset methods pass turn and play boundaries on to
 * every filled slot, and the line of scrimmage and play data are cached per play.
 */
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
    /// Squares of the two distances above (2 × 2 = 4, 6 × 6 = 36). They are written out by hand
    /// rather than computed, so a change to either distance needs the matching change here.
    /// </summary>
    const float fSquaredDistReceiverAlmostAtSpotNow = 4.0f;      
    const float fSquaredDistReceiverFarFromSpot = 36.0f;       
    const int iBadChoiceToPassBackwardOnQBReadValue = -999;  
    const int iReceiverAlmostAtSpotNowBonus = 3;
    const int iReceiverFarFromSpotNowPenalty = 15;
    const float fDistVeryShortPass = 7.0f;
    const float fDistShortPass = 15.0f;
    const float fDistLongPass = 22.0f;
    /// <summary>
    /// Squares of the three pass distances above (7² = 49, 15² = 225, 22² = 484). They are also
    /// written by hand and must be kept in step with those distances.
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
    /// <summary>
    /// Computed from the distances, so these stay in step on their own: 4 × 4 = 16 and 2 × 2 = 4.
    /// </summary>
    const float fDefenderCloseSquaredDistance = fDefenderCloseDistance * fDefenderCloseDistance;
    const float fDefenderVeryCloseSquaredDistance = fDefenderVeryCloseDistance * fDefenderVeryCloseDistance; 
    const int iMaxScrambleChoiceFirstDown = 7;
    const int iMaxScrambleChoiceShortYardage = 14;
    const int iMaxScrambleChoiceLongYardage = 7;
    const int iMaxScrambleChoiceFourthDown = 0;

    const float fCloseToSpotForNoPassInterferenceDist = 2.5f;
    /// <summary>
    /// Derived the same way: 2.5 × 2.5 = 6.25.
    /// </summary>
    const float fCloseToSpotForNoPassInterferenceDistSqr = fCloseToSpotForNoPassInterferenceDist * fCloseToSpotForNoPassInterferenceDist;
    
    /// <summary>
    /// Stamina band bounds read by GetStaminaStatusForPlayerID. They must stay in descending order,
    /// because that method tests them from the top down and returns at the first one the value is
    /// above.
    /// </summary>
    public const int iStaminaTiringUpperThreshold = 0;
    public const int iStaminaGassedUpperThreshold = -10;
    public const int iStaminaExhaustedUpperThreshold = -20;

    /// <summary>
    /// For each offensive formation, a list of offsets from the ball, indexed first by
    /// (int)EOffensiveFormation and then by (int)EOnFieldOffensivePosition. x runs across the field
    /// and negative z is behind the ball.
    /// </summary>
    public static List<List<Vector3>> OffensiveLineUpOffsetsFromBall;
    private static float fDefendPassSpotTargetOffset = 1.5f;
    private static float fDefendPassSpotNewTargetRange = 1.5f;
    /// <summary>
    /// Static field initializers run in textual order, so this must stay below
    /// fDefendPassSpotNewTargetRange. Moved above it, it would read that field's default 0 instead
    /// of 1.5 and come out as 0 rather than 0.75.
    /// </summary>
    private static float fDefendPassSpotNewTargetHalfRange = fDefendPassSpotNewTargetRange * 0.5f;
    private static float fCloseToSpotForTipDist = 3.0f;
    /// <summary>
    /// 3 × 3 = 9. Like the half range above, it depends on the field before it being declared
    /// first.
    /// </summary>
    private static float fCloseToSpotForTipDistSquared = fCloseToSpotForTipDist * fCloseToSpotForTipDist;

    /// <summary>
    /// Defensive counterpart of the offense table, indexed by (int)EDefensiveFormation and then by
    /// (int)EOnFieldDefensivePosition; positive z is beyond the ball.
    /// </summary>
    public static List<List<Vector3>> DefensiveInitialLineUpOffsetsFromBall;
    public Ball Ball;
    /// <summary>
    /// Init creates nine slots as nulls. Slot i is the loop index used when the slots are filled,
    /// not the player's on-field position, so lookups by position go through
    /// GetOffensivePlayerForOnFieldPosition.
    /// </summary>
    List<FootballPlayer> offensivePlayers;
    public List<FootballPlayer> OffensivePlayers
    {
        get
        {
            return offensivePlayers;
        }
    }

    /// <summary>
    /// Nine slots, like the offense list. Defensive slot i is derived from offensive slot i,
    /// because InitPlayerOnFieldPositionsAndPlayerIDs fills both in one loop.
    /// </summary>
    List<FootballPlayer> defensivePlayers;
    public List<FootballPlayer> DefensivePlayers
    {
        get
        {
            return defensivePlayers;
        }
    }

    RandomPassRoutes randomPassRoutes;

    /// <summary>
    /// Cached line of scrimmage, refreshed by UpdateLocalInfoForNewPlay and ResetBallForNewPlay.
    /// Until one of them runs it stays at 0, and GetCurrentLineOfScrimmage returns whatever is
    /// cached.
    /// </summary>
    float _fXLineOfScrimmage;  
    float _fZLineOfScrimmage;

    OffensivePlay _offensivePlay;
    ActivePlayMiscData _activePlayMiscData;
    FootballSim _footballSim;
    GameData _activeGame;
    int _iMostRecentBestRatingWhenChoosingQBReadReceiver;

    /// <summary>
    /// Runs once, before the class is first used, and builds five offensive and five defensive
    /// formations of eleven offsets each. The outer list order must follow the formation enum
    /// values the tables are indexed with, and each inner list must follow the position values.
    /// </summary>
    static FieldingManager()
    {
        // The table is built in a local list and assigned to the public field only when complete.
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

        // Defensive formations are built the same way. Each holds eleven offsets, while only nine
        // defenders are placed per play, so only the offsets for positions actually assigned are
        // read.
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

    /// <summary>
    /// Prepares the manager before any play: it creates both nine-slot lists, links every outfit
    /// player to this manager and puts the ball at its starting spot. Ball is used without a null
    /// check, so it must be assigned beforehand.
    /// </summary>
    public void Init(GameData gameData)
    {
        Debug.Log("FieldingManager.Init()");
        PlayerOutfitManager outfitManagaer = AppManager.Instance.OutfitManager;
        defensivePlayers = new List<FootballPlayer>();

        // Nine null placeholders, so slots can be assigned by index later. The Reset methods skip
        // nulls, which lets them run before the first play fills the slots.
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);
        defensivePlayers.Add(null);


        // Every outfit player on either side is linked back to this manager, whether or not he
        // takes the field this play.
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

        // 26.666666 is the midpoint of the 1 to 52.333332 x range that ClampToField allows, so the
        // ball starts centred across the field.
        ballInitPosition.x = 26.666666f;
        ballInitPosition.y = 0.0f;
        ballInitPosition.z = 35.0f;

        Ball.InitPosition(ballInitPosition);
    }


    public void ResetOnStartOfTurn(GameData acviveGame)
    {
        // Passes the start of a turn on to each filled slot; empty slots are skipped.
        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            if (defensivePlayers[i] != null) defensivePlayers[i].ResetOnStartOfTurn();
        }

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            if (offensivePlayers[i] != null) offensivePlayers[i].ResetOnStartOfTurn();
        }
    }

    public void ResetOnStartOfPlay(GameData acviveGame)
    {
        // Both calls start Unity coroutines, so their work runs over the following frames and may
        // not be done when this method returns.
        StartCoroutine(AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfPlay(acviveGame));
        StartCoroutine(AppManager.Instance.CrowdManager.UpdateTeamsOnStartOfPlay(acviveGame));
    }

    public void ResetOnEndOfPlay(GameData acviveGame)
    {
        // Ball physics is switched off before the players reset.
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

        // After each player's own reset, the outfit manager sets its players inactive. The next
        // InitPlayerOnFieldPositionsAndPlayerIDs calls SetActive(true) on the ones it picks.
        PlayerOutfitManager outfitManagaer = AppManager.Instance.OutfitManager;
        outfitManagaer.SetPlayersActive(false);
    }

    public void UpdateLocalInfoForNewPlay(GameData gameData, OffensivePlay offensivePlay, ActivePlayMiscData activePlayMiscData, FootballSim footballSim)
    {
        // Caches the play data and line of scrimmage that other methods of this class read. Call
        // it each play, before anything reads those fields.
        _activeGame = gameData;
        _fXLineOfScrimmage = gameData.Scoreboard.fXLineOfScrimmage;
        _fZLineOfScrimmage = gameData.Scoreboard.fZLineOfScrimmage;
        _offensivePlay = offensivePlay;
        _activePlayMiscData = activePlayMiscData;
        _footballSim = footballSim;
    }

    public void InitPlayerOnFieldPositionsAndPlayerIDs(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        // Attackers are deactivated first; the loop then reactivates each offensive player it
        // picks.
        AppManager.Instance.OutfitManager.SetAttackersActive(false);

        for (int i = 0; i < 9; i++)
        {
            // These flags depend only on the play, so every pass of the loop gets the same values.
            // Only runs off a tackle set either flag.
            bool useLeftTackleVersionOfOffense = false;
            bool useRightTackleVersionOfOffense = false;

            if (offensivePlay.offensivePlayType == EOffensivePlayType.Run)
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

            // Slot i starts as the offensive position whose value is i and may be remapped below,
            // so a slot's final position can differ from its index.
            EOnFieldOffensivePosition ofp = (EOnFieldOffensivePosition)i;

            // The LT, LG and C slots are remapped to the same three linemen that
            // GetOffensiveLinePositionsForPlay lists. Off the right tackle, LT and LG become RT
            // and RG (C, RG, RT). Off the left tackle nothing changes (LT, LG, C). On any other
            // play LT becomes RG (LG, C, RG).
            if ((int)ofp >= (int)EOnFieldOffensivePosition.LT && ofp != EOnFieldOffensivePosition.C)
            {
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

            // The remapped position decides the roster ID. That ID's roster position then indexes
            // the outfit manager's offensive list.
            string playerIDForOnFieldPosition = GetOffensivePlayerIDFromRosterGivenPlayAndOnFieldPosition(gameData, offensivePlay, ofp);
            PlayerData pdata = AppManager.Instance.PlayerDataList.getByID(playerIDForOnFieldPosition);
            offensivePlayers[i] = AppManager.Instance.OutfitManager.OffensivePlayers[(int)gameData.OffenseTeam().RosterData.GetPosition(playerIDForOnFieldPosition)];
            offensivePlayers[i].gameObject.SetActive(true);
            // Each player is marked with one side only and the other position is set to None.
            // GetBestCutAssignmentForRunner tests that None to tell offense from defense.
            offensivePlayers[i].onFieldOffensivePosition = ofp;
            offensivePlayers[i].onFieldDefensivePosition = EOnFieldDefensivePosition.None;
            // Stamina status is set before the HUD check below reads it.
            SetCurrentStaminaStatusForVisualLabel(gameData, offensivePlayers[i]);
            offensivePlayers[i].ResetOnStartOfPlay(GetStartOfPlayStance(offensivePlay, ofp), IsLeftSidePlay(offensivePlay));

            // Operator precedence groups this as (QB and not a run) or (the play's runner or
            // receiver). Only those offensive players get their name shown, and they get a stamina
            // label only when they are not Strong.
            if (ofp == EOnFieldOffensivePosition.QB && offensivePlay.offensivePlayType != EOffensivePlayType.Run ||
                (ofp == offensivePlay.offensivePositionRunnerOrReceiver))
            {            
                HUDController.Instance.EnablePlayerName(true, offensivePlayers[i]);

                if (!offensivePlayers[i].staminaStatus.Equals(EStaminaStatusType.Strong))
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

            // Each defender's spot is derived from the same slot's offensive position. Line spots
            // map to the four defensive line positions, with any other line value falling back to
            // LDE1. The center's slot gets the right corner, and every other slot casts 4 + i.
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
                fdpos = EOnFieldDefensivePosition.RCB;
            }
            else
            {
                fdpos = (EOnFieldDefensivePosition)(4 + i);
            }

            string playerIDForDefensivePosition = GetDefensivePlayerIDFromRosterGivenOffensivePlayAndOnFieldPosition(gameData, offensivePlay, fdpos);
            // Defensive outfit players are indexed by roster position minus
            // RosterData.DefenseFirstPosition, so the first defensive roster position maps to
            // index 0.
            defensivePlayers[i] = AppManager.Instance.OutfitManager.DefensivePlayers[(int)gameData.DefenseTeam().RosterData.GetPosition(playerIDForDefensivePosition) - (int)RosterData.DefenseFirstPosition];
            defensivePlayers[i].onFieldDefensivePosition = fdpos;
            defensivePlayers[i].onFieldOffensivePosition = EOnFieldOffensivePosition.None;
            defensivePlayers[i].gameObject.SetActive(true);
            // Stance and side come from the offensive play.
            defensivePlayers[i].ResetOnStartOfPlay(GetStartOfPlayStance(offensivePlay, fdpos), IsLeftSidePlay(offensivePlay));

            // Defenders never get a name or stamina label on the HUD.
            HUDController.Instance.EnablePlayerName(false, defensivePlayers[i]);
            HUDController.Instance.EnableStaminaStatus(false, defensivePlayers[i]);
        }
    }      

    public void InitPlayerLocations(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        // Offense is placed first. InitDefenseLocations reads the offense offset table, not the
        // offensive players, to line defenders up on receivers. Neither method checks for null
        // slots, so InitPlayerOnFieldPositionsAndPlayerIDs must have filled all nine on each side.
        InitOffenseLocations(gameData, offensivePlay, defensivePlay);
        InitDefenseLocations(gameData, offensivePlay, defensivePlay);
    }

    void InitOffenseLocations(GameData gameData, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        // The formation value indexes the outer table, and each player's on-field position indexes
        // the inner one.
        int offensiveFormation = (int)offensivePlay.offensiveFormation;
        Vector3 ballPosition = new Vector3();

        ballPosition.x = gameData.Scoreboard.fXLineOfScrimmage;
        ballPosition.y = 0.0f;
        ballPosition.z = gameData.Scoreboard.fZLineOfScrimmage;

        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            // Example: with the ball at (26.67, 0, 35), an offset of (-12, 0, -1) places the
            // player at (14.67, 0, 34).
            offensivePlayers[i].InitPosition(ballPosition + OffensiveLineUpOffsetsFromBall[offensiveFormation][(int)offensivePlayers[i].onFieldOffensivePosition]);
        }
    }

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
            // The base spot is the formation offset. It is set first so that its z survives the x
            // override below.
            defensivePlayers[i].InitPosition(ballPosition + DefensiveInitialLineUpOffsetsFromBall[defensiveFormation][(int)defensivePlayers[i].onFieldDefensivePosition]);

            float fXLocationToUse;
            // Corners and some linebackers are slid across to line up on receivers. Only x
            // changes; z is read back from the spot just set.
            if (DoesDefensiveOnFieldPositionChangeInitialXDueToFormations(defensivePlayers[i].onFieldDefensivePosition, offensiveFormation, (EDefensiveFormation)defensiveFormation, ballPosition, out fXLocationToUse))
            {
                Vector3 passRushTargetDudeLocation = new Vector3();
                passRushTargetDudeLocation.x = fXLocationToUse;
                passRushTargetDudeLocation.y = 0.0f;
                Vector3 currLoc = defensivePlayers[i].GetWorldLocation();
                passRushTargetDudeLocation.z = currLoc.z;

                defensivePlayers[i].InitPosition(passRushTargetDudeLocation);
            }

            Vector3 worldLocation = defensivePlayers[i].GetWorldLocation();
            // Spots past z 108 are pulled back to 108, keeping x. This is the same far limit
            // ClampToField uses.
            if (worldLocation.z > 108.0f)
            {
                Vector3 clampedPosition = new Vector3();
                clampedPosition.x = defensivePlayers[i].GetWorldLocation().x;
                clampedPosition.z = 108.0f;
                clampedPosition.y = 0.0f;
                defensivePlayers[i].InitPosition(clampedPosition);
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
        // When no rule applies, the method returns false with the out value left at 0, and the
        // caller keeps the formation spot.
        bool bDoesMove = false;
        fXLocationToUse = 0.0f;
        Vector3 receiverGuyOne;
        Vector3 receiverGuyTwo;

        switch (onFieldDefPos)
        {
            case EOnFieldDefensivePosition.LLB:
                // LLB moves against three formations: 0.75 right of LC in SingleBack, 0.75 right
                // of RB1 in ShotgunEmpty, and halfway between WRWideLeft and LT in TwoTightEnds.
                if (offFormation == EOffensiveFormation.SingleBack || offFormation == EOffensiveFormation.ShotgunEmpty || offFormation == EOffensiveFormation.TwoTightEnds)
                {
                    bDoesMove = true;
                    if (offFormation == EOffensiveFormation.SingleBack)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LC];
                        fXLocationToUse = receiverGuyOne.x + 0.75f;
                    }
                    else if (offFormation == EOffensiveFormation.ShotgunEmpty)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.RB1];
                        fXLocationToUse = receiverGuyOne.x + 0.75f;
                    }
                    else if (offFormation == EOffensiveFormation.TwoTightEnds)
                    {
                        receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.WRWideLeft];
                        receiverGuyTwo = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.LT];
                        // Example: x offsets of -12 and -3 from a ball at 26.67 give 14.67 and
                        // 23.67, so the backer stands at 19.17.
                        fXLocationToUse = (receiverGuyOne.x + receiverGuyTwo.x) * 0.5f;
                    }
                }
                break;      
            case EOnFieldDefensivePosition.MLB:
                // MLB shifts 2.25 right of the ball only when Nickel or StopQuickPass meets
                // ShotgunTrips; any other pairing leaves him in place.
                if (offFormation == EOffensiveFormation.ShotgunTrips)
                {
                    if (defFormation == EDefensiveFormation.Nickel || defFormation == EDefensiveFormation.StopQuickPass)
                    {
                        bDoesMove = true;
                        fXLocationToUse = v3BallLoc.x + 2.25f;
                    }               
                }
                break;
            case EOnFieldDefensivePosition.RLB:
                // RLB stands 0.75 left of RC against ShotgunTrips, or 0.75 left of LC against
                // ShotgunEmpty.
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
                // LCB moves against every formation, keyed to the WRWideLeft spot: 0.75 to its
                // left in TwoTightEnds, otherwise 0.75 to its right.
                bDoesMove = true;
                receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.WRWideLeft];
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
                // RCB always stands 0.75 left of the WRWideRight spot in the current formation.
                bDoesMove = true;
                receiverGuyOne = v3BallLoc + OffensiveLineUpOffsetsFromBall[(int)offFormation][(int)EOnFieldOffensivePosition.WRWideRight];
                fXLocationToUse = receiverGuyOne.x - 0.75f;
                break;               
        }
        return bDoesMove;
    }

    /// <summary>
    /// The line of scrimmage of the current play, on the ground.
    /// </summary>
    public Vector3 GetCurrentLineOfScrimmage()
    {
        // Values come from the cache, so this is current only after UpdateLocalInfoForNewPlay or
        // ResetBallForNewPlay has run for the play.
        return new Vector3(_fXLineOfScrimmage, 0.0f, _fZLineOfScrimmage);
    }

    /// <summary>
    /// Puts the ball at rest on the line of scrimmage for the next snap.
    /// </summary>
    public void ResetBallForNewPlay(GameData gameData)
    {
        // The cache is refreshed here too, so GetCurrentLineOfScrimmage agrees with where the ball
        // is placed.
        _fXLineOfScrimmage = gameData.Scoreboard.fXLineOfScrimmage;
        _fZLineOfScrimmage = gameData.Scoreboard.fZLineOfScrimmage;
        // Physics is disabled first; then the ball is set on the ground at y 0.
        Ball.EnableBallPhysics(false);
        Ball.InitPosition(new Vector3(_fXLineOfScrimmage, 0.0f, _fZLineOfScrimmage));
    }

    /// <summary>
    /// The offensive player at that on-field position this play, or null.
    /// </summary>
    public FootballPlayer GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition ofp)
    {
        // Linear scan of the slots that returns the first match. Null lists, None, empty slots and
        // a position nobody holds all give null.
        if (offensivePlayers == null || ofp == EOnFieldOffensivePosition.None)
        {
            return null;
        }
        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            if (offensivePlayers[i] != null && offensivePlayers[i].onFieldOffensivePosition == ofp)
            {
                return offensivePlayers[i];
            }
        }
        return null;
    }

    public FootballPlayer GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition fdp)
    {
        // Same scan over the defensive slots.
        if (defensivePlayers == null || fdp == EOnFieldDefensivePosition.None)
        {
            return null;
        }
        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            if (defensivePlayers[i] != null && defensivePlayers[i].onFieldDefensivePosition == fdp)
            {
                return defensivePlayers[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The ID of the player at that on-field position this play, or null when nobody is there.
    /// </summary>
    public string GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition ofp)
    {
        FootballPlayer player = GetOffensivePlayerForOnFieldPosition(ofp);
        if (player == null || player.Data == null)
        {
            return null;
        }
        return player.Data.ID;
    }

    /// <summary>
    /// The three offensive line spots a play uses, left to right, as InitPlayerOnFieldPositionsAndPlayerIDs
    /// sets them up: a run off a tackle shifts the line to that side.
    /// </summary>
    static EOnFieldOffensivePosition[] GetOffensiveLinePositionsForPlay(OffensivePlay offensivePlay)
    {
        // The order of each array decides which lineman gets OL1, OL2 and OL3 and which defender
        // faces whom, so changing it changes both roster lookups.
        if (offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.runType == ERunType.OffLeftTackle)
        {
            return new EOnFieldOffensivePosition[] { EOnFieldOffensivePosition.LT, EOnFieldOffensivePosition.LG, EOnFieldOffensivePosition.C };
        }
        if (offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.runType == ERunType.OffRightTackle)
        {
            return new EOnFieldOffensivePosition[] { EOnFieldOffensivePosition.C, EOnFieldOffensivePosition.RG, EOnFieldOffensivePosition.RT };
        }
        return new EOnFieldOffensivePosition[] { EOnFieldOffensivePosition.LG, EOnFieldOffensivePosition.C, EOnFieldOffensivePosition.RG };
    }

    /// <summary>
    /// The roster player who lines up at that spot for this play. The play's three linemen, left to
    /// right, are OL1 to OL3. I-backs and two tight ends put the fullback in the RBFlex spot, and
    /// two tight ends put the second tight end in the WRWideLeft spot; otherwise those are the flex
    /// and WR1.
    /// </summary>
    public string GetOffensivePlayerIDFromRosterGivenPlayAndOnFieldPosition(GameData gameData, OffensivePlay offensivePlay, EOnFieldOffensivePosition ofp)
    {
        RosterData roster = gameData.OffenseTeam().RosterData;
        bool bFullbackSet = offensivePlay.offensiveFormation == EOffensiveFormation.IBacks || offensivePlay.offensiveFormation == EOffensiveFormation.TwoTightEnds;
        switch (ofp)
        {
            case EOnFieldOffensivePosition.QB:
                return roster.GetID(ERosterPositionType.QB);
            case EOnFieldOffensivePosition.RB1:
                return roster.GetID(ERosterPositionType.RB);
            case EOnFieldOffensivePosition.RBFlex:
                return roster.GetID(bFullbackSet ? ERosterPositionType.FB : ERosterPositionType.Flex);
            case EOnFieldOffensivePosition.WRWideLeft:
                return roster.GetID(offensivePlay.offensiveFormation == EOffensiveFormation.TwoTightEnds ? ERosterPositionType.TE2 : ERosterPositionType.WR1);
            case EOnFieldOffensivePosition.WRWideRight:
                return roster.GetID(ERosterPositionType.WR2);
            case EOnFieldOffensivePosition.TERight:
                return roster.GetID(ERosterPositionType.TE1);
        }
        // Any position not handled above is looked up in the play's line. Positions outside it,
        // such as LT on a default play, get null.
        int iLineSpot = Array.IndexOf(GetOffensiveLinePositionsForPlay(offensivePlay), ofp);
        if (iLineSpot < 0)
        {
            return null;
        }
        // Relies on OL1, OL2 and OL3 being consecutive enum values. On a run off the right tackle,
        // RT sits at index 2 and maps to OL1 + 2.
        return roster.GetID(ERosterPositionType.OL1 + iLineSpot);
    }

    /// <summary>
    /// The roster player who lines up at that defensive spot. The two linemen face the play's two
    /// outer offensive linemen (LT to LE, LG to LT, RG to RT, RT to RE) and are DL1 and DL2 from
    /// left to right; linebackers are LB1 to LB3 and the backs DB1 to DB4, left to right.
    /// </summary>
    public string GetDefensivePlayerIDFromRosterGivenOffensivePlayAndOnFieldPosition(GameData gameData, OffensivePlay offensivePlay, EOnFieldDefensivePosition fdp)
    {
        RosterData roster = gameData.DefenseTeam().RosterData;
        switch (fdp)
        {
            case EOnFieldDefensivePosition.LLB:
                return roster.GetID(ERosterPositionType.LB1);
            case EOnFieldDefensivePosition.MLB:
                return roster.GetID(ERosterPositionType.LB2);
            case EOnFieldDefensivePosition.RLB:
                return roster.GetID(ERosterPositionType.LB3);
            case EOnFieldDefensivePosition.LCB:
                return roster.GetID(ERosterPositionType.DB1);
            case EOnFieldDefensivePosition.FS:
                return roster.GetID(ERosterPositionType.DB2);
            case EOnFieldDefensivePosition.SS:
                return roster.GetID(ERosterPositionType.DB3);
            case EOnFieldDefensivePosition.RCB:
                return roster.GetID(ERosterPositionType.DB4);
        }

        // Counts the non-center linemen seen so far; the first gets DL1 and the second DL2. The
        // center is skipped before the counter moves, so it never takes a number.
        int iLineman = 0;
        EOnFieldOffensivePosition[] line = GetOffensiveLinePositionsForPlay(offensivePlay);
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == EOnFieldOffensivePosition.C)
            {
                continue;
            }
            // The facing spot is First shifted by how far the lineman is past LT, minus one for
            // positions past the center. On a default play, LG gives First + (LG − LT) and RG
            // gives First + (RG − LT) − 1.
            EOnFieldDefensivePosition facing = EOnFieldDefensivePosition.First + ((int)line[i] - (int)EOnFieldOffensivePosition.LT);
            if (line[i] > EOnFieldOffensivePosition.C)
            {
                facing = facing - 1;
            }
            if (facing == fdp)
            {
                return roster.GetID(iLineman == 0 ? ERosterPositionType.DL1 : ERosterPositionType.DL2);
            }
            iLineman++;
        }
        // Null when fdp faces none of this play's linemen.
        return null;
    }

    /// <summary>
    /// The player's stamina band this game: the lower of his stamina for the game and for the half,
    /// compared with the thresholds above (above 0 Strong, above -10 Tiring, above -20 Gassed, else
    /// Exhausted). Max when he is on neither roster.
    /// </summary>
    public EStaminaStatusType GetStaminaStatusForPlayerID(GameData gameData, string strPlayerID)
    {
        TeamData team = null;
        // A null or empty ID skips the roster checks and ends at Max.
        if (!String.IsNullOrEmpty(strPlayerID))
        {
            // The user's roster is checked first, so an ID on both rosters is read from the user
            // team.
            if (gameData.UserTeam().RosterData.Contains(strPlayerID))
            {
                team = gameData.UserTeam();
            }
            else if (gameData.OpponentTeam().RosterData.Contains(strPlayerID))
            {
                team = gameData.OpponentTeam();
            }
        }
        if (team == null)
        {
            return EStaminaStatusType.Max;
        }

        // The lower of game and half stamina decides. For example, game 5 and half -12 give -12,
        // which is not above 0 or -10 but is above -20, so the result is Gassed.
        int iStamina = Mathf.Min(team.TeamStatusFatigueInGame.StatusOfPlayers.Get(strPlayerID, EPlayerStatus.StaminaRemaining),
                                 team.TeamStatusFatigueInGame.StatusOfPlayers.Get(strPlayerID, EPlayerStatus.StaminaRemainingThisHalf));
        // Each test is strict: exactly 0 is Tiring, exactly -10 is Gassed and exactly -20 is
        // Exhausted.
        if (iStamina > iStaminaTiringUpperThreshold)
        {
            return EStaminaStatusType.Strong;
        }
        if (iStamina > iStaminaGassedUpperThreshold)
        {
            return EStaminaStatusType.Tiring;
        }
        if (iStamina > iStaminaExhaustedUpperThreshold)
        {
            return EStaminaStatusType.Gassed;
        }
        return EStaminaStatusType.Exhausted;
    }

    /// <summary>
    /// Sets the player's stamina band for the play, which his speed and the HUD label follow; a
    /// player on neither roster counts as Strong.
    /// </summary>
    public void SetCurrentStaminaStatusForVisualLabel(GameData gameData, FootballPlayer footballPlayer)
    {
        // A player without Data passes a null ID, which GetStaminaStatusForPlayerID turns into
        // Max.
        EStaminaStatusType status = GetStaminaStatusForPlayerID(gameData, footballPlayer.Data != null ? footballPlayer.Data.ID : null);
        // Max is stored as Strong, which also keeps the stamina label hidden in
        // InitPlayerOnFieldPositionsAndPlayerIDs.
        footballPlayer.staminaStatus = (status == EStaminaStatusType.Max) ? EStaminaStatusType.Strong : status;
    }

    static bool IsShotgunFormation(EOffensiveFormation formation)
    {
        // Only these two formations count as shotgun. The QB stance, handoff spot, runner delay
        // and dropback depth all follow this test.
        return formation == EOffensiveFormation.ShotgunTrips || formation == EOffensiveFormation.ShotgunEmpty;
    }

    /// <summary>
    /// The stance the player takes before the snap: the QB under center or in the shotgun, linemen
    /// down, receivers split out (a back lined up on the line counts as one) and everyone else ready.
    /// </summary>
    public EStanceType GetStartOfPlayStance(OffensivePlay offensivePlay, EOnFieldOffensivePosition ofp)
    {
        // The QB is tested first, so he never falls into the lineman or back checks.
        if (ofp == EOnFieldOffensivePosition.QB)
        {
            return IsShotgunFormation(offensivePlay.offensiveFormation) ? EStanceType.QBShotgun : EStanceType.QBUnderCenter;
        }
        // Treats every position valued at or above FirstInteriorLineman as a lineman.
        if (ofp >= EOnFieldOffensivePosition.FirstInteriorLineman)
        {
            return EStanceType.Lineman;
        }
        if (ofp == EOnFieldOffensivePosition.WRWideLeft || ofp == EOnFieldOffensivePosition.WRWideRight)
        {
            return EStanceType.WideReceiverReady;
        }
        if (ofp == EOnFieldOffensivePosition.RB1 || ofp == EOnFieldOffensivePosition.RBFlex)
        {
            Vector3 offset = OffensiveLineUpOffsetsFromBall[(int)offensivePlay.offensiveFormation][(int)ofp];
            // A back close to the line and split wide takes a receiver stance. An offset of (4.5,
            // 0, -1) passes both tests (-1 > -2.5 and 4.5 > 4), while (0, 0, -7) stays
            // GeneralReady.
            if (offset.z > -2.5f && Mathf.Abs(offset.x) > 4.0f)
            {
                return EStanceType.WideReceiverReady;
            }
        }
        return EStanceType.GeneralReady;
    }

    public EStanceType GetStartOfPlayStance(OffensivePlay offensivePlay, EOnFieldDefensivePosition fdp)
    {
        // Positions valued below FirstNonLineman are linemen; the play does not affect the
        // defensive stance.
        if (fdp < EOnFieldDefensivePosition.FirstNonLineman)
        {
            return EStanceType.Lineman;
        }
        return EStanceType.GeneralReady;
    }

    /// <summary>
    /// True when the play goes to the offense's left: a run off the left tackle, or a play whose
    /// runner or receiver lines up left of the ball.
    /// </summary>
    public bool IsLeftSidePlay(OffensivePlay offensivePlay)
    {
        // Runs off a tackle are settled by their run type. Up-the-middle runs and passes fall
        // through to the side of the runner or receiver.
        if (offensivePlay.offensivePlayType == EOffensivePlayType.Run)
        {
            if (offensivePlay.runType == ERunType.OffLeftTackle)
            {
                return true;
            }
            if (offensivePlay.runType == ERunType.OffRightTackle)
            {
                return false;
            }
        }
        // Without a runner or receiver, or without a formation, the play is not a left-side play.
        if (offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.None || offensivePlay.offensiveFormation == EOffensiveFormation.None)
        {
            return false;
        }
        // The formation offset's x decides: -10.5 gives left, while 10.5 and exactly 0 do not.
        return OffensiveLineUpOffsetsFromBall[(int)offensivePlay.offensiveFormation][(int)offensivePlay.offensivePositionRunnerOrReceiver].x < 0.0f;
    }

    /// <summary>
    /// The cut that takes the runner away from the nearest opponent ahead of him within 12 units:
    /// to his left when that man is on his right and the other way round, straight on when nobody
    /// is near, and never into a sideline.
    /// </summary>
    public EAssignmentType GetBestCutAssignmentForRunner(FootballPlayer runner)
    {
        // A runner holding a defensive position runs toward lower z, so forward, the opposing list
        // and left and right all flip with fForward.
        bool bRunnerIsDefender = runner.onFieldDefensivePosition != EOnFieldDefensivePosition.None;
        float fForward = bRunnerIsDefender ? -1.0f : 1.0f;
        List<FootballPlayer> opponents = bRunnerIsDefender ? offensivePlayers : defensivePlayers;
        Vector3 pos = runner.GetWorldLocation();

        FootballPlayer nearest = null;
        // Starts at the 12-unit limit squared, so only opponents strictly within 12 can be picked.
        float fNearestSqr = 12.0f * 12.0f;
        for (int i = 0; i < opponents.Count; i++)
        {
            FootballPlayer p = opponents[i];
            if (p == null || p.IsDown() || p.IsFalling())
            {
                continue;
            }
            Vector3 delta = p.GetWorldLocation() - pos;
            // Opponents more than 1 unit behind the runner are ignored; those level with him or
            // slightly behind still count.
            if (delta.z * fForward < -1.0f)
            {
                continue;
            }
            // Height is dropped so the distance is measured on the ground.
            delta.y = 0.0f;
            if (delta.sqrMagnitude < fNearestSqr)
            {
                fNearestSqr = delta.sqrMagnitude;
                nearest = p;
            }
        }
        if (nearest == null)
        {
            return EAssignmentType.RunTowardGoalAtStraightAngle;
        }

        // Going up the field the runner's left is toward lower x; coming back it is toward higher x.
        bool bThreatOnRight = (nearest.GetWorldLocation().x - pos.x) * fForward > 0.0f;
        // A threat level with the runner in x gives false and so a cut to the right.
        EAssignmentType cut = bThreatOnRight ? EAssignmentType.RunTowardGoalAtLeftAngle : EAssignmentType.RunTowardGoalAtRightAngle;
        // Example: an offensive runner at x 4 whose nearest threat is at x 6 cuts left. The shift
        // of -6 would put him at -2, which is under 2, so he runs straight instead.
        float fSideways = (cut == EAssignmentType.RunTowardGoalAtLeftAngle ? -fForward : fForward) * 6.0f;
        // These limits sit one unit inside the 1 to 52.333332 x range of ClampToField.
        if (pos.x + fSideways < 2.0f || pos.x + fSideways > 51.333332f)
        {
            return EAssignmentType.RunTowardGoalAtStraightAngle;
        }
        return cut;
    }

    /// <summary>
    /// The target's route for the play's pass type, from his spot, as steps with x toward his
    /// sideline and z downfield.
    /// </summary>
    static Vector2[] GetPrimaryRouteSteps(OffensivePlay offensivePlay)
    {
        // Each step is an offset from the starting spot, not from the previous step. The caller
        // multiplies x by +1 or -1, so positive x heads to his sideline and negative x heads
        // inside.
        switch (offensivePlay.offensivePlayType)
        {
            case EOffensivePlayType.QuickPass:
                if (offensivePlay.quickPassType == EQuickPassType.Slant)
                {
                    return new Vector2[] { new Vector2(0.0f, 1.5f), new Vector2(-5.0f, 6.0f) };
                }
                if (offensivePlay.quickPassType == EQuickPassType.Screen)
                {
                    return new Vector2[] { new Vector2(1.5f, -1.0f), new Vector2(3.0f, -1.5f) };
                }
                // Any other quick pass goes 3 up, then finishes 4 out and 4 up.
                return new Vector2[] { new Vector2(0.0f, 3.0f), new Vector2(4.0f, 4.0f) };
            case EOffensivePlayType.MediumPass:
                if (offensivePlay.mediumPassType == EMediumPassType.Out)
                {
                    return new Vector2[] { new Vector2(0.0f, 10.0f), new Vector2(6.0f, 11.0f) };
                }
                if (offensivePlay.mediumPassType == EMediumPassType.Wheel)
                {
                    return new Vector2[] { new Vector2(4.0f, 0.0f), new Vector2(7.0f, 5.0f), new Vector2(7.0f, 14.0f) };
                }
                return new Vector2[] { new Vector2(0.0f, 6.0f), new Vector2(-6.0f, 11.0f) };
            // Every type that is not quick or medium takes one of these deep routes.
            default:
                if (offensivePlay.deepPassType == EDeepPassType.Corner)
                {
                    return new Vector2[] { new Vector2(0.0f, 12.0f), new Vector2(8.0f, 22.0f) };
                }
                return new Vector2[] { new Vector2(0.0f, 10.0f), new Vector2(-2.0f, 15.0f), new Vector2(6.0f, 24.0f) };
        }
    }

    /// <summary>
    /// The zone depth a pass of this type is caught in.
    /// </summary>
    static EAssignmentType GetZoneTypeForPass(EOffensivePlayType offensivePlayType)
    {
        // Quick passes use the run-depth zone, medium passes their own zone, and every other type
        // the deep zone.
        if (offensivePlayType == EOffensivePlayType.QuickPass)
        {
            return EAssignmentType.CoverFieldZoneRun;
        }
        if (offensivePlayType == EOffensivePlayType.MediumPass)
        {
            return EAssignmentType.CoverFieldZoneMediumPass;
        }
        return EAssignmentType.CoverFieldZoneDeepPass;
    }

    static Vector3 ClampToField(Vector3 spot)
    {
        // x is kept between 1 and 52.333332 and z is capped at 108 with no lower limit. Vector3 is
        // a struct passed by value, so the caller's vector is unchanged.
        spot.x = Mathf.Clamp(spot.x, 1.0f, 52.333332f);
        spot.z = Mathf.Min(spot.z, 108.0f);
        spot.y = 0.0f;
        return spot;
    }

    /// <summary>
    /// Queues what each offensive player does after the snap. Linemen drive forward to the run's
    /// side or drop to protect; the QB hands off (up the middle), pitches (off a tackle), keeps it
    /// (his own run) or drops back (a pass, deeper for longer passes, less from the shotgun); the
    /// runner takes the ball and heads for the hole; the target runs his route, ending in the zone
    /// the sim expects open when it expects him open, and waves; other receivers run routes (or
    /// block on runs) and backs stay in to protect against blitzes.
    /// </summary>
    public void SetOffensivePlayPlayerAssignments(OffensivePlay offensivePlay, FieldZoneAssignments fieldZoneAssignments, ScoreboardData scoreboard,
                                                  SimPlayInfo simPlayInfo, GameData activeGame, DefensivePlay defensivePlay)
    {
        // Ball x, used to decide which side each receiver's route goes to.
        float fXLos = scoreboard.fXLineOfScrimmage;
        bool bRun = offensivePlay.offensivePlayType == EOffensivePlayType.Run;
        bool bShotgun = IsShotgunFormation(offensivePlay.offensiveFormation);
        // -1 for a run off the left tackle, +1 off the right, and 0 for runs up the middle and for
        // passes. It sets the linemen's lean, the runner's first move and the lead blockers' spot.
        float fRunSide = 0.0f;
        if (bRun && offensivePlay.runType == ERunType.OffLeftTackle)
        {
            fRunSide = -1.0f;
        }
        else if (bRun && offensivePlay.runType == ERunType.OffRightTackle)
        {
            fRunSide = 1.0f;
        }
        // Either blitz call or a Blitz formation keeps backs in to protect, in the branch below.
        bool bBlitz = defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPassBlitz || defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPassBlitz
                   || defensivePlay.defensiveFormation == EDefensiveFormation.Blitz;

        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        FootballPlayer runner = bRun ? GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver) : null;
        // The QB's position is read without a null check, so the QB slot must be filled before
        // this runs.
        Vector3 qbPos = qb.GetWorldLocation();
        // The handoff goes to the runner's side of the QB, or to +x when there is no runner, as on
        // passes.
        float fHandoffSide = (runner != null && runner.GetWorldLocation().x < qbPos.x) ? -1.0f : 1.0f;
        // Under center the spot is 0.75 to the side and 1.5 behind; in the shotgun it is 1 to the
        // side at the QB's depth. Example: QB at (26.67, 33) under center, runner at x 25, gives
        // (25.92, 31.5).
        Vector3 handoffSpot = qbPos + new Vector3(fHandoffSide * (bShotgun ? 1.0f : 0.75f), 0.0f, bShotgun ? 0.0f : -1.5f);

        // Every offensive slot is used without a null check, so all nine must be filled.
        for (int i = 0; i < offensivePlayers.Count; i++)
        {
            FootballPlayer p = offensivePlayers[i];
            EOnFieldOffensivePosition ofp = p.onFieldOffensivePosition;
            Vector3 pos = p.GetWorldLocation();
            p.ClearFutureAssignmentsQueue();

            if (ofp == EOnFieldOffensivePosition.QB)
            {
                // The QB branch comes first, so a QB who is the runner is handled here rather than
                // in the runner branch below.
                if (bRun && p == runner)
                {
                    if (offensivePlay.bQBTakingAKnee)
                    {
                        // Taking a knee: he runs to his own spot and stops, staying where he is.
                        p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, pos.x, pos.z, EOnFieldOffensivePosition.None));
                    }
                    else
                    {
                        // Otherwise he pauses 0.3 after the snap, then runs with the ball.
                        p.QueueAssignment(new Assignment(EAssignmentType.Delay, 0.3f, EOnFieldOffensivePosition.None));
                        p.QueueAssignment(EAssignmentType.QBRunWithBall);
                    }
                }
                else if (bRun && offensivePlay.runType == ERunType.UpMiddle)
                {
                    // Up the middle he moves to the handoff spot, which the runner's route also
                    // passes through.
                    p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, handoffSpot.x, handoffSpot.z, EOnFieldOffensivePosition.None));
                }
                else if (bRun)
                {
                    // Off a tackle he pitches to the runner's on-field position instead of handing
                    // off.
                    p.QueueAssignment(new Assignment(EAssignmentType.PitchBallToRunner, 0.0f, offensivePlay.offensivePositionRunnerOrReceiver));
                }
                else
                {
                    // Dropback depth by type: quick 2, medium 4, any other 6. In the shotgun 2 is
                    // taken off with a floor of 1, giving 1, 2 and 4. The drop lowers z.
                    float fDrop = offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass ? 2.0f : (offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass ? 4.0f : 6.0f);
                    if (bShotgun)
                    {
                        fDrop = Mathf.Max(fDrop - 2.0f, 1.0f);
                    }
                    p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, pos.x, pos.z - fDrop, EOnFieldOffensivePosition.None));
                }
            }
            else if (ofp >= EOnFieldOffensivePosition.FirstInteriorLineman)
            {
                // On runs, linemen move 2 forward, leaning 1 toward the run side, or straight on
                // runs up the middle. On passes they set 1.5 back.
                Vector3 spot = bRun ? pos + new Vector3(fRunSide, 0.0f, 2.0f) : pos + new Vector3(0.0f, 0.0f, -1.5f);
                p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, spot.x, spot.z, EOnFieldOffensivePosition.None));
            }
            else if (bRun && p == runner)
            {
                if (offensivePlay.runType == ERunType.UpMiddle)
                {
                    // A short delay, shorter from the shotgun; then he runs to 0.5 past the
                    // handoff spot and on toward the goal straight ahead.
                    p.QueueAssignment(new Assignment(EAssignmentType.Delay, bShotgun ? 0.05f : 0.15f, EOnFieldOffensivePosition.None));
                    p.QueueAssignment(new Assignment(EAssignmentType.RunToLocation, handoffSpot.x, handoffSpot.z + 0.5f, EOnFieldOffensivePosition.None));
                    p.QueueAssignment(EAssignmentType.RunTowardGoalAtStraightAngle);
                }
                else
                {
                    // Off a tackle he swings 5 toward the run side and 0.5 forward, kept inside
                    // the field, then heads for the goal at an angle to that side.
                    Vector3 spot = ClampToField(pos + new Vector3(fRunSide * 5.0f, 0.0f, 0.5f));
                    p.QueueAssignment(new Assignment(EAssignmentType.RunToLocation, spot.x, spot.z, EOnFieldOffensivePosition.None));
                    p.QueueAssignment(fRunSide < 0.0f ? EAssignmentType.RunTowardGoalAtLeftAngle : EAssignmentType.RunTowardGoalAtRightAngle);
                }
            }
            else if (bRun)
            {
                // Everyone else blocks downfield; a back in the backfield leads through the hole.
                Vector3 spot = (pos.z < scoreboard.fZLineOfScrimmage - 2.5f) ? handoffSpot + new Vector3(fRunSide * 2.0f, 0.0f, 4.0f) : pos + new Vector3(0.0f, 0.0f, 4.0f);
                // Kept on the field so that a lead spot near a sideline stays inside the x bounds.
                spot = ClampToField(spot);
                p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, spot.x, spot.z, EOnFieldOffensivePosition.None));
            }
            else if (ofp == offensivePlay.offensivePositionRunnerOrReceiver)
            {
                // Outward is -1 for a target left of the ball and +1 for one to its right. At
                // exactly the ball's x, the play's side decides.
                float fOutward = (pos.x < fXLos || (pos.x == fXLos && IsLeftSidePlay(offensivePlay))) ? -1.0f : 1.0f;
                Vector2[] steps = GetPrimaryRouteSteps(offensivePlay);
                List<Vector3> spots = new List<Vector3>();
                for (int s = 0; s < steps.Length; s++)
                {
                    // Each step's x is flipped by the outward sign, then clamped. Example:
                    // starting at x 10 on the left, the slant step (-5, 6) becomes (5, 6), ending
                    // at x 15 and 6 further downfield.
                    spots.Add(ClampToField(pos + new Vector3(steps[s].x * fOutward, 0.0f, steps[s].y)));
                }

                // Where the sim expects him open, he finishes in an uncovered column if one is next
                // to his spot.
                Vector3 last = spots[spots.Count - 1];
                EAssignmentType zoneType = GetZoneTypeForPass(offensivePlay.offensivePlayType);
                // Adjusts only when the sim expects him open and his final column holds a defender
                // at the pass's zone depth; otherwise the route ends as built.
                if (simPlayInfo.bPrimaryReceiverExpectedToBeOpen
                    && fieldZoneAssignments.GetNumberOfDefendersInZone(zoneType, FieldZoneAssignments.GetColumnForX(last.x, fXLos)) > 0)
                {
                    // Tries half a column outward first, then half a column inward. The first
                    // shifted spot whose column is empty replaces the last step; if neither column
                    // is empty, the route is unchanged.
                    float[] shifts = { FieldZoneAssignments.fColumnSpacing * 0.5f * fOutward, -FieldZoneAssignments.fColumnSpacing * 0.5f * fOutward };
                    for (int s = 0; s < shifts.Length; s++)
                    {
                        Vector3 shifted = ClampToField(last + new Vector3(shifts[s], 0.0f, 0.0f));
                        if (fieldZoneAssignments.GetNumberOfDefendersInZone(zoneType, FieldZoneAssignments.GetColumnForX(shifted.x, fXLos)) == 0)
                        {
                            spots[spots.Count - 1] = shifted;
                            break;
                        }
                    }
                }

                // Every step but the last is RunToLocation. The last is RunToLocationAndStop, so
                // he halts at the route's end before waving.
                for (int s = 0; s < spots.Count; s++)
                {
                    EAssignmentType type = (s == spots.Count - 1) ? EAssignmentType.RunToLocationAndStop : EAssignmentType.RunToLocation;
                    p.QueueAssignment(new Assignment(type, spots[s].x, spots[s].z, EOnFieldOffensivePosition.None));
                }
                // Waving is queued whether or not the sim expects him open.
                p.QueueAssignment(EAssignmentType.WavingImOpen);
            }
            else if (bBlitz && pos.z < scoreboard.fZLineOfScrimmage - 2.5f)
            {
                // Against a blitz, a player lined up more than 2.5 behind the line steps to his
                // side of the QB's starting spot, 1.5 across and 1 behind. This uses the QB's
                // pre-snap spot, not his dropback spot.
                Vector3 spot = qbPos + new Vector3((pos.x < qbPos.x ? -1.5f : 1.5f), 0.0f, -1.0f);
                p.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, spot.x, spot.z, EOnFieldOffensivePosition.None));
            }
            else
            {
                // Any other receiver on a pass takes a random route from his spot, told whether he
                // is left of the ball; the route's last point is a stop.
                List<Vector3> route = randomPassRoutes.GetRandomRoute(pos, pos.x < fXLos);
                for (int s = 0; s < route.Count; s++)
                {
                    EAssignmentType type = (s == route.Count - 1) ? EAssignmentType.RunToLocationAndStop : EAssignmentType.RunToLocation;
                    p.QueueAssignment(new Assignment(type, route[s].x, route[s].z, EOnFieldOffensivePosition.None));
                }
            }
        }
    }

    /// <summary>
    /// Queues what each defender does after the snap. Linemen, and anyone the sim gave no zone,
    /// rush the ball carrier; the others cover their zone from the sim. Corners play the receiver
    /// on their side man to man against quick and medium calls, blitzes and the goal line. On a run
    /// the run-zone defenders come up to tackle after a reaction time, quickly when the sim says the
    /// defense reads the run.
    /// </summary>
    public void SetDefensivePlayPlayerAssignments(OffensivePlay offensivePlay, DefensivePlay defensivePlay, FieldZoneAssignments fieldZoneAssignments,
                                                  ScoreboardData scoreboard, SimPlayInfo simPlayInfo)
    {
        EDefensivePlayType call = defensivePlay.defensivePlayType;
        // The corners play man coverage only against these five calls; every other call leaves
        // them in pure zone.
        bool bManCorners = call == EDefensivePlayType.StopQuickPass || call == EDefensivePlayType.StopMediumPass || call == EDefensivePlayType.StopMediumPassBlitz
                        || call == EDefensivePlayType.StopDeepPassBlitz || call == EDefensivePlayType.GoalLine;
        bool bRun = offensivePlay.offensivePlayType == EOffensivePlayType.Run;

        // Every defensive slot is used without a null check, so all nine must be filled.
        for (int i = 0; i < defensivePlayers.Count; i++)
        {
            FootballPlayer p = defensivePlayers[i];
            EOnFieldDefensivePosition fdp = p.onFieldDefensivePosition;
            p.ClearFutureAssignmentsQueue();

            EAssignmentType zoneType;
            int iColumn;
            // Linemen, and any defender the zone assignments have no zone for, go straight for the
            // ball carrier and skip the zone setup.
            if (fdp < EOnFieldDefensivePosition.FirstNonLineman || !fieldZoneAssignments.GetZoneForDefender(fdp, out zoneType, out iColumn))
            {
                p.QueueAssignment(EAssignmentType.TackleBallCarrier);
                continue;
            }

            // For man coverage, this names the receiver spot on the corner's side; None means pure
            // zone.
            EOnFieldOffensivePosition man = EOnFieldOffensivePosition.None;
            if (bManCorners && fdp == EOnFieldDefensivePosition.LCB)
            {
                man = EOnFieldOffensivePosition.WRWideLeft;
            }
            else if (bManCorners && fdp == EOnFieldDefensivePosition.RCB)
            {
                man = EOnFieldOffensivePosition.WRWideRight;
            }
            // The zone center comes from the zone type, column and line of scrimmage, and is
            // queued together with the man target, if any.
            Vector3 center = FieldZoneAssignments.GetZoneCenter(zoneType, iColumn, scoreboard.fXLineOfScrimmage, scoreboard.fZLineOfScrimmage);
            p.QueueAssignment(new Assignment(zoneType, center.x, center.z, man));

            // On runs, only run-zone defenders switch to tackling; defenders in deeper zones keep
            // covering.
            if (bRun && zoneType == EAssignmentType.CoverFieldZoneRun)
            {
                // The reaction delay is drawn separately for each defender: 0.1 to 0.3 when the
                // sim says the defense is great against the run, otherwise 0.6 to 1.2.
                float fReaction = simPlayInfo.bDefenseShouldBeGreatAgainstRunNoMatterWhat ? UnityEngine.Random.Range(0.1f, 0.3f) : UnityEngine.Random.Range(0.6f, 1.2f);
                p.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, fReaction);
            }
        }
    }
}
