/// <summary>
/// Where a user's set came from: a configured (predefined) set, one generated at random for the
/// team rating, one generated around a favourite player, or a plain set.
/// </summary>
public enum UserSetsType
{
    Predefined,
    /// <summary>The sets menu's name for a predefined set.</summary>
    Set = Predefined,
    DynamicRandom,
    DynamicFavourite
}
