/// <summary>
/// Which period of a leaderboard to read: the one running now or the one before it.
/// </summary>
public enum ELeaderboardRecency
{
    CURRENT,
    PREVIOUS
}
