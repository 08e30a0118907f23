using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play simulator. Before each snap it works out from the two rosters' ratings and the called
/// plays how the play should go (SimPlayInfo), which the on-field players then act out or the
/// instant sim turns into a result. Ratings run from 1 to 9; each point of difference between the
/// offense and the defense moves the odds a step. It also settles the kicking plays outright and
/// makes the computer's choices (strategies, fourth downs, conversions, onside kicks).
/// </summary>
public class FootballSim
{
    /// <summary>
    /// An average run gains this much; each point of advantage adds fRunYardsPerAdvantage.
    /// </summary>
    const float fAverageRunGain = 4.1f;
    const float fRunYardsPerAdvantage = 0.9f;
    const float fQuickPassGain = 5.0f;
    const float fMediumPassGain = 11.0f;
    const float fDeepPassGain = 24.0f;

    /// <summary>
    /// Field z of a kickoff and of the free kick after a safety, where a touchback puts the ball
    /// (the receiving team's 20, seen from the kicking team), and how far the ball is snapped and
    /// held behind the line for a field goal (the goal posts are 10 yards deep in the end zone).
    /// </summary>
    public const float fKickoffSpot = 35.0f;
    public const float fSafetyFreeKickSpot = 20.0f;
    public const float fTouchbackSpot = 80.0f;
    public const int iFieldGoalExtraDistance = 17;
    const float fGoalLine = 100.0f;
    const float fMidfieldX = 26.666666f;

    /// <summary>
    /// Normal and long field goal range, as field z of the line of scrimmage.
    /// </summary>
    const float fFieldGoalMinLineOfScrimmage = 65.0f;
    const float fLongFieldGoalMinLineOfScrimmage = 54.0f;

    SimPlayInfo simPlayInfo;

    public void Init()
    {
        simPlayInfo = new SimPlayInfo();
    }

    /// <summary>
    /// Forgets the last play's expectations.
    /// </summary>
    public void Reset()
    {
        simPlayInfo = new SimPlayInfo();
    }

    public SimPlayInfo GetSimPlayInfo()
    {
        return simPlayInfo;
    }

    #region helpers
    static PlayerData GetPlayer(string strID)
    {
        if (string.IsNullOrEmpty(strID))
        {
            return null;
        }
        return AppManager.Instance.PlayerDataList.getByID(strID);
    }

    static PlayerData GetRosterPlayer(TeamData team, ERosterPositionType position)
    {
        return GetPlayer(team.RosterData.GetID(position));
    }

    static float Rating(PlayerData player, EPlayerRatingType ratingType)
    {
        return player != null ? player.GetValueForRatingCategory(ratingType) : 1.0f;
    }

    /// <summary>
    /// The prime boost the team bought for this game (none: no improvement): points added to its
    /// passing, rushing and blocking ratings.
    /// </summary>
    static PrimeBoost BoostOf(TeamData team)
    {
        PrimeBoost boost = team.PrimeBoostID != null ? AppManager.Instance.Configuration.PrimeBoosts.GetByID(team.PrimeBoostID) : null;
        return boost ?? new PrimeBoost();
    }

    static float Chance(float fChance)
    {
        return Mathf.Clamp(fChance, 0.0f, 1.0f);
    }

    static bool Roll(float fChance)
    {
        return Random.Range(0.0f, 1.0f) < fChance;
    }

    /// <summary>
    /// The ID of one of the on-field defenders at positions first to last, picked at random with
    /// weight growing with the rating: a 9 is picked nine times as often as a 1.
    /// </summary>
    static string PickDefender(FieldingManager fieldingManager, EOnFieldDefensivePosition first, EOnFieldDefensivePosition last, EPlayerRatingType ratingType)
    {
        List<PlayerData> candidates = new List<PlayerData>();
        float fTotal = 0.0f;
        for (EOnFieldDefensivePosition pos = first; pos <= last; pos++)
        {
            FootballPlayer p = fieldingManager.GetDefensivePlayerForOnFieldPosition(pos);
            if (p != null && p.Data != null)
            {
                candidates.Add(p.Data);
                fTotal += Mathf.Max(Rating(p.Data, ratingType), 1.0f);
            }
        }
        float fRoll = Random.Range(0.0f, fTotal);
        for (int i = 0; i < candidates.Count; i++)
        {
            fRoll -= Mathf.Max(Rating(candidates[i], ratingType), 1.0f);
            if (fRoll <= 0.0f)
            {
                return candidates[i].ID;
            }
        }
        return candidates.Count > 0 ? candidates[candidates.Count - 1].ID : null;
    }

    /// <summary>
    /// Points of advantage the offense gets from the matchup of calls: the defense guessing the
    /// play's kind costs it, guessing the other kind gives it away.
    /// </summary>
    static float GetMatchupAdvantage(OffensivePlay offensivePlay, DefensivePlay defensivePlay)
    {
        EDefensivePlayType call = defensivePlay.defensivePlayType;
        switch (offensivePlay.offensivePlayType)
        {
            case EOffensivePlayType.Run:
                if (call == EDefensivePlayType.GoalLine) return -2.0f;
                if (call == EDefensivePlayType.StopRun) return -1.5f;
                if (call == EDefensivePlayType.Balanced) return 0.0f;
                if (call == EDefensivePlayType.StopQuickPass) return 0.5f;
                return 1.5f;
            case EOffensivePlayType.QuickPass:
                if (call == EDefensivePlayType.StopQuickPass) return -1.5f;
                if (call == EDefensivePlayType.Prevent || call == EDefensivePlayType.StopDeepPass) return 1.0f;
                if (call == EDefensivePlayType.GoalLine || call == EDefensivePlayType.StopRun) return 0.5f;
                return 0.0f;
            case EOffensivePlayType.MediumPass:
                if (call == EDefensivePlayType.StopMediumPass || call == EDefensivePlayType.StopMediumPassBlitz) return -1.5f;
                if (call == EDefensivePlayType.GoalLine || call == EDefensivePlayType.StopRun) return 1.5f;
                return 0.0f;
            default:
                if (call == EDefensivePlayType.StopDeepPass || call == EDefensivePlayType.StopDeepPassBlitz || call == EDefensivePlayType.Prevent) return -2.0f;
                if (call == EDefensivePlayType.GoalLine || call == EDefensivePlayType.StopRun) return 1.5f;
                return 0.0f;
        }
    }

