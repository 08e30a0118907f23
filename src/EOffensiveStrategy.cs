/// <summary>
/// Offensive strategies backed by int, with None at -1 and Conservative through Vary at 0 through
/// 5.
/// </summary>
public enum EOffensiveStrategy : int
{
  None = -1,
  Conservative = 0,
  RunFirst,
  Balanced,
  PassFirst,
  Aggressive,
  Vary,
}
