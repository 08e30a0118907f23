public enum EOverrideStandardPlay
{
  /// <summary>
  /// Override values are 1 to 3, so 0 means use the standard play.
  /// </summary>
  None = 0, //no play is actually considered StandardPlay.None, so this will not be used in testing for override standard play, or for hiking a play
  Kickoff,
  OnsideKick,
  TwoPointConversion,
};
