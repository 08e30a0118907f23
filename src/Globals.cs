/// <summary>
/// Switches shared by the whole game.
/// </summary>
public static class Globals
{
    /// <summary>
    /// Whether the scripts draw their editor gizmos (paths, control points).
    /// </summary>
    public static bool sDrawGizmos = true;
}
