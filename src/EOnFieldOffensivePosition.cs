public enum EOnFieldOffensivePosition
{
  None = -1,

  QB = 0,
  RB1, RBFlex, WRWideLeft, WRWideRight, TERight,
  LT, LG, C, RG, RT,
  /// <summary>
  /// Max is 11; eligible receivers are 1 to 5, interior linemen 6 to 10.
  /// </summary>
  Max,

  First = QB,
  FirstEligibleReceiver = RB1,
  LastEligibleReceiver = TERight,
  FirstInteriorLineman = LT,

  /// <summary>
  /// Another version's names for the receivers that FieldingManager's linebackers line up on.
  /// </summary>
  LC = RBFlex,
  RC = TERight,
};
