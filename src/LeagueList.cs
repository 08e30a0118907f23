using System.Collections.Generic;

/// <summary>
/// The leagues the user is in, as last listed by the server.
/// </summary>
public class LeagueList
{
    readonly List<LeagueData> items = new List<LeagueData>();

    public void Add(LeagueData league)
    {
        items.Add(league);
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// The league with that ID, or null.
    /// </summary>
    public LeagueData Get(string leagueID)
    {
        return items.Find(league => league.LeagueId == leagueID);
    }

    public List<LeagueData> ToList()
    {
        return new List<LeagueData>(items);
    }

    /// <summary>
    /// The user has joined a league of that type that is still gathering its members.
    /// </summary>
    public bool IsWaitingForLeagueWithTypeToStart(string leagueTypeID)
    {
        return items.Exists(league => league.LeagueTypeId == leagueTypeID && !league.LeagueStarted);
    }
}
