/// <summary>
/// Values run 0 to 3 in the order a tournament round moves through them.
/// </summary>
public enum EBracketTournamentStatus
{
  NotInTournament = 0,
  NeedGameCreated, //ready to pick home/away, but can choose not to play and forfeit, whether or not we have an opponent
  GameInProgress, //will be in this status once you pick home or away or forfeit
  ReadyToCollectReward,
}