    static bool IsBlitzCall(DefensivePlay defensivePlay)
    {
        return defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPassBlitz || defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPassBlitz
            || defensivePlay.defensiveFormation == EDefensiveFormation.Blitz;
    }
    #endregion

    #region plays
    /// <summary>
    /// Zones the linebackers and backs cover for each call, as (position, zone, column) triples;
    /// those not listed rush.
    /// </summary>
    static void AssignCoverageZones(DefensivePlay defensivePlay, FieldZoneAssignments zones)
    {
        EAssignmentType run = EAssignmentType.CoverFieldZoneRun;
        EAssignmentType medium = EAssignmentType.CoverFieldZoneMediumPass;
        EAssignmentType deep = EAssignmentType.CoverFieldZoneDeepPass;
        int left = FieldZoneAssignments.iColumnLeft;
        int middle = FieldZoneAssignments.iColumnMiddle;
        int right = FieldZoneAssignments.iColumnRight;

        switch (defensivePlay.defensivePlayType)
        {
            case EDefensivePlayType.GoalLine:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, medium, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, run, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, medium, middle);
                break;
            case EDefensivePlayType.StopRun:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, run, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, run, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, run, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, medium, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, run, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, middle);
                break;
            case EDefensivePlayType.StopQuickPass:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, run, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, run, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, run, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, run, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, run, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, middle);
                break;
            case EDefensivePlayType.StopMediumPass:
            case EDefensivePlayType.StopMediumPassBlitz:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, medium, left);
                if (defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPass)
                {
                    zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, medium, middle);
                }
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, medium, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, deep, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, left);
                break;
            case EDefensivePlayType.StopDeepPass:
            case EDefensivePlayType.StopDeepPassBlitz:
                if (defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPass)
                {
                    zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, medium, left);
                    zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, medium, right);
                }
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, deep, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, deep, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, middle);
                break;
            case EDefensivePlayType.Prevent:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, medium, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, deep, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, deep, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, deep, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, middle);
                break;
            default:
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LLB, run, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.MLB, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RLB, run, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.LCB, medium, left);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.RCB, medium, right);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.SS, medium, middle);
                zones.AssignDefenderToZone(EOnFieldDefensivePosition.FS, deep, middle);
                break;
        }
    }

    /// <summary>
    /// Works out how the coming play should go. It gives the linebackers and backs their zones for
    /// the defensive call, then rolls the play's expectations from the ratings of the players on
    /// the field and the matchup of calls. In the tutorial, and for a beginner running his own
    /// offense live, the offense is favored.
    /// </summary>
    public void DoSimForUpcomingPlay(GameData activeGame, OffensivePlay offensivePlay, DefensivePlay defensivePlay, FieldingManager fieldingManager,
                                     FieldZoneAssignments fieldZoneAssignments, bool bSimCurrentTurn)
    {
        simPlayInfo = new SimPlayInfo();
        AssignCoverageZones(defensivePlay, fieldZoneAssignments);

        TeamData offense = activeGame.OffenseTeam();
        TeamData defense = activeGame.DefenseTeam();

        simPlayInfo.bShouldDisciplineCostOLineOnThisPlay = Roll((9.0f - offense.RosterData.GetAverageDisciplineRatingForOL()) / 40.0f);
        simPlayInfo.bShouldDisciplineCostDLineOnThisPlay = Roll((9.0f - defense.RosterData.GetAverageDisciplineRatingForDL()) / 40.0f);

        float fAdvantage = GetMatchupAdvantage(offensivePlay, defensivePlay);
        bool bTutorial = activeGame.Matchup == MatchType.Tutorial && !bSimCurrentTurn;
        bool bUserOffense = !bSimCurrentTurn && activeGame.OffenseTeam() == activeGame.UserTeam();
        if (bUserOffense && AppManager.Instance.UserData.ShouldUseIntroDifficultyMode(activeGame))
        {
            fAdvantage += 1.5f;
        }

        if (offensivePlay.offensivePlayType == EOffensivePlayType.Run)
        {
            SimulateRun(activeGame, offensivePlay, defensivePlay, fieldingManager, fAdvantage);
        }
        else
        {
            SimulatePass(activeGame, offensivePlay, defensivePlay, fieldingManager, fieldZoneAssignments, fAdvantage);
        }

        simPlayInfo.strIDTacklerToUseIfDL = PickDefender(fieldingManager, EOnFieldDefensivePosition.LE, EOnFieldDefensivePosition.RE, EPlayerRatingType.StopRun);
        simPlayInfo.strIDTacklerToUseIfLB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LLB, EOnFieldDefensivePosition.RLB, EPlayerRatingType.StopRun);
        simPlayInfo.strIDTacklerToUseIfDB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LCB, EOnFieldDefensivePosition.RCB, EPlayerRatingType.StopRun);
        simPlayInfo.strIDSackerToUseIfDL = PickDefender(fieldingManager, EOnFieldDefensivePosition.LE, EOnFieldDefensivePosition.RE, EPlayerRatingType.PassRush);
        simPlayInfo.strIDSackerToUseIfLB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LLB, EOnFieldDefensivePosition.RLB, EPlayerRatingType.Blitz);
        simPlayInfo.strIDSackerToUseIfDB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LCB, EOnFieldDefensivePosition.RCB, EPlayerRatingType.Blitz);
        simPlayInfo.strIDInterceptorToUseIfDL = PickDefender(fieldingManager, EOnFieldDefensivePosition.LE, EOnFieldDefensivePosition.RE, EPlayerRatingType.DefensiveHands);
        simPlayInfo.strIDInterceptorToUseIfLB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LLB, EOnFieldDefensivePosition.RLB, EPlayerRatingType.DefensiveHands);
        simPlayInfo.strIDInterceptorToUseIfDB = PickDefender(fieldingManager, EOnFieldDefensivePosition.LCB, EOnFieldDefensivePosition.RCB, EPlayerRatingType.DefensiveHands);

        if (bTutorial)
        {
            simPlayInfo.bPrimaryReceiverExpectedToBeOpen = true;
            simPlayInfo.bDBsOrLBsShouldInterceptATargetPassIfTheyCan = false;
            simPlayInfo.bDBsOrLBsShouldInterceptAQBDecisionPassIfTheyCan = false;
            simPlayInfo.bDefenseShouldReactGreatAgainstPassNoMatterWhat = false;
            simPlayInfo.bDefenseShouldBeGreatAgainstRunNoMatterWhat = false;
            simPlayInfo.bDefenseCanTackleRunnerInBackfield = false;
            if (simPlayInfo.gainTypeExpected == EGainType.BelowAverage)
            {
                simPlayInfo.gainTypeExpected = EGainType.Average;
            }
        }
    }

    /// <summary>
    /// The runner (speed and vision) and the line's run blocking against the defense's run stopping
    /// by line, linebackers and backs. The roll sets the gain type; a below average run is about
    /// stuffed, an above average one breaks away.
    /// </summary>
    void SimulateRun(GameData activeGame, OffensivePlay offensivePlay, DefensivePlay defensivePlay, FieldingManager fieldingManager, float fAdvantage)
    {
        TeamData offense = activeGame.OffenseTeam();
        TeamData defense = activeGame.DefenseTeam();
        PlayerData runner = GetPlayer(fieldingManager.GetOffensivePlayerIDForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver));

        PrimeBoost boost = BoostOf(offense);
        float fRunner = (Rating(runner, EPlayerRatingType.Speed) + Rating(runner, EPlayerRatingType.Vision)) * 0.5f + boost.RushingImprovement;
        float fOffense = 0.55f * fRunner + 0.45f * (offense.RosterData.GetAverageRunBlockRatingForOL(simPlayInfo.bShouldDisciplineCostOLineOnThisPlay) + boost.BlockingImprovement);
        float fDefense = 0.45f * defense.RosterData.GetAverageStopRunRatingForDL(simPlayInfo.bShouldDisciplineCostDLineOnThisPlay)
                       + 0.35f * defense.RosterData.GetAverageStopRunRatingForLB()
                       + 0.2f * defense.RosterData.GetAverageStopRunRatingForDB();
        fAdvantage += fOffense - fDefense;

        if (offensivePlay.bQBTakingAKnee)
        {
            simPlayInfo.gainTypeExpected = EGainType.Average;
            simPlayInfo.fExpectedGainForRunningPlayPerSim = -1.0f;
            return;
        }

        float fBelow = Chance(0.25f - 0.06f * fAdvantage);
        float fAbove = Chance(0.2f + 0.06f * fAdvantage);
        float fRoll = Random.Range(0.0f, 1.0f);
        float fGain = fAverageRunGain + fRunYardsPerAdvantage * fAdvantage;
        if (fRoll < Mathf.Clamp(fBelow, 0.05f, 0.6f))
        {
            simPlayInfo.gainTypeExpected = EGainType.BelowAverage;
            fGain = Random.Range(-3.0f, 2.0f);
        }
        else if (fRoll < Mathf.Clamp(fBelow, 0.05f, 0.6f) + Mathf.Clamp(fAbove, 0.05f, 0.6f))
        {
            simPlayInfo.gainTypeExpected = EGainType.AboveAverage;
            fGain = Mathf.Max(fGain, fAverageRunGain) + Random.Range(6.0f, 25.0f);
        }
        else
        {
            simPlayInfo.gainTypeExpected = EGainType.Average;
            fGain = Mathf.Clamp(fGain + Random.Range(-2.0f, 2.0f), 1.0f, 12.0f);
        }
        simPlayInfo.fExpectedGainForRunningPlayPerSim = Mathf.Min(fGain, fGoalLine - activeGame.Scoreboard.fZLineOfScrimmage);

        bool bDefenseGuessedRun = defensivePlay.defensivePlayType == EDefensivePlayType.GoalLine || defensivePlay.defensivePlayType == EDefensivePlayType.StopRun;
        simPlayInfo.bDefenseCanTackleRunnerBeforeGoingIntoTackleBallCarrierAssignment = simPlayInfo.gainTypeExpected == EGainType.BelowAverage;
        simPlayInfo.bDefenseCanTackleRunnerInBackfield = simPlayInfo.gainTypeExpected == EGainType.BelowAverage && simPlayInfo.fExpectedGainForRunningPlayPerSim < 0.0f;
        simPlayInfo.bDefenseShouldBeGreatAgainstRunNoMatterWhat = simPlayInfo.gainTypeExpected == EGainType.BelowAverage && bDefenseGuessedRun;
    }

    /// <summary>
    /// Protection (pass blocking against pass rush, worse against a blitz) sets the sack risk and
    /// the scramble; the target (route running, hands, the QB's arm and eyes) against the coverage
    /// of his zone (how many cover it and how well) sets whether he is open, the expected gain and
    /// the interception risk.
    /// </summary>
    void SimulatePass(GameData activeGame, OffensivePlay offensivePlay, DefensivePlay defensivePlay, FieldingManager fieldingManager,
                      FieldZoneAssignments fieldZoneAssignments, float fAdvantage)
    {
        TeamData offense = activeGame.OffenseTeam();
        TeamData defense = activeGame.DefenseTeam();
        PlayerData qb = GetPlayer(fieldingManager.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.QB));
        FootballPlayer targetPlayer = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
        PlayerData receiver = targetPlayer != null ? targetPlayer.Data : null;
        bool bDeep = offensivePlay.offensivePlayType == EOffensivePlayType.DeepPass;
        bool bBlitz = IsBlitzCall(defensivePlay);

        PrimeBoost boost = BoostOf(offense);
        float fProtection = offense.RosterData.GetAveragePassBlockRatingForOL(simPlayInfo.bShouldDisciplineCostOLineOnThisPlay) + boost.BlockingImprovement
                          - defense.RosterData.GetAveragePassRushRatingForDL(simPlayInfo.bShouldDisciplineCostDLineOnThisPlay);
        if (bBlitz)
        {
            fProtection -= 1.0f + 0.2f * (defense.RosterData.GetAverageBlitzRatingForLB() - 5.0f);
        }
        float fScramble = Rating(qb, EPlayerRatingType.Scramble);
        bool bPressure = Roll(Mathf.Clamp(0.08f - 0.03f * fProtection - 0.01f * (fScramble - 5.0f), 0.01f, 0.45f));

        // The zone the target finishes in: its depth from the pass type, its column from his side.
        EAssignmentType zoneType = offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass ? EAssignmentType.CoverFieldZoneRun
                                 : (bDeep ? EAssignmentType.CoverFieldZoneDeepPass : EAssignmentType.CoverFieldZoneMediumPass);
        int iColumn = FieldZoneAssignments.iColumnMiddle;
        if (targetPlayer != null)
        {
            iColumn = FieldZoneAssignments.GetColumnForX(targetPlayer.GetWorldLocation().x, activeGame.Scoreboard.fXLineOfScrimmage);
        }
        int iCovering = fieldZoneAssignments.GetNumberOfDefendersInZone(zoneType, iColumn);

        float fRoute = Rating(receiver, bDeep ? EPlayerRatingType.PassReceiverDeep : EPlayerRatingType.PassReceiverShort);
        float fPasser = (Rating(qb, EPlayerRatingType.Arm) + Rating(qb, EPlayerRatingType.Vision)) * 0.5f + boost.PassingImprovement;
        float fOffense = 0.4f * fRoute + 0.3f * Rating(receiver, EPlayerRatingType.Catching) + 0.3f * fPasser;
        float fCover = bDeep || zoneType == EAssignmentType.CoverFieldZoneMediumPass ? defense.RosterData.GetAveragePassCoverRatingForDB()
                     : (defense.RosterData.GetAveragePassCoverRatingForDB() + defense.RosterData.GetAveragePassCoverRatingForLB()) * 0.5f;
        fAdvantage += fOffense - fCover - 0.75f * Mathf.Max(iCovering - 1, 0);

        float fOpenChance = Mathf.Clamp(0.55f + 0.08f * fAdvantage + (iCovering == 0 ? 0.2f : 0.0f), 0.1f, 0.95f);
        simPlayInfo.bPrimaryReceiverExpectedToBeOpen = Roll(fOpenChance);
        simPlayInfo.bDefenderWasInPrimaryPassZoneThatShouldHaveBeenOpen = simPlayInfo.bPrimaryReceiverExpectedToBeOpen && iCovering > 0;

        float fBaseGain = offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass ? fQuickPassGain : (bDeep ? fDeepPassGain : fMediumPassGain);
        if (simPlayInfo.bPrimaryReceiverExpectedToBeOpen)
        {
            simPlayInfo.gainTypeExpected = Roll(Chance(0.25f + 0.08f * fAdvantage)) ? EGainType.AboveAverage : EGainType.Average;
        }
        else
        {
            simPlayInfo.gainTypeExpected = EGainType.BelowAverage;
        }
        float fGain = fBaseGain + fAdvantage + Random.Range(-2.0f, 3.0f);
        if (simPlayInfo.gainTypeExpected == EGainType.AboveAverage)
        {
            fGain += Random.Range(5.0f, 20.0f);
        }
        simPlayInfo.fPassGainExpected = Mathf.Clamp(fGain, 0.0f, fGoalLine - activeGame.Scoreboard.fZLineOfScrimmage);

        float fVision = Rating(qb, EPlayerRatingType.Vision);
        float fHands = defense.RosterData.GetAverageDefenseHandsRatingForDB();
        float fIntercept = Mathf.Clamp(0.03f + 0.015f * (fHands - fVision) + (simPlayInfo.bPrimaryReceiverExpectedToBeOpen ? -0.02f : 0.04f) + (bDeep ? 0.02f : 0.0f), 0.005f, 0.25f);
        simPlayInfo.bDBsOrLBsShouldInterceptATargetPassIfTheyCan = Roll(fIntercept);
        simPlayInfo.bDBsOrLBsShouldInterceptAQBDecisionPassIfTheyCan = Roll(fIntercept * (fVision < 5.0f ? 1.5f : 0.75f));

        bool bDefenseGuessedPass = GetMatchupAdvantage(offensivePlay, defensivePlay) < 0.0f;
        simPlayInfo.bManToManPlayerCanBreakToPassSpotImmediatelyOnThisPlay = !simPlayInfo.bPrimaryReceiverExpectedToBeOpen && Roll(Chance(0.5f + 0.05f * (fCover - fRoute)));
        simPlayInfo.bCloseDefenderCanBreakToPassSpotImmediatelyOnThisPlay = Roll(Chance(0.3f - 0.05f * fAdvantage));
        simPlayInfo.bDefenseShouldReactGreatAgainstPassNoMatterWhat = bDefenseGuessedPass && !simPlayInfo.bPrimaryReceiverExpectedToBeOpen && Roll(0.5f);

        simPlayInfo.bQBShouldDoGoodRead = Roll(Chance(0.3f + 0.07f * fVision));
        simPlayInfo.bQBShouldConsiderScramble = (bPressure || !simPlayInfo.bPrimaryReceiverExpectedToBeOpen) && Roll(Chance(0.15f + 0.05f * (fScramble - 5.0f)));
        simPlayInfo.bQBScrambleGetsStartingBurst = Roll(Rating(qb, EPlayerRatingType.Speed) / 12.0f);
        simPlayInfo.bQBScrambleShouldGoWide = Roll(fScramble / 15.0f);
    }

    /// <summary>
    /// How long each defender on the field can be held by blockers: linemen by the offensive line's
    /// blocking for the play type against their own rating, a discipline lapse doubling or halving
    /// it; linebackers and backs only briefly. Example: equal ratings give linemen 0.8 s on a run
    /// and 1.2 s on a pass.
    /// </summary>
    public void SetHowLongDefensivePlayersCanBeBlocked(GameData activeGame, OffensivePlay offensivePlay, DefensivePlay defensivePlay, FieldingManager fieldingManager)
    {
        RosterData offense = activeGame.OffenseTeam().RosterData;
        RosterData defense = activeGame.DefenseTeam().RosterData;
        bool bRun = offensivePlay.offensivePlayType == EOffensivePlayType.Run;
        float fBlockingBoost = BoostOf(activeGame.OffenseTeam()).BlockingImprovement;

        float fLineTime;
        if (bRun)
        {
            fLineTime = 0.8f + 0.15f * (offense.GetAverageRunBlockRatingForOL(false) + fBlockingBoost - defense.GetAverageStopRunRatingForDL(false));
        }
        else
        {
            fLineTime = 1.2f + 0.15f * (offense.GetAveragePassBlockRatingForOL(false) + fBlockingBoost - defense.GetAveragePassRushRatingForDL(false));
        }
        if (simPlayInfo.bShouldDisciplineCostOLineOnThisPlay)
        {
            fLineTime *= 0.5f;
        }
        if (simPlayInfo.bShouldDisciplineCostDLineOnThisPlay)
        {
            fLineTime *= 2.0f;
        }
        if (bRun && simPlayInfo.bDefenseShouldBeGreatAgainstRunNoMatterWhat)
        {
            fLineTime = 0.2f;
        }
        fLineTime = Mathf.Clamp(fLineTime, 0.2f, 2.5f);

        float fOthersTime = IsBlitzCall(defensivePlay) ? 0.3f : 0.5f;
        for (EOnFieldDefensivePosition pos = EOnFieldDefensivePosition.First; pos < EOnFieldDefensivePosition.Max; pos++)
        {
            FootballPlayer p = fieldingManager.GetDefensivePlayerForOnFieldPosition(pos);
            if (p != null)
            {
                p.ftimeDuringWhichICanBeBlocked = pos < EOnFieldDefensivePosition.FirstNonLineman ? fLineTime : fOthersTime;
            }
        }
    }

    /// <summary>
    /// A defender already covering a run zone reacts at once when the run is going nowhere.
    /// </summary>
    public bool CanRunDefenderCoveringFieldZoneHaveImmediateReactionTime()
    {
        return simPlayInfo.gainTypeExpected == EGainType.BelowAverage || simPlayInfo.bDefenseShouldBeGreatAgainstRunNoMatterWhat;
    }

    /// <summary>
    /// After a short catch, or a catch by someone other than the target, the defenders close on
    /// the receiver faster, unless the play is expected to go well for the offense.
    /// </summary>
    public bool ShouldWeUseSpecialPassReactionTimeBehaviorWhenPassCaught(GameData activeGame, OffensivePlay offensivePlay, DefensivePlay defensivePlay, bool bPrimaryReceiverCaughtBall)
    {
        if (simPlayInfo.gainTypeExpected == EGainType.AboveAverage)
        {
            return false;
        }
        if (!bPrimaryReceiverCaughtBall)
        {
            return true;
        }
        return offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass || offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass;
    }

    /// <summary>
    /// A defender's reaction time to a short catch, 0.5 to 1.5 s, before the caller's scaling.
    /// </summary>
    public float GetRandomDefensivePlayerQuickPassReactionTime()
    {
        return Random.Range(0.5f, 1.5f);
    }

    /// <summary>
    /// A defender's reaction to a catch behind the line: slow when the play should go well for the
    /// offense, quick when it should not.
    /// </summary>
    public float GetDefensivePlayerScreenPassReactionTimeBasedOnExpectedPlayResult()
    {
        switch (simPlayInfo.gainTypeExpected)
        {
            case EGainType.AboveAverage:
                return Random.Range(0.6f, 1.0f);
            case EGainType.BelowAverage:
                return Random.Range(0.05f, 0.25f);
            default:
                return Random.Range(0.3f, 0.6f);
        }
    }

    /// <summary>
    /// The fastest a QB of this arm rating throws: 14 units/s for a 1 up to 22 for a 9.
    /// </summary>
    public float GetMaxThrowingVelocityForOffenseQBBasedOnRating(float fQBArmRating)
    {
        return Mathf.Lerp(14.0f, 22.0f, (fQBArmRating - 1.0f) / 8.0f);
    }
    #endregion

    #region kicking plays
    static float RandomReturnX()
    {
        return fMidfieldX + Random.Range(-6.0f, 6.0f);
    }

    /// <summary>
    /// A return of about 8 yards by a 5-rated returner, a yard and a half more or less per point,
    /// with a rating-based chance of breaking one for longer.
    /// </summary>
    static float RollReturnYards(float fBase, float fReturnRating)
    {
        float fYards = fBase + (fReturnRating - 5.0f) * 1.5f + Random.Range(-6.0f, 8.0f);
        if (Roll(fReturnRating / 100.0f))
        {
            fYards += Random.Range(15.0f, 40.0f);
        }
        return Mathf.Max(fYards, 0.0f);
    }

    /// <summary>
    /// The offense punts from its line of scrimmage. The punter's rating sets the distance (about
    /// 38 yards at 5, a yard and a half per point); a punt into the end zone from midfield or closer
    /// may be kept out by his inside-20 rating, else it is a touchback. Otherwise the ball goes out
    /// of bounds, is fair caught, downed (deep in the other half) or returned by the other team's
    /// returner. Field spots are the punting team's; the yard line is the receiving team's.
    /// </summary>
    public PuntAndReturnInfo SimulatePuntAndReturn(GameData activeGame)
    {
        PuntAndReturnInfo info = new PuntAndReturnInfo();
        float fLineOfScrimmage = activeGame.Scoreboard.fZLineOfScrimmage;
        PlayerData punter = GetRosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.P);
        PlayerData returner = GetRosterPlayer(activeGame.DefenseTeam(), ERosterPositionType.KR);

        float fDistance = Mathf.Max(38.0f + (Rating(punter, EPlayerRatingType.Punt) - 5.0f) * 1.5f + Random.Range(-6.0f, 6.0f), 10.0f);
        float fLanding = fLineOfScrimmage + fDistance;

        if (fLanding >= fGoalLine && fLineOfScrimmage >= 50.0f && Roll(0.2f + 0.07f * Rating(punter, EPlayerRatingType.PuntInside20)))
        {
            fLanding = Random.Range(90.0f, 99.0f);
        }

        if (fLanding >= fGoalLine)
        {
            info.bTouchback = true;
            info.fPuntDistance = fGoalLine - fLineOfScrimmage;
            info.fZEndOfPlay = fTouchbackSpot;
        }
        else
        {
            info.fPuntDistance = fLanding - fLineOfScrimmage;
            float fRoll = Random.Range(0.0f, 1.0f);
            if (fRoll < 0.1f)
            {
                info.bOutOfBounds = true;
            }
            else if (fRoll < 0.35f)
            {
                info.bFairCatch = true;
            }
            else if (fLanding > 90.0f && fRoll < 0.65f)
            {
                info.bDowned = true;
            }
            else
            {
                info.bReturned = true;
                float fYards = Mathf.Min(RollReturnYards(8.0f, Rating(returner, EPlayerRatingType.Return)), fLanding - 1.0f);
                info.fReturnDistance = -fYards;
            }
            info.fZEndOfPlay = fLanding + info.fReturnDistance;
        }
        info.fZEndOfPlay = Mathf.Clamp(info.fZEndOfPlay, 1.0f, 99.0f);
        info.fXEndOfPlay = RandomReturnX();
        info.bInside20 = !info.bTouchback && info.fZEndOfPlay >= fTouchbackSpot;
        info.iEndOfPlayYardLine = Mathf.RoundToInt(fGoalLine - info.fZEndOfPlay);
        return info;
    }

    /// <summary>
    /// A kickoff from the 35, or a free kick from the 20 after a safety. At the start of a drive
    /// the defense kicks to the offense; at the end of one the offense kicks. The kicker's rating
    /// sets the distance (about 62 yards at 5, two per point); a kick into the end zone is a
    /// touchback unless the returner (rated) brings it out from shallow in it. Spots are the kicking
    /// team's; the yard line is the receiving team's.
    /// </summary>
    public KickoffAndReturnInfo SimulateKickoffAndReturn(GameData activeGame, bool bSafetyOccured, bool bStartOfDrive)
    {
        KickoffAndReturnInfo info = new KickoffAndReturnInfo();
        TeamData kickingTeam = bStartOfDrive ? activeGame.DefenseTeam() : activeGame.OffenseTeam();
        TeamData receivingTeam = bStartOfDrive ? activeGame.OffenseTeam() : activeGame.DefenseTeam();
        PlayerData kicker = GetRosterPlayer(kickingTeam, ERosterPositionType.K);
        float fReturnRating = Rating(GetRosterPlayer(receivingTeam, ERosterPositionType.KR), EPlayerRatingType.Return);
        info.strKickerID = kicker != null ? kicker.ID : null;

        float fSpot = bSafetyOccured ? fSafetyFreeKickSpot : fKickoffSpot;
        float fDistance = (bSafetyOccured ? 45.0f : 62.0f) + (Rating(kicker, EPlayerRatingType.Kickoff) - 5.0f) * 2.0f + Random.Range(-5.0f, 5.0f);
        float fLanding = fSpot + fDistance;
        info.fKickoffCaughtLocation = fGoalLine - fLanding;

        if (fLanding >= fGoalLine && !(fLanding < fGoalLine + 5.0f && Roll(0.3f + 0.05f * (fReturnRating - 5.0f))))
        {
            info.bTouchback = true;
            info.fZEndOfPlay = fTouchbackSpot;
        }
        else
        {
            float fYards = RollReturnYards(20.0f, fReturnRating);
            info.fReturnDistance = -Mathf.Min(fYards, fLanding - 1.0f);
            info.fZEndOfPlay = fLanding + info.fReturnDistance;
        }
        info.fZEndOfPlay = Mathf.Clamp(info.fZEndOfPlay, 1.0f, 99.0f);
        info.fXEndOfPlay = RandomReturnX();
        info.iEndOfPlayYardLine = Mathf.RoundToInt(fGoalLine - info.fZEndOfPlay);
        return info;
    }

    /// <summary>
    /// The chance a field goal of this length is good for a kicker of this rating: 97% up to 25
    /// yards for a 5, about 2 points less per yard beyond, 5 points more or less per rating point.
    /// </summary>
    static float GetFieldGoalChance(int iDistance, float fKickerRating)
    {
        float fBase = 0.97f - Mathf.Max(iDistance - 25, 0) * 0.0218f;
        return Mathf.Clamp(fBase + (fKickerRating - 5.0f) * 0.05f, 0.02f, 0.99f);
    }

    /// <summary>
    /// The offense tries a field goal from its line of scrimmage: the distance counts the end zone
    /// and the snap, and the kicker's standard rating (under 40 yards) or long rating sets the odds.
    /// A long miss may fall short; otherwise it is wide to one side.
    /// </summary>
    public FieldGoalInfo SimulateFGAttempt(GameData activeGame)
    {
        FieldGoalInfo info = new FieldGoalInfo();
        info.iFieldGoalDistance = Mathf.RoundToInt(fGoalLine - activeGame.Scoreboard.fZLineOfScrimmage) + iFieldGoalExtraDistance;
        PlayerData kicker = GetRosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.K);
        float fRating = Rating(kicker, info.iFieldGoalDistance < 40 ? EPlayerRatingType.StandardFG : EPlayerRatingType.LongFG);

        info.bGood = Roll(GetFieldGoalChance(info.iFieldGoalDistance, fRating));
        if (!info.bGood)
        {
            if (info.iFieldGoalDistance >= 45 && Roll((info.iFieldGoalDistance - 40) / 30.0f))
            {
                info.bShort = true;
            }
            else if (Roll(0.5f))
            {
                info.bWideLeft = true;
            }
            else
            {
                info.bWideRight = true;
            }
        }
        return info;
    }

    /// <summary>
    /// An onside kick from the 35 by the offense's kicker: about 12% at rating 5, a point and a half
    /// more or less per rating point. The ball is recovered 10 to 14 yards downfield toward a
    /// sideline; the yard line is the recovering team's.
    /// </summary>
    public OnsideKickInfo SimulateOnsideKickAttempt(GameData activeGame)
    {
        OnsideKickInfo info = new OnsideKickInfo();
        PlayerData kicker = GetRosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.K);
        info.bSucceeded = Roll(Mathf.Clamp(0.12f + (Rating(kicker, EPlayerRatingType.Kickoff) - 5.0f) * 0.015f, 0.05f, 0.3f));
        info.fZWhenBallRecovered = fKickoffSpot + Random.Range(10.0f, 14.0f);
        info.fXWhenBallRecovered = fMidfieldX + (Roll(0.5f) ? -1.0f : 1.0f) * Random.Range(5.0f, 20.0f);
        info.iEndOfPlayYardLine = info.bSucceeded ? Mathf.RoundToInt(info.fZWhenBallRecovered) : Mathf.RoundToInt(fGoalLine - info.fZWhenBallRecovered);
        return info;
    }
    #endregion

    #region computer choices
    static bool IsEndOfHalf(ScoreboardData scoreboard, int iSecondsLeft)
    {
        return (scoreboard.iQuarter == 2 || scoreboard.iQuarter == 4) && scoreboard.iMinutesLeft == 0 && scoreboard.iSecondsLeft <= iSecondsLeft;
    }

    /// <summary>
    /// Trailing late, throw (Aggressive when two scores down); leading late, run the clock
    /// (Conservative); otherwise lean on whichever of the roster's rushing and passing is stronger.
    /// </summary>
    public EOffensiveStrategy AutoSelectOffensiveStrategy(GameData activeGame)
    {
        ScoreboardData scoreboard = activeGame.Scoreboard;
        int iDelta = activeGame.GetDeltaScoreForOffense();
        bool bLate = scoreboard.iQuarter >= 4 && scoreboard.iMinutesLeft < 5;
        if (bLate && iDelta < -8)
        {
            return EOffensiveStrategy.Aggressive;
        }
        if (bLate && iDelta < 0)
        {
            return EOffensiveStrategy.PassFirst;
        }
        if (bLate && iDelta > 0)
        {
            return EOffensiveStrategy.Conservative;
        }
        int iLeaning = OffenseLeaning(activeGame);
        if (iLeaning > 0)
        {
            return EOffensiveStrategy.RunFirst;
        }
        if (iLeaning < 0)
        {
            return EOffensiveStrategy.PassFirst;
        }
        return EOffensiveStrategy.Balanced;
    }

    /// <summary>
    /// 1 when the offense's roster rates more than 5 points better at running than at passing
    /// (as a share of the best score), -1 when the other way round, else 0.
    /// </summary>
    private static int OffenseLeaning(GameData activeGame)
    {
        RosterData roster = activeGame.OffenseTeam().RosterData;
        float fRushing = roster.GetRushingRatingCheckmarksPctOfMaxScore();
        float fPassing = roster.GetPassingRatingCheckmarksPctOfMaxScore();
        if (fRushing > fPassing + 0.05f)
        {
            return 1;
        }
        return fPassing > fRushing + 0.05f ? -1 : 0;
    }

    /// <summary>
    /// Leading late, guard the deep pass (Prevent when two scores up); else blitz with strong
    /// blitzing linebackers, or look for what the offense's roster does better.
    /// </summary>
    public EDefensiveStrategy AutoSelectDefensiveStrategy(GameData activeGame)
    {
        ScoreboardData scoreboard = activeGame.Scoreboard;
        int iLead = -activeGame.GetDeltaScoreForOffense();
        bool bLate = scoreboard.iQuarter >= 4 && scoreboard.iMinutesLeft < 5;
        if (bLate && iLead > 8)
        {
            return EDefensiveStrategy.Prevent;
        }
        if (bLate && iLead > 0)
        {
            return EDefensiveStrategy.LookPass;
        }
        if (activeGame.DefenseTeam().RosterData.GetAverageBlitzRatingForLB() >= 7.0f)
        {
            return EDefensiveStrategy.BlitzOften;
        }
        int iLeaning = OffenseLeaning(activeGame);
        if (iLeaning > 0)
        {
            return EDefensiveStrategy.LookRun;
        }
        if (iLeaning < 0)
        {
            return EDefensiveStrategy.LookPass;
        }
        return EDefensiveStrategy.Balanced;
    }

    /// <summary>
    /// Kick in normal range on fourth down, and from long range too with a kicker rated 6 or more
    /// for long kicks or at the end of a half; before fourth down only at the end of a half when
    /// three points tie or win (or it is the second quarter), or in college overtime in normal
    /// range. Late in the game, down by more than a field goal, never.
    /// </summary>
    public bool AutoSelectShouldGoForFieldGoal(GameData activeGame)
    {
        ScoreboardData scoreboard = activeGame.Scoreboard;
        float z = scoreboard.fZLineOfScrimmage;
        if (z < fLongFieldGoalMinLineOfScrimmage)
        {
            return false;
        }
        int iDelta = activeGame.GetDeltaScoreForOffense();
        bool bEndOfHalf = IsEndOfHalf(scoreboard, 20);
        bool bNeedTouchdown = scoreboard.iQuarter >= 4 && scoreboard.iMinutesLeft < 3 && iDelta < -3;
        if (bNeedTouchdown)
        {
            return false;
        }
        if (scoreboard.iDown < 4)
        {
            if (activeGame.Matchup == MatchType.CollegeOT)
            {
                return z >= fFieldGoalMinLineOfScrimmage;
            }
            return bEndOfHalf && (scoreboard.iQuarter == 2 || iDelta >= -3);
        }
        if (z >= fFieldGoalMinLineOfScrimmage || bEndOfHalf)
        {
            return true;
        }
        PlayerData kicker = GetRosterPlayer(activeGame.OffenseTeam(), ERosterPositionType.K);
        return Rating(kicker, EPlayerRatingType.LongFG) >= 6.0f;
    }

    /// <summary>
    /// Punt on fourth down unless kicking a field goal, in college overtime, or going for it: a
    /// yard to go past the own 40, inside field goal range, or trailing late in the game.
    /// </summary>
    public bool AutoSelectShouldPunt(GameData activeGame)
    {
        ScoreboardData scoreboard = activeGame.Scoreboard;
        if (scoreboard.iDown < 4 || activeGame.Matchup == MatchType.CollegeOT || AutoSelectShouldGoForFieldGoal(activeGame))
        {
            return false;
        }
        bool bShortAndAcross = scoreboard.iToGo <= 1 && scoreboard.fZLineOfScrimmage >= 40.0f;
        bool bTrailingLate = scoreboard.iQuarter >= 4 && scoreboard.iMinutesLeft < 4 && activeGame.GetDeltaScoreForOffense() < 0;
        bool bTooCloseToPunt = scoreboard.fZLineOfScrimmage >= fFieldGoalMinLineOfScrimmage;
        return !(bShortAndAcross || bTrailingLate || bTooCloseToPunt);
    }

    /// <summary>
    /// After a touchdown (counted in the score), go for two in the second half when the margin is
    /// one that two points fix better than one: behind by 2, 5, 9, 10 or 12, or ahead by 1 or 5.
    /// </summary>
    public bool AutoSelectConversionGoForTwo(GameData activeGame)
    {
        if (activeGame.Scoreboard.iQuarter < 3 || activeGame.Matchup == MatchType.CollegeOT)
        {
            return false;
        }
        switch (activeGame.GetDeltaScoreForOffense())
        {
            case -2:
            case -5:
            case -9:
            case -10:
            case -12:
            case 1:
            case 5:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Kick onside in the last three minutes when behind by two scores or less.
    /// </summary>
    public bool AutoSelectShouldGoForOnsideKick(GameData activeGame)
    {
        ScoreboardData scoreboard = activeGame.Scoreboard;
        int iDelta = activeGame.GetDeltaScoreForOffense();
        return activeGame.Matchup != MatchType.CollegeOT && scoreboard.iQuarter >= 4 && scoreboard.iMinutesLeft < 3 && iDelta < 0 && iDelta >= -16;
    }
    #endregion
}
