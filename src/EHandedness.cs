/// <summary>
/// Handedness options, with Right as zero and so the default value.
/// </summary>
public enum EHandedness
{
  Right = 0,
  Left,
  Both,
}
