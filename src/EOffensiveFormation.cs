/// <summary>
/// Offensive formations, with None at -1 so the real formations start at zero.
/// </summary>
public enum EOffensiveFormation
{
  None = -1,

  SingleBack = 0,
  IBacks,
  TwoTightEnds,

  ShotgunTrips,
  ShotgunEmpty,
}
