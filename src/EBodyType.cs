/// <summary>
/// A player's build; the player model prefabs are kept in an array indexed by it.
/// </summary>
public enum EBodyType
{
    Average,
    Skinny,
    Thin,
    Heavy,
    Fat
}
