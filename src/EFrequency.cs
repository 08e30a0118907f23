/// <summary>
/// How often a gameplan calls something (designed QB runs, blitzes); Average is the default.
/// </summary>
public enum EFrequency
{
    Average,
    None,
    Lots,
    Extreme
}
