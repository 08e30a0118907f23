using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of the nine players of a side on the field. The Player base moves and turns him along the
/// trajectories queued on it; this class decides what to queue. Before the snap FieldingManager
/// fills a queue of Assignments; at the snap (OnHike) he starts on the first and moves on to the
/// next whenever one is done. An override replaces the current assignment and drops the queue,
/// at once or after a delay (a reaction time). He also catches a ball he was told to expect, and a
/// defender is held up by blockers he runs into while his blockable time lasts.
/// </summary>
public class FootballPlayer : Player
{
    /// <summary>
    /// Rating 5 gives the Player defaults (11.9 and 4.4); each point above or below adds or takes
    /// away these. Example: speed 9 gives 13.5 and 5.2.
    /// </summary>
    const float fSpeedPerRatingPoint = 0.4f;
    const float fAccelPerRatingPoint = 0.2f;
    const float fDefaultMaxSpeed = 11.9f;
    const float fDefaultMaxAccel = 4.4f;

    /// <summary>
    /// The ball is caught when it comes within this of the hands once it is due; a ball that is
    /// more than fMissedBallTime late is given up on.
    /// </summary>
    const float fCatchRadius = 2.0f;
    const float fMissedBallTime = 0.5f;
    const float fHandsHeight = 1.0f;
    const float fHandsReach = 0.5f;

    /// <summary>
    /// Throws and pitches leave the hand this long after the assignment starts; a pitch flies at
    /// this speed.
    /// </summary>
    const float fPassReleaseDelay = 0.1f;
    const float fPitchReleaseDelay = 0.2f;
    const float fPitchVelocity = 19.555555f;

    const float fBlockContactDistance = 1.5f;
    const float fDiveDistance = 1.6f;
    const float fDiveDuration = 0.2f;
    const float fTimeDownAfterDive = 1.5f;
    /// <summary>
    /// Runs toward the goal turn this many degrees off straight ahead.
    /// </summary>
    const float fRunAngle = 30.0f;
    /// <summary>
    /// Chasing and covering players look at the field again this often.
    /// </summary>
    const float fReplanInterval = 0.2f;
    const float fManCoverageCushion = 1.5f;
    const float fFieldWidth = 53.333332f;
    const float fSidelineRunMargin = 2.0f;

    public EOnFieldOffensivePosition onFieldOffensivePosition = EOnFieldOffensivePosition.None;
    public EOnFieldDefensivePosition onFieldDefensivePosition = EOnFieldDefensivePosition.None;

    /// <summary>
    /// How tired he is this play; each band below Strong takes 1, 2 or 4 off his speed rating.
    /// </summary>
    public EStaminaStatusType staminaStatus = EStaminaStatusType.Strong;

    /// <summary>
    /// His team's morale and the notable result of the play, set when the play is over, for the
    /// post-play reaction.
    /// </summary>
    public float morale;
    public EPlayResultEvent notablePlayEvent = EPlayResultEvent.None;

    /// <summary>
    /// Seconds until the pending override assignment takes over; 0 when none is pending.
    /// </summary>
    public float timeRemainingUntilOverrideAssignment;

    /// <summary>
    /// How long blockers can still hold this defender up; it runs down while he is engaged.
    /// </summary>
    public float ftimeDuringWhichICanBeBlocked;

    public Transform NameAttachmentPoint;
    public Transform StaminaAttachmentPoint;

    /// <summary>
    /// The path of his queued assignments for the HUD: where he stands, then each target.
    /// </summary>
    [NonSerialized]
    public List<Vector3> AssignmentTargets = new List<Vector3>();

    FieldingManager fieldingManager;

    Assignment currentAssignment = new Assignment(EAssignmentType.None, 0f, EOnFieldOffensivePosition.None);
    readonly List<Assignment> futureAssignments = new List<Assignment>();
    Assignment overrideAssignment;

    bool bHikeHappened;
    bool bAssignmentStarted;
    bool bBallReleased;
    float fAssignmentTime;
    float fReplanTimer;

    bool bExpectingBall;
    float fTimeUntilBallArrives;

    FootballPlayer blocker;
    float fFallTimeRemaining;
    float fDownTimeRemaining;

    bool bPostPlay;
    string postPlayAnimation = "Base.Idle";

    public void SetFieldingManager(FieldingManager fieldingManager)
    {
        this.fieldingManager = fieldingManager;
    }

    /// <summary>
    /// Takes the player's data and sets his speed from his speed rating.
    /// </summary>
    public override void Init(PlayerData data)
    {
        base.Init(data);
        ApplySpeedFromRatings();
    }

