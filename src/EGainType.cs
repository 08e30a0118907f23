/// <summary>
/// How a play is expected to go for the offense compared with a typical play of its kind.
/// </summary>
public enum EGainType
{
    BelowAverage,
    Average,
    AboveAverage
}
