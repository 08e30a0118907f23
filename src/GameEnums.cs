/// <summary>
/// Enumerations for the football game: ball reactions, roster slots, run plays, stamina, stances,
/// coaching upgrades, ad placement, and match and event states.
/// </summary>
public enum EReactionToBall
{
  DoNotCare,
  TryToCatchButMiss,
  TryToCatchAndTip,
  TryToCatchAndBatDown,
  Catch,
  GreatCatch
};

public enum ERosterPositionType
{
  /// <summary>
  /// First and QB both equal 0, so First is another name for QB.
  /// </summary>
  First,
  QB = 0,
  RB,
  WR1,
  WR2,
  Flex,
  TE1,
  OL1,
  OL2,
  OL3,
  FB,
  TE2,
  DL1,
  DL2,
  LB1,
  LB2,
  LB3,
  DB1,
  DB2,
  DB3,
  DB4,
  K,
  P,
  KR,
  Inactive,
  /// <summary>
  /// Count follows Inactive (23), so it is 24, the number of slots from QB through Inactive.
  /// </summary>
  Count
};

public enum ERunType
{
  UpMiddle,
  OffLeftTackle,
  OffRightTackle,
  DumpOff,
  SneakOrQBKnee,
  /// <summary>
  /// Max is 5, one past the last run type.
  /// </summary>
  Max
};

public enum ESkinTone
{
  Dark,
  Medium,
  Light
};

public enum EStaminaStatusType
{
  Strong,
  Tiring,
  Gassed,
  Exhausted,
  /// <summary>
  /// Max is 4, the number of stamina states.
  /// </summary>
  Max
};

public enum EStanceType
{
  Lineman,
  GeneralReady,
  WideReceiverReady,
  QBUnderCenter,
  QBShotgun,
  Max
};

public enum EUpgradeCategory
{
  OffensiveCoordinator,
  DefensiveCoordinator,
  QBCoach,
  RBCoach,
  WRCoach,
  OLCoach,
  DLCoach,
  LBCoach,
  DBCoach,
  SpecialTeamsCoach,
  /// <summary>
  /// Count is 10, the number of coach categories.
  /// </summary>
  Count
};

public enum IAPEngagementType
{
  NONE,
  OVERLAY,
  END_CARD,
  AUTOMATIC
};

public enum MatchType
{
  Friend,
  RandomOpponent,
  Rematch,
  Simulation,
  PlayoffSimulation,
  Tutorial,
  TournamentSimulation,
  LeagueSimulation,
  PrimeEventSimulation,
  ShortSimulation,
  CollegeOT
};

public enum MoPubAdPosition
{
  TopLeft,
  TopCenter,
  TopRight,
  Centered,
  BottomLeft,
  BottomCenter,
  BottomRight
};

public enum MoPubLocationAwareness
{
  TRUNCATED,
  DISABLED,
  NORMAL
};

public enum PositionUnit
{
  BACKFIELD,
  RECEIVERS,
  OLINE,
  DLINE,
  LINEBACKERS,
  DBACKS,
  SPECIAL
};

public enum PostGameLeaderType
{
  PASSING,
  RUSHING,
  RECEIVING,
  TACKLING
};

public enum PrimeEventState
{
  None,
  SpringTraining,
  Started,
  Finished,
  RewardCollected
};

public enum StadiumTurf
{
  Default,
  Turf1,
  Turf2,
  Turf3,
  Turf4,
  Turf5
};

public enum VideoRewardType
{
  Gold,
  Tournament,
  Prime,
  Energy
};