    bool IsDefender()
    {
        return onFieldDefensivePosition != EOnFieldDefensivePosition.None;
    }

    /// <summary>
    /// The offense goes toward increasing z, the defense the other way.
    /// </summary>
    Vector3 TowardOwnGoalToAttack()
    {
        return IsDefender() ? Vector3.back : Vector3.forward;
    }

    void ApplySpeedFromRatings()
    {
        float fRating = 5.0f;
        if (Data != null)
        {
            fRating = Data.SpeedRating;
        }
        switch (staminaStatus)
        {
            case EStaminaStatusType.Tiring:
                fRating -= 1.0f;
                break;
            case EStaminaStatusType.Gassed:
                fRating -= 2.0f;
                break;
            case EStaminaStatusType.Exhausted:
                fRating -= 4.0f;
                break;
        }
        fRating = Mathf.Max(fRating, 1.0f);
        InitSpeed(fDefaultMaxSpeed + (fRating - 5.0f) * fSpeedPerRatingPoint, fDefaultMaxAccel + (fRating - 5.0f) * fAccelPerRatingPoint);
    }

    #region resets
    void ClearAssignments()
    {
        futureAssignments.Clear();
        overrideAssignment = null;
        timeRemainingUntilOverrideAssignment = 0f;
        currentAssignment = new Assignment(EAssignmentType.None, 0f, EOnFieldOffensivePosition.None);
        bAssignmentStarted = false;
        bExpectingBall = false;
        blocker = null;
        fFallTimeRemaining = 0f;
        fDownTimeRemaining = 0f;
        AssignmentTargets.Clear();
    }

    public void ResetOnStartOfTurn()
    {
        ClearAssignments();
        bHikeHappened = false;
        bPostPlay = false;
        notablePlayEvent = EPlayResultEvent.None;
        StopImmediately();
        PlayAnimation("Base.Idle");
    }

    /// <summary>
    /// Gets him ready at the line: no assignments, speed from his ratings and stamina, facing the
    /// other goal, in his stance. A play to the left side mirrors the stance.
    /// </summary>
    public void ResetOnStartOfPlay(EStanceType stance, bool bLeftSidePlay)
    {
        ClearAssignments();
        bHikeHappened = false;
        bPostPlay = false;
        ftimeDuringWhichICanBeBlocked = 0f;
        notablePlayEvent = EPlayResultEvent.None;
        ApplySpeedFromRatings();
        StopImmediately();
        SetFacingDirection(TowardOwnGoalToAttack(), 0f);
        PlayAnimation("Base.Stance" + stance);
        if (ModelInfo != null && ModelInfo.MirrorTransform != null)
        {
            Vector3 scale = ModelInfo.MirrorTransform.localScale;
            scale.x = bLeftSidePlay ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
            ModelInfo.MirrorTransform.localScale = scale;
        }
    }

    public void ResetOnEndOfPlay()
    {
        ClearAssignments();
        bHikeHappened = false;
        bPostPlay = false;
        StopWhatYoureDoing();
    }

    public void ResetOnEndOfTurn()
    {
        ResetOnEndOfPlay();
        if (ModelInfo != null && ModelInfo.MirrorTransform != null)
        {
            Vector3 scale = ModelInfo.MirrorTransform.localScale;
            scale.x = Mathf.Abs(scale.x);
            ModelInfo.MirrorTransform.localScale = scale;
        }
        PlayAnimation("Base.Idle");
    }
    #endregion

    #region assignment queue
    /// <summary>
    /// Adds an assignment with no target after the queued ones.
    /// </summary>
    public void QueueAssignment(EAssignmentType type)
    {
        QueueAssignment(new Assignment(type, 0f, EOnFieldOffensivePosition.None));
    }

    public void QueueAssignment(Assignment assignment)
    {
        futureAssignments.Add(assignment);
        RebuildAssignmentTargets();
    }

    public void ClearFutureAssignmentsQueue()
    {
        futureAssignments.Clear();
        RebuildAssignmentTargets();
    }

    public void OverrideAssignmentAfterDelay(EAssignmentType type, float fDelay)
    {
        OverrideAssignmentAfterDelay(type, fDelay, 0f, 0f, EOnFieldOffensivePosition.None, 0f);
    }

