/// <summary>
/// How the defense lines up. The order must match the tables FieldingManager builds in its static
/// constructor, because InitDefenseLocations indexes them by (int)defensiveFormation.
/// </summary>
public enum EDefensiveFormation
{
    StraightUp,
    StopRun,
    StopQuickPass,
    StopDownfieldPass,
    Blitz,

    /// <summary>
    /// Nickel is another name for StopDownfieldPass, whose table drops the MLB deep as a fifth back.
    /// </summary>
    Nickel = StopDownfieldPass
}
