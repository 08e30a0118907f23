/// <summary>
/// A defense's strategy for the turn. Vary picks one of the first five by the game clock, so those
/// five must stay first.
/// </summary>
public enum EDefensiveStrategy
{
    LookRun,
    Balanced,
    LookPass,
    BlitzOften,
    Prevent,
    Vary
}