    /// <summary>
    /// After fDelay seconds the assignment replaces the current one and the queue is dropped; with
    /// no delay that happens now, so assignments queued right after it follow it. A later override
    /// replaces a pending one.
    /// </summary>
    public void OverrideAssignmentAfterDelay(EAssignmentType type, float fDelay, float fXTarget, float fZTarget, EOnFieldOffensivePosition offPosAssignment, float fDuration)
    {
        overrideAssignment = new Assignment(type, fXTarget, fZTarget, offPosAssignment, fDuration);
        if (fDelay <= 0f)
        {
            ApplyOverride();
        }
        else
        {
            timeRemainingUntilOverrideAssignment = fDelay;
        }
    }

    void ApplyOverride()
    {
        futureAssignments.Clear();
        currentAssignment = overrideAssignment;
        overrideAssignment = null;
        timeRemainingUntilOverrideAssignment = 0f;
        bAssignmentStarted = false;
        if (bHikeHappened)
        {
            StartCurrentAssignment();
        }
        RebuildAssignmentTargets();
    }

    void AdvanceToNextAssignment()
    {
        if (futureAssignments.Count > 0)
        {
            currentAssignment = futureAssignments[0];
            futureAssignments.RemoveAt(0);
        }
        else
        {
            currentAssignment = new Assignment(EAssignmentType.None, 0f, EOnFieldOffensivePosition.None);
        }
        StartCurrentAssignment();
        RebuildAssignmentTargets();
    }

    public EAssignmentType GetCurrentAssignmentType()
    {
        return currentAssignment.type;
    }

    public EOnFieldOffensivePosition GetCurrentAssignmentOffPosAssignment()
    {
        return currentAssignment.offPosAssignment;
    }

    public float GetCurrentAssignmentTargetX()
    {
        return currentAssignment.fXTarget;
    }

    public float GetCurrentAssignmentTargetZ()
    {
        return currentAssignment.fZTarget;
    }

    static bool HasTargetLocation(EAssignmentType type)
    {
        switch (type)
        {
            case EAssignmentType.RunToLocation:
            case EAssignmentType.RunToLocationAndStop:
            case EAssignmentType.RunToLocationWithFastAccel:
            case EAssignmentType.GetToPointInTime:
            case EAssignmentType.BreakOnPassedBall:
            case EAssignmentType.CoverFieldZoneRun:
            case EAssignmentType.CoverFieldZoneMediumPass:
            case EAssignmentType.CoverFieldZoneDeepPass:
                return true;
        }
        return false;
    }

    static bool IsRunTowardGoal(EAssignmentType type)
    {
        return type == EAssignmentType.RunTowardEndZone || type == EAssignmentType.QBRunWithBall
            || type == EAssignmentType.RunTowardGoalAtLeftAngle || type == EAssignmentType.RunTowardGoalAtRightAngle
            || type == EAssignmentType.RunTowardGoalAtStraightAngle;
    }

    /// <summary>
    /// The spot of the last queued assignment that has one (the current one when none queued
    /// has), else where he stands.
    /// </summary>
    public Vector3 GetTargetLocationOfFinalQueuedAssignment()
    {
        for (int i = futureAssignments.Count - 1; i >= 0; i--)
        {
            if (HasTargetLocation(futureAssignments[i].type))
            {
                return new Vector3(futureAssignments[i].fXTarget, 0f, futureAssignments[i].fZTarget);
            }
        }
        if (HasTargetLocation(currentAssignment.type))
        {
            return new Vector3(currentAssignment.fXTarget, 0f, currentAssignment.fZTarget);
        }
        return GetWorldLocation();
    }

    /// <summary>
    /// The x offset from the line of scrimmage of the widest spot among his assignments, with its
    /// sign; 0 when none has a spot.
    /// </summary>
    public float GetMostExtremeXDeltaFromLocationWithinQueuedAssignments()
    {
        float fX = fieldingManager != null ? fieldingManager.GetCurrentLineOfScrimmage().x : GetWorldLocation().x;
        float fExtreme = 0f;
        if (HasTargetLocation(currentAssignment.type))
        {
            fExtreme = currentAssignment.fXTarget - fX;
        }
        for (int i = 0; i < futureAssignments.Count; i++)
        {
            if (HasTargetLocation(futureAssignments[i].type))
            {
                float fDelta = futureAssignments[i].fXTarget - fX;
                if (Mathf.Abs(fDelta) > Mathf.Abs(fExtreme))
                {
                    fExtreme = fDelta;
                }
            }
        }
        return fExtreme;
    }

