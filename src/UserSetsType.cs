/// <summary>
/// Where a user's set came from: a configured (predefined) set, one generated at random for the
/// team rating, one generated around a favourite player, or a plain set.
/// </summary>
public enum UserSetsType
{
    Set,
    Predefined,
    DynamicRandom,
    DynamicFavourite
}
