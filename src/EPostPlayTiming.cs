/// <summary>
/// No explicit values, so Quick is 0 and the default timing.
/// </summary>
public enum EPostPlayTiming
{
  Quick,
  Linger,
  Touchdown,
  DefensiveTouchdown, //touchdown off of Interception Return / Recovered Fumble
}