    void RebuildAssignmentTargets()
    {
        AssignmentTargets.Clear();
        AssignmentTargets.Add(GetWorldLocation());
        if (HasTargetLocation(currentAssignment.type))
        {
            AssignmentTargets.Add(new Vector3(currentAssignment.fXTarget, 0f, currentAssignment.fZTarget));
        }
        for (int i = 0; i < futureAssignments.Count; i++)
        {
            if (HasTargetLocation(futureAssignments[i].type))
            {
                AssignmentTargets.Add(new Vector3(futureAssignments[i].fXTarget, 0f, futureAssignments[i].fZTarget));
            }
        }
    }

    /// <summary>
    /// True while he covers a zone (or a man within it) for the defense.
    /// </summary>
    public bool IsLiveAssignmentAZoneForDefensePlayer()
    {
        if (!IsDefender())
        {
            return false;
        }
        EAssignmentType type = currentAssignment.type;
        return type == EAssignmentType.CoverFieldZoneRun || type == EAssignmentType.CoverFieldZoneMediumPass || type == EAssignmentType.CoverFieldZoneDeepPass;
    }
    #endregion

    #region play
    /// <summary>
    /// The snap: he starts on his assignments.
    /// </summary>
    public void OnHike(EOffensivePlayType offensivePlayType)
    {
        bHikeHappened = true;
        if (currentAssignment.type == EAssignmentType.None && futureAssignments.Count > 0)
        {
            AdvanceToNextAssignment();
        }
        else
        {
            StartCurrentAssignment();
        }
    }

    /// <summary>
    /// He will catch the ball when it reaches his hands, about fTime seconds from now.
    /// </summary>
    public void ExpectBallIn(float fTime)
    {
        bExpectingBall = true;
        fTimeUntilBallArrives = fTime;
    }

    /// <summary>
    /// True if the trajectory he is on ends at half his top speed or more, so a ball thrown to its
    /// end finds him still running.
    /// </summary>
    public bool WillBeGoingFastWhenBallArrives()
    {
        return FinalMovement.speed >= GetMaxSpeed() * 0.5f;
    }

    /// <summary>
    /// Where his hands will be when his trajectory ends: ahead of him, at catching height.
    /// </summary>
    public Vector3 GetHandsPositionOnTheTrajectoryEnd()
    {
        PlayerMovementInfo end = FinalMovement;
        Vector3 dir = end.dir;
        dir.y = 0f;
        return end.pos + dir.normalized * fHandsReach + Vector3.up * fHandsHeight;
    }

    /// <summary>
    /// The time left on his trajectory if he did not slow down at its end: each braking stretch
    /// counts at the speed it starts with. Example: 10 units at 10 units/s and a 1 unit stop give
    /// 1.1 s instead of about 1.2 s.
    /// </summary>
    public float GetRemainingTrajectoryDurationWithoutDeceleration()
    {
        float fNow = CurrentMovement.time;
        if (trajectory.Count < 2 || fNow >= trajectory[trajectory.Count - 1].time)
        {
            return 0f;
        }
        float fTime = 0f;
        for (int i = 1; i < trajectory.Count; i++)
        {
            PlayerMovementInfo a = trajectory[i - 1];
            PlayerMovementInfo b = trajectory[i];
            if (b.time <= fNow)
            {
                continue;
            }
            float fStart = Mathf.Max(a.time, fNow);
            if (b.speed < a.speed - 0.01f && a.speed > 0.01f)
            {
                float fFractionLeft = (b.time - fStart) / Mathf.Max(b.time - a.time, 0.00001f);
                fTime += (b.pos - a.pos).magnitude * fFractionLeft / a.speed;
            }
            else
            {
                fTime += b.time - fStart;
            }
        }
        return fTime;
    }

    public bool IsFalling()
    {
        return fFallTimeRemaining > 0f;
    }

    public bool IsDown()
    {
        return fDownTimeRemaining > 0f;
    }

    public bool IsBeingBlockedOrKnockedDown()
    {
        return blocker != null || IsFalling() || IsDown();
    }

    /// <summary>
    /// The play is over: he drops what he was doing, slows down and picks how to react from the
    /// play's notable result and his team's morale.
    /// </summary>
    public void CompleteAssignments()
    {
        Vector3 pos = GetWorldLocation();
        futureAssignments.Clear();
        overrideAssignment = null;
        timeRemainingUntilOverrideAssignment = 0f;
        bExpectingBall = false;
        blocker = null;
        currentAssignment = new Assignment(EAssignmentType.None, pos.x, pos.z, EOnFieldOffensivePosition.None);
        bAssignmentStarted = true;
        AssignmentTargets.Clear();
        StopRunningWithLightFriction();

        int iGoodForMe = HowGoodIsEventForMyTeam(notablePlayEvent);
        if (iGoodForMe > 0)
        {
            postPlayAnimation = "Base.Celebrate";
        }
        else if (iGoodForMe < 0 && morale < 0.5f)
        {
            postPlayAnimation = "Base.Dejected";
        }
        else
        {
            postPlayAnimation = "Base.Idle";
        }
    }

