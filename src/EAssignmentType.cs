/// <summary>
/// What an on-field player is doing. A FootballPlayer works through a queue of these; targets are
/// field x and z, and the CoverFieldZone types hold a zone around their target, following the
/// receiver named by the assignment when there is one (man coverage).
/// </summary>
public enum EAssignmentType
{
    None,
    Delay,
    RunToLocation,
    RunToLocationAndStop,
    RunToLocationWithFastAccel,
    GetToPointInTime,
    WavingImOpen,
    PassBallToPoint,
    PitchBallToRunner,
    QBRunWithBall,
    RunTowardEndZone,
    RunTowardGoalAtLeftAngle,
    RunTowardGoalAtRightAngle,
    RunTowardGoalAtStraightAngle,
    TackleBallCarrier,
    BreakOnPassedBall,
    CoverFieldZoneRun,
    CoverFieldZoneMediumPass,
    CoverFieldZoneDeepPass
}
