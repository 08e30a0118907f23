/// <summary>
/// Defensive stats the best-list loading dialog can pick at random, keyed after the offensive ones
/// (12 to 15), so the two enums together number the pick list 0 to 15 without gaps.
/// </summary>
public enum TopStatRangeByDefense
{
    DEFENSE_TACKLE_MIN = 12,
    DEFENSE_SACKS_MIN,
    DEFENSE_INTERCEPTION_MIN,
    DEFENSE_FF_MIN
}