    /// <summary>
    /// After the whistle: once he is back on his feet he plays the reaction CompleteAssignments
    /// picked.
    /// </summary>
    public void SwitchToPostPlay()
    {
        bPostPlay = true;
        if (!IsFalling() && !IsDown())
        {
            CrossfadeAnimation(postPlayAnimation);
        }
    }

    /// <summary>
    /// 1 if the result is good for his side, -1 if bad, 0 if neither.
    /// </summary>
    int HowGoodIsEventForMyTeam(EPlayResultEvent playResult)
    {
        int iForOffense = 0;
        switch (playResult)
        {
            case EPlayResultEvent.RunForTouchdown:
            case EPlayResultEvent.PassForTouchdown:
            case EPlayResultEvent.RunForFirstDown:
            case EPlayResultEvent.PassForFirstDown:
            case EPlayResultEvent.RunForTwoPointsSuccessful:
            case EPlayResultEvent.PassForTwoPointsSuccessful:
            case EPlayResultEvent.FumbleRecoveredByOffense:
            case EPlayResultEvent.FieldGoalGood:
                iForOffense = 1;
                break;
            case EPlayResultEvent.Safety:
            case EPlayResultEvent.RunForTwoPointsStopped:
            case EPlayResultEvent.PassForTwoPointsStopped:
            case EPlayResultEvent.DroppedPass:
            case EPlayResultEvent.InterceptionForTouchback:
            case EPlayResultEvent.InterceptionReturned:
            case EPlayResultEvent.DefensiveTouchdown:
            case EPlayResultEvent.FumbleRecoveredByDefense:
            case EPlayResultEvent.Sack:
            case EPlayResultEvent.DriveStopped:
                iForOffense = -1;
                break;
        }
        return IsDefender() ? -iForOffense : iForOffense;
    }
    #endregion

    #region update
    public override void Update()
    {
        base.Update();
        if (!bHikeHappened || bPostPlay)
        {
            return;
        }

        float fDeltaTime = Time.deltaTime;
        UpdateBallExpectation(fDeltaTime);
        if (UpdateFallingAndBlocking(fDeltaTime))
        {
            return;
        }

        if (overrideAssignment != null && timeRemainingUntilOverrideAssignment > 0f)
        {
            timeRemainingUntilOverrideAssignment -= fDeltaTime;
            if (timeRemainingUntilOverrideAssignment <= 0f)
            {
                ApplyOverride();
            }
        }

        if (!bAssignmentStarted)
        {
            StartCurrentAssignment();
        }
        UpdateCurrentAssignment(fDeltaTime);
    }

    /// <summary>
    /// Catches the expected ball once it is due and within reach, then heads upfield with it.
    /// </summary>
    void UpdateBallExpectation(float fDeltaTime)
    {
        if (!bExpectingBall || fieldingManager == null)
        {
            return;
        }
        Ball ball = fieldingManager.Ball;
        if (ball.Owner == this)
        {
            bExpectingBall = false;
            return;
        }
        fTimeUntilBallArrives -= fDeltaTime;
        if (fTimeUntilBallArrives > 0f)
        {
            return;
        }
        Vector3 hands = GetWorldLocation() + Vector3.up * fHandsHeight;
        if (!ball.HasBeenCaught() && (ball.CurrentPosition() - hands).magnitude <= fCatchRadius)
        {
            bExpectingBall = false;
            ball.Catch(BallCarryingPoint != null ? BallCarryingPoint : transform, this);
            OnBallCaught();
        }
        else if (fTimeUntilBallArrives < -fMissedBallTime)
        {
            bExpectingBall = false;
        }
    }

    /// <summary>
    /// A quarterback keeps to his plan; anyone else goes on to his run toward the goal if one is
    /// queued, or starts one.
    /// </summary>
    void OnBallCaught()
    {
        if (onFieldOffensivePosition == EOnFieldOffensivePosition.QB || IsRunTowardGoal(currentAssignment.type))
        {
            return;
        }
        for (int i = 0; i < futureAssignments.Count; i++)
        {
            if (IsRunTowardGoal(futureAssignments[i].type))
            {
                futureAssignments.RemoveRange(0, i);
                AdvanceToNextAssignment();
                return;
            }
        }
        OverrideAssignmentAfterDelay(EAssignmentType.RunTowardEndZone, 0f);
    }

