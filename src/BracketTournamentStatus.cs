/// <summary>
/// Where the local user stands in their bracket tournament.
/// </summary>
public static class BracketTournamentStatus
{
    /// <summary>
    /// NotInTournament with no tournament or a finished one (lost, or the reward collected);
    /// ReadyToCollectReward once all rounds are won; else NeedGameCreated or GameInProgress as the
    /// current round has a game.
    /// </summary>
    public static EBracketTournamentStatus GetBracketTournamentStatus()
    {
        BracketTournamentData data = AppManager.Instance.UserData.BracketTournamentData;
        if (data == null || data.BracketTournamentId == null || data.Complete)
        {
            return EBracketTournamentStatus.NotInTournament;
        }
        if (data.RoundIndex >= BracketTournamentData.Rounds)
        {
            return EBracketTournamentStatus.ReadyToCollectReward;
        }
        BracketTournamentRoundData round = data.GetRoundDataFromIndex(data.RoundIndex);
        if (round == null || round.GameID == "-1")
        {
            return EBracketTournamentStatus.NeedGameCreated;
        }
        return EBracketTournamentStatus.GameInProgress;
    }
}
