/// <summary>
/// The tabs of the in-game stats dialog, in the order of EStatsType, whose values the header hands
/// to the dialog as its active tab.
/// </summary>
public enum TG_STATS_DISPLAY_TABS
{
    YOUR_PASSING,
    YOUR_DEFENSE,
    OPPONENT_PASSING,
    OPPONENT_DEFENSE,
    TEAM
}