    /// <summary>
    /// Runs down a fall, time on the ground and a block; true while any of them keeps him from
    /// his assignment. A defender with blockable time left is held by an opponent he runs into.
    /// </summary>
    bool UpdateFallingAndBlocking(float fDeltaTime)
    {
        if (fFallTimeRemaining > 0f)
        {
            fFallTimeRemaining -= fDeltaTime;
            if (fFallTimeRemaining <= 0f)
            {
                fDownTimeRemaining = fTimeDownAfterDive;
                PlayAnimation("Base.Down");
            }
            return true;
        }
        if (fDownTimeRemaining > 0f)
        {
            fDownTimeRemaining -= fDeltaTime;
            if (fDownTimeRemaining <= 0f)
            {
                PlayAnimation("Base.Idle");
                bAssignmentStarted = false;
            }
            return true;
        }

        if (blocker != null)
        {
            ftimeDuringWhichICanBeBlocked -= fDeltaTime;
            if (ftimeDuringWhichICanBeBlocked > 0f && fieldingManager.Ball.Owner != blocker)
            {
                return true;
            }
            ftimeDuringWhichICanBeBlocked = 0f;
            blocker = null;
            bAssignmentStarted = false;
            return false;
        }

        if (IsDefender() && ftimeDuringWhichICanBeBlocked > 0f && fieldingManager != null && fieldingManager.OffensivePlayers != null)
        {
            Vector3 pos = GetWorldLocation();
            List<FootballPlayer> offense = fieldingManager.OffensivePlayers;
            for (int i = 0; i < offense.Count; i++)
            {
                FootballPlayer p = offense[i];
                if (p != null && p != fieldingManager.Ball.Owner && !p.bExpectingBall && (p.GetWorldLocation() - pos).magnitude < fBlockContactDistance)
                {
                    blocker = p;
                    StopImmediately();
                    CrossfadeAnimation("Base.Blocked");
                    return true;
                }
            }
        }
        return false;
    }

    void StartCurrentAssignment()
    {
        bAssignmentStarted = true;
        bBallReleased = false;
        fAssignmentTime = 0f;
        fReplanTimer = 0f;

        Vector3 target = new Vector3(currentAssignment.fXTarget, 0f, currentAssignment.fZTarget);
        switch (currentAssignment.type)
        {
            case EAssignmentType.None:
            case EAssignmentType.Delay:
                StopRunning();
                currentAssignment.fXTarget = FinalMovement.pos.x;
                currentAssignment.fZTarget = FinalMovement.pos.z;
                break;

            case EAssignmentType.RunToLocation:
                SetFacing(FacingState.FaceRunDirection);
                ClearTrajectory();
                QueueRunTo(target, false);
                break;

            case EAssignmentType.RunToLocationAndStop:
                SetFacing(FacingState.FaceRunDirection);
                ClearTrajectory();
                QueueRunTo(target, true);
                break;

            case EAssignmentType.RunToLocationWithFastAccel:
            case EAssignmentType.BreakOnPassedBall:
                SetFacing(FacingState.FaceRunDirection);
                ClearTrajectory();
                QueueRunTo(target, true, GetMaxSpeed(), GetAccel() * 2.0f);
                break;

            case EAssignmentType.GetToPointInTime:
                {
                    // The speed that covers the distance in the given time, at most his top speed;
                    // he does not stop at the spot.
                    SetFacing(FacingState.FaceRunDirection);
                    ClearTrajectory();
                    float fDistance = (target - GetWorldLocation()).magnitude;
                    float fSpeed = fDistance / Mathf.Max(currentAssignment.fDuration, 0.05f);
                    QueueRunTo(target, false, Mathf.Min(fSpeed, GetMaxSpeed()));
                    break;
                }

            case EAssignmentType.WavingImOpen:
                StopRunning();
                CrossfadeAnimation("Base.WavingImOpen");
                break;

            case EAssignmentType.PassBallToPoint:
                StopRunning();
                SetFacing(target, 0.1f);
                CrossfadeAnimation("Base.Pass", 0.1f);
                break;

            case EAssignmentType.PitchBallToRunner:
                StopRunning();
                break;

            case EAssignmentType.QBRunWithBall:
            case EAssignmentType.RunTowardEndZone:
            case EAssignmentType.RunTowardGoalAtLeftAngle:
            case EAssignmentType.RunTowardGoalAtRightAngle:
            case EAssignmentType.RunTowardGoalAtStraightAngle:
            case EAssignmentType.TackleBallCarrier:
                SetFacing(FacingState.FaceRunDirection);
                ClearTrajectory();
                break;

            case EAssignmentType.CoverFieldZoneRun:
            case EAssignmentType.CoverFieldZoneMediumPass:
            case EAssignmentType.CoverFieldZoneDeepPass:
                ClearTrajectory();
                QueueRunTo(target, true);
                break;
        }
    }

