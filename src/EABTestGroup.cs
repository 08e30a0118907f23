/// <summary>
/// A/B test groups: None at zero, eight numbered tests, Control, and NotInvolved.
/// </summary>
public enum EABTestGroup
{
  None = 0,
  Test,
  Test2,
  Test3,
  Test4,
  Test5,
  Test6,
  Test7,
  Test8,
  Control,
  NotInvolved,
}
