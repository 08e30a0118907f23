/// <summary>
/// Currency kinds, where HARD is zero and SOFT follows as one.
/// </summary>
public enum ECurrencyType
{
  HARD = 0,
  SOFT,
}