    void UpdateCurrentAssignment(float fDeltaTime)
    {
        fAssignmentTime += fDeltaTime;
        fReplanTimer -= fDeltaTime;

        switch (currentAssignment.type)
        {
            case EAssignmentType.Delay:
                if (fAssignmentTime >= currentAssignment.fDuration)
                {
                    AdvanceToNextAssignment();
                }
                break;

            case EAssignmentType.None:
            case EAssignmentType.WavingImOpen:
                if (futureAssignments.Count > 0)
                {
                    AdvanceToNextAssignment();
                }
                break;

            case EAssignmentType.RunToLocation:
            case EAssignmentType.RunToLocationAndStop:
            case EAssignmentType.RunToLocationWithFastAccel:
            case EAssignmentType.GetToPointInTime:
            case EAssignmentType.BreakOnPassedBall:
                if (GetRemainingTrajectoryDuration() <= 0f && (currentAssignment.type != EAssignmentType.BreakOnPassedBall || futureAssignments.Count > 0))
                {
                    AdvanceToNextAssignment();
                }
                break;

            case EAssignmentType.PassBallToPoint:
                UpdatePass();
                break;

            case EAssignmentType.PitchBallToRunner:
                UpdatePitch(fDeltaTime);
                break;

            case EAssignmentType.QBRunWithBall:
            case EAssignmentType.RunTowardEndZone:
                RunTowardGoal(0f);
                break;
            case EAssignmentType.RunTowardGoalAtLeftAngle:
                RunTowardGoal(-fRunAngle);
                break;
            case EAssignmentType.RunTowardGoalAtRightAngle:
                RunTowardGoal(fRunAngle);
                break;
            case EAssignmentType.RunTowardGoalAtStraightAngle:
                RunTowardGoal(0f);
                break;

            case EAssignmentType.TackleBallCarrier:
                UpdateTackleBallCarrier();
                break;

            case EAssignmentType.CoverFieldZoneRun:
            case EAssignmentType.CoverFieldZoneMediumPass:
            case EAssignmentType.CoverFieldZoneDeepPass:
                UpdateCoverage();
                break;
        }
    }

    /// <summary>
    /// Releases the ball toward the target once the throwing motion is done; the flight takes the
    /// rest of the assignment's duration.
    /// </summary>
    void UpdatePass()
    {
        if (!bBallReleased && fAssignmentTime >= fPassReleaseDelay && fieldingManager != null)
        {
            bBallReleased = true;
            Ball ball = fieldingManager.Ball;
            if (ball.Owner == this)
            {
                Vector3 target = new Vector3(currentAssignment.fXTarget, fHandsHeight, currentAssignment.fZTarget);
                float fFlightTime = Mathf.Max(currentAssignment.fDuration - fPassReleaseDelay, fPassReleaseDelay);
                ball.Launch(ball.CurrentPosition(), target, fFlightTime);
            }
        }
        if (bBallReleased)
        {
            AdvanceToNextAssignment();
        }
    }

    /// <summary>
    /// Once he has the ball, pitches it after a short motion to where the runner will be when it
    /// gets there, and tells the runner to expect it.
    /// </summary>
    void UpdatePitch(float fDeltaTime)
    {
        if (fieldingManager == null)
        {
            return;
        }
        Ball ball = fieldingManager.Ball;
        if (ball.Owner != this)
        {
            fAssignmentTime = 0f;
            return;
        }
        if (fAssignmentTime < fPitchReleaseDelay)
        {
            return;
        }
        FootballPlayer runner = fieldingManager.GetOffensivePlayerForOnFieldPosition(currentAssignment.offPosAssignment);
        if (runner != null)
        {
            float fTime = (runner.GetWorldLocation() - GetWorldLocation()).magnitude / fPitchVelocity;
            Vector3 target = runner.GetPositionAfterTime(fTime);
            target.y = fHandsHeight;
            fTime = Mathf.Max((target - ball.CurrentPosition()).magnitude / fPitchVelocity, 0.05f);
            ball.Launch(ball.CurrentPosition(), target, fTime);
            runner.ExpectBallIn(fTime);
            CrossfadeAnimation("Base.Pitch", 0.1f);
        }
        AdvanceToNextAssignment();
    }

