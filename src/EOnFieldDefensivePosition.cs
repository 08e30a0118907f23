public enum EOnFieldDefensivePosition
{
  None = -1,

  LE = 0,
  LT,
  RT,
  RE,
  LLB,
  MLB,
  RLB,
  LCB,
  FS,
  SS,
  RCB,

  /// <summary>
  /// Max is 11, the count of positions LE through RCB.
  /// </summary>
  Max,
 
  /// <summary>
  /// Aliases sit after Max so they add no slot; linemen are 0 to 3.
  /// </summary>
  First = LE,
  FirstNonLineman = LLB,

  /// <summary>
  /// Another version's names for the linemen: each is the one across from the offensive lineman
  /// that FieldingManager pairs it with (LT, LG, RG, RT).
  /// </summary>
  LDE1 = LE,
  LDE2 = LT,
  DT1 = RT,
  DT2 = RE,
}
