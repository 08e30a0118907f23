/// <summary>
/// Offensive stats the best-list loading dialog can pick at random. The values are the keys 0 to
/// 11 of its pick list; TopStatRangeByDefense continues from 12.
/// </summary>
public enum TopStatRangeByOffense
{
    RUSH_ATTEMPT_MIN = 0,
    RUSH_YARDS_MIN,
    RUSH_YARDS_PER_ATTEMPT_MIN,
    RUSH_TD_MIN,
    RUSH_LONGEST_PLAY_MIN,
    REC_RECEPTIONS_MIN,
    REC_YARDS_MIN,
    REC_YARDS_PER_CATCH_MIN,
    REC_TD_MIN,
    REC_LONGEST_PLAY_MIN,
    SCORING_TD_MIN,
    SCORING_PTS_MIN
}
