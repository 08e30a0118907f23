using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// A league the user has joined, as the server lists it: its type (a LeagueConfig) and every
/// member's entry. It starts once TotalUsers members have joined and then runs for the type's time
/// limit; each member plays one home game against every other member, and the home side wins a
/// tie. It is complete when every home game is played or the time is up.
/// </summary>
public class LeagueData
{
    public string LeagueId { get; set; }
    public string LeagueTypeId { get; set; }

    /// <summary>
    /// The members' entries in the order they joined.
    /// </summary>
    public List<LeagueUserData> Users = new List<LeagueUserData>();

    /// <summary>
    /// League chat messages the user has not read yet.
    /// </summary>
    public long UnreadMessageCount { get; set; }

    LeagueConfig Config
    {
        get { return AppManager.Instance.Configuration.LeagueConfigs.GetByID(LeagueTypeId); }
    }

    public bool LeagueStarted
    {
        get { return Config != null && Users.Count >= Config.TotalUsers; }
    }

    /// <summary>
    /// The time limit counted from when the last member joined (the league's start).
    /// </summary>
    public DateTime ExpirationDateTime
    {
        get
        {
            DateTime start = Users.Count == 0 ? DateTime.MinValue : Users.Max(u => u.JoinedLeagueTime);
            return Config == null ? start : start.AddHours(Config.TimeLimitInHours);
        }
    }

    public LeagueUserData GetLeagueUserDataForID(string userID)
    {
        return Users.Find(u => u.ID == userID);
    }

    /// <summary>
    /// The local user has played a home game against every other member.
    /// </summary>
    public bool HasUserFinishedAllHomeGames()
    {
        return LeagueStarted && HasFinishedHomeGames(GetLeagueUserDataForID(AppManager.Instance.UserData.ID));
    }

    bool HasFinishedHomeGames(LeagueUserData member)
    {
        return member != null && member.LeagueGameProgressionDataList != null && member.LeagueGameProgressionDataList.Count >= Users.Count - 1;
    }

    public bool IsLeagueComplete()
    {
        return LeagueStarted && (Users.All(HasFinishedHomeGames) || AppManager.Instance.CurrentDateTime() >= ExpirationDateTime);
    }

    public ELeagueStatus GetStatus()
    {
        if (!LeagueStarted)
        {
            return ELeagueStatus.WaitingForOthersToJoin;
        }
        if (IsLeagueComplete())
        {
            LeagueUserData me = GetLeagueUserDataForID(AppManager.Instance.UserData.ID);
            return me != null && me.RewardCollected ? ELeagueStatus.Done : ELeagueStatus.WaitingToCollectReward;
        }
        return HasUserFinishedAllHomeGames() ? ELeagueStatus.WaitingForRemainingResults : ELeagueStatus.InProgress;
    }

    /// <summary>
    /// A member may leave a league that has not started, within the configured time after joining.
    /// </summary>
    public bool IsWithdrawAllowed()
    {
        LeagueUserData me = GetLeagueUserDataForID(AppManager.Instance.UserData.ID);
        return me != null && !LeagueStarted
            && AppManager.Instance.CurrentDateTime() < me.JoinedLeagueTime.AddSeconds(AppManager.Instance.Configuration.LeagueConfigs.WithdrawTimeSec);
    }

    /// <summary>
    /// The standings: every member's record from all home games played, the best record (wins
    /// less losses, that is fewest games behind) first, then most wins, then joining order.
    /// </summary>
    public List<LeagueScoreboardUser> GetScoreboardData()
    {
        Dictionary<string, int> wins = Users.ToDictionary(u => u.ID, u => 0);
        Dictionary<string, int> losses = Users.ToDictionary(u => u.ID, u => 0);
        foreach (LeagueUserData member in Users)
        {
            foreach (LeagueGameProgressionData game in member.LeagueGameProgressionDataList ?? new List<LeagueGameProgressionData>())
            {
                string winner = game.UserFinalScore >= game.OpponentFinalScore ? member.ID : game.OpponentId;
                string loser = winner == member.ID ? game.OpponentId : member.ID;
                if (wins.ContainsKey(winner) && losses.ContainsKey(loser))
                {
                    wins[winner]++;
                    losses[loser]++;
                }
            }
        }

        List<LeagueScoreboardUser> board = Users.Select(u => new LeagueScoreboardUser { ID = u.ID, Name = u.Name, iWins = wins[u.ID], iLosses = losses[u.ID] })
            .OrderByDescending(s => s.iWins - s.iLosses).ThenByDescending(s => s.iWins).ToList();
        foreach (LeagueScoreboardUser row in board)
        {
            row.PctToDisplay = Percentage(row).ToString(".000", CultureInfo.InvariantCulture);
            double behind = ((board[0].iWins - row.iWins) + (row.iLosses - board[0].iLosses)) / 2.0;
            row.GamesBack = row == board[0] ? "-" : behind.ToString("0.#", CultureInfo.InvariantCulture);
        }
        return board;
    }

    static double Percentage(LeagueScoreboardUser row)
    {
        return row.iWins + row.iLosses == 0 ? 0.0 : (double)row.iWins / (row.iWins + row.iLosses);
    }

    public LeagueScoreboardUser GetScoreboardForCurrentUser()
    {
        return GetScoreboardData().Find(row => row.ID == AppManager.Instance.UserData.ID);
    }

    /// <summary>
    /// The local user's place in the standings, 0 for first (-1 when not a member).
    /// </summary>
    public int GetUserStanding()
    {
        return GetScoreboardData().FindIndex(row => row.ID == AppManager.Instance.UserData.ID);
    }

    public int GetUsersInStartedLeague()
    {
        return Users.Count;
    }

    /// <summary>
    /// Another member has the same record as the local user, so a tiebreak decided their places.
    /// </summary>
    public bool ShouldShowTiebreakerMessage()
    {
        List<LeagueScoreboardUser> board = GetScoreboardData();
        LeagueScoreboardUser me = board.Find(row => row.ID == AppManager.Instance.UserData.ID);
        return me != null && board.Exists(row => row != me && row.iWins == me.iWins && row.iLosses == me.iLosses);
    }
}
