/// <summary>
/// The period a leaderboard ranks over.
/// </summary>
public enum ELeaderboardScope
{
    DAILY,
    WEEKLY,
    ALL_TIME
}
