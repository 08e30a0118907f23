/// <summary>
/// Quick pass kinds, where First and Out share zero and Max is three, the kind count.
/// </summary>
public enum EQuickPassType
{
  None = -1,

  First = 0,
  Out = First,
  Slant,
  Screen,
  Max
};
