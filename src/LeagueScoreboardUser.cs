/// <summary>
/// One row of a league's standings: the member, their record, winning percentage (".750") and
/// games behind the leader ("-" for the leader).
/// </summary>
public class LeagueScoreboardUser
{
    public string ID { get; set; }
    public string Name { get; set; }
    public int iWins { get; set; }
    public int iLosses { get; set; }
    public string PctToDisplay { get; set; }
    public string GamesBack { get; set; }
}