    /// <summary>
    /// Heads for the goal he attacks, turned by fAngle degrees (negative to his left when he runs
    /// toward increasing z); near a sideline he runs straight.
    /// </summary>
    void RunTowardGoal(float fAngle)
    {
        Vector3 pos = GetWorldLocation();
        if (pos.x < fSidelineRunMargin || pos.x > fFieldWidth - fSidelineRunMargin)
        {
            fAngle = 0f;
        }
        Vector3 dir = Quaternion.AngleAxis(fAngle, Vector3.up) * TowardOwnGoalToAttack();
        RunInGeneralDirection(pos + dir * 100f);
    }

    /// <summary>
    /// Chases the ball carrier (or a loose ball), aiming where the carrier will be, and dives when
    /// close. A carrier from his own team is not chased.
    /// </summary>
    void UpdateTackleBallCarrier()
    {
        if (fieldingManager == null)
        {
            return;
        }
        Ball ball = fieldingManager.Ball;
        FootballPlayer carrier = ball.Owner;
        Vector3 pos = GetWorldLocation();
        Vector3 aim;
        if (carrier == null)
        {
            aim = ball.CurrentPosition();
        }
        else if (carrier.IsDefender() == IsDefender())
        {
            StopImmediately();
            return;
        }
        else
        {
            Vector3 carrierPos = carrier.GetWorldLocation();
            if ((carrierPos - pos).magnitude < fDiveDistance)
            {
                Vector3 dir = carrierPos - pos;
                dir.y = 0f;
                ClearTrajectory();
                QueueJumpAndFall(dir.normalized, GetCurrentSpeed() + 1.0f, fDiveDuration);
                CrossfadeAnimation("Base.Dive", 0.1f);
                fFallTimeRemaining = GetRemainingTrajectoryDuration();
                return;
            }
            float fTime = Mathf.Min(GetApproximateTimeToTarget(carrierPos), 1.0f);
            aim = carrier.GetPositionAfterTime(fTime);
        }
        aim.y = 0f;
        RunInGeneralDirection(aim);
    }

    /// <summary>
    /// Holds the zone: with a man to cover he stays a step deeper than that receiver, otherwise
    /// he leans from the zone's center toward the nearest receiver inside the zone.
    /// </summary>
    void UpdateCoverage()
    {
        if (fReplanTimer > 0f || fieldingManager == null || fieldingManager.OffensivePlayers == null)
        {
            return;
        }
        fReplanTimer = fReplanInterval;

        Vector3 center = new Vector3(currentAssignment.fXTarget, 0f, currentAssignment.fZTarget);
        Vector3 target = center;
        if (currentAssignment.offPosAssignment != EOnFieldOffensivePosition.None)
        {
            FootballPlayer man = fieldingManager.GetOffensivePlayerForOnFieldPosition(currentAssignment.offPosAssignment);
            if (man != null)
            {
                target = man.GetPositionAfterTime(fReplanInterval) - TowardOwnGoalToAttack() * fManCoverageCushion;
            }
        }
        else
        {
            float fRadius = GetZoneRadius(currentAssignment.type);
            FootballPlayer nearest = null;
            float fNearest = fRadius;
            List<FootballPlayer> offense = fieldingManager.OffensivePlayers;
            for (int i = 0; i < offense.Count; i++)
            {
                FootballPlayer p = offense[i];
                if (p == null || p.onFieldOffensivePosition < EOnFieldOffensivePosition.FirstEligibleReceiver || p.onFieldOffensivePosition > EOnFieldOffensivePosition.LastEligibleReceiver)
                {
                    continue;
                }
                float fDistance = (p.GetWorldLocation() - center).magnitude;
                if (fDistance < fNearest)
                {
                    fNearest = fDistance;
                    nearest = p;
                }
            }
            if (nearest != null)
            {
                target = Vector3.Lerp(center, nearest.GetWorldLocation(), 0.6f);
            }
        }
        target.y = 0f;

        Vector3 ballPos = fieldingManager.Ball.CurrentPosition();
        if ((target - FinalMovement.pos).magnitude > 0.5f)
        {
            ClearTrajectory();
            QueueRunTo(target, true);
        }
        SetFacing(ballPos, fReplanInterval);
    }

    static float GetZoneRadius(EAssignmentType zoneType)
    {
        switch (zoneType)
        {
            case EAssignmentType.CoverFieldZoneDeepPass:
                return 12.0f;
            case EAssignmentType.CoverFieldZoneMediumPass:
                return 8.0f;
            default:
                return 5.0f;
        }
    }
    #endregion
}
