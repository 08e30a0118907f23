/// <summary>
/// Offensive play calls, including punts and field goals, with None at -1 and Run at zero.
/// </summary>
public enum EOffensivePlayType
{
  None = -1,

  Run = 0,
  QuickPass,
  MediumPass,
  DeepPass,
  Punt,
  FieldGoal,
}
