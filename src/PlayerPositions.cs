using Zenmetor.Localization;

/// <summary>
/// Texts and groups of the player positions.
/// </summary>
public static class PlayerPositions
{
    /// <summary>
    /// The position's localized abbreviation ("QB", "WR", ...); empty for None or a mask of
    /// several positions.
    /// </summary>
    public static string Abbr(EPlayerPosition position)
    {
        switch (position)
        {
            case EPlayerPosition.QB:
            case EPlayerPosition.RB:
            case EPlayerPosition.WR:
            case EPlayerPosition.TE:
            case EPlayerPosition.OL:
            case EPlayerPosition.DL:
            case EPlayerPosition.LB:
            case EPlayerPosition.DB:
            case EPlayerPosition.K:
            case EPlayerPosition.P:
                return Strings.GetString(position.ToString());
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Whether the position plays on offense (QB, RB, WR, TE, OL); kickers and punters do not.
    /// </summary>
    public static bool IsOffense(EPlayerPosition position)
    {
        const EPlayerPosition offense = EPlayerPosition.QB | EPlayerPosition.RB | EPlayerPosition.WR | EPlayerPosition.TE | EPlayerPosition.OL;
        return position != EPlayerPosition.None && (position & ~offense) == 0;
    }
}
