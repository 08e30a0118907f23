/// <summary>
/// States a play can be in, such as a hike or pass in the air, a carry, a fumble, a kick or a
/// score. None is -1, so ShotgunHikeInAir, which has no explicit value, is 0.
/// </summary>
public enum EPlayState : int
{
  None = -1,

  ShotgunHikeInAir,

  QBHasBallBehindLineOfScrimmage,
  QBInPassingMotion,
  PassInAir,

  QBInPitchingMotion,
  PitchInAir,

  QBTryingToHandoff,
  PlayerRunningWithBall,

  PassBattedDown,
  PassIncomplete,

  PlayerTackled,
  QBSacked,

  FumbleLoose,
  FumbleRecoveredDefenseButPlayNotOverYet,
  FumbleRecoveredOffenseButPlayNotOverYet,
  FumbleRecoveredByDefense,
  FumbleRecoveredByOffense,

  RunnerOutOfBounds,

  Touchdown, //runner in the endzone for touchdown

  Punting,

  FGAttempt,
  FGAttemptGood,
  FGAttemptMissed,

  OnsideKickAttempt,

  KickingOff,
  InterceptedForTouchback,
  InterceptionReturn,
  DefensiveTouchdown,
};
