/// <summary>
/// League stages, from waiting for others to join through to Done.
/// </summary>
public enum ELeagueStatus
{
  WaitingForOthersToJoin = 0,
  InProgress,
  WaitingForRemainingResults,
  WaitingToCollectReward,
  Done,
}
