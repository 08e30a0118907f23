/// <summary>
/// The regions only group the source. Numbering runs on implicitly from Arm = 0 to Return = 21, so
/// inserting a rating anywhere shifts every later value.
/// </summary>
public enum EPlayerRatingType
{
  #region Skills
  Arm = 0, //for Quarterbacks, used in passing
  Vision, //for QB / RB / WR, used in scrambles / broken tackles / return set blocking
  Scramble, //for QB, used in scrambling
  Speed, //for QB / RB / WR, used in running and scrambling
  Catching, //for WR / TE, used in catches
  Durability, //Used in recovering energy across games
  #endregion

  #region Blocking
  PassReceiverDeep, //for WR TE
  PassReceiverShort, //for WR TE
  RunBlock, //for OL, used for run blocking
  PassBlock, //for OL, used during pass blocking
  #endregion

  #region DefenseRatings
  Discipline, //for DL / LB / DB, used to minimize fakeout recovery time
  StopRun, //for DL / LB, used to fill running lanes
  PassRush, //for DL / LB, used to sack
  PassCover, //for LB / DB, used to cover receivers
  Blitz, //for LB / DB, used to break run blocks and delay the ball
  DefensiveHands, //for anyone, used to intercept
  #endregion

  #region KickingRatings
  /// <summary>
  /// StandardFG and LongFG split field goal distance at 40 with no overlap: a 39 uses StandardFG
  /// and a 40 uses LongFG.
  /// </summary>
  StandardFG, //for K, used to kick field goals for < 40
  LongFG, //for K, used to kick field goals for >= 40
  Kickoff, //for K, used to kick off
  Punt, //for P, used to punt
  PuntInside20, //for P, used to punt when close to own goal line (< 20)
  #endregion

  #region ReturnRatings
  Return, //for anyone, used to return punts/kickoffs/interceptions/recoveries
  #endregion
};
