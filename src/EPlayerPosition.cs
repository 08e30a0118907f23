/// <summary>
/// Positions as distinct single bits that can be combined into masks, with None at zero.
/// </summary>
public enum EPlayerPosition
{
  QB = 1 << 0,
  RB = 1 << 2,
  WR = 1 << 3,
  TE = 1 << 4,

  OL = 1 << 5,
  DL = 1 << 6,
  LB = 1 << 7,
  DB = 1 << 8,

  K = 1 << 9,
  P = 1 << 10,

  None = 0,
};
