/// <summary>
/// The tabs of the in-game stats header, by index. The in-game stats dialog's tab numbers follow
/// the same order.
/// </summary>
public enum EStatsType
{
    YourOffense,
    YourDefense,
    TheirOffense,
    TheirDefense,
    Teams
}
