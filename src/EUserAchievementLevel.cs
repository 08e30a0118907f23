/// <summary>
/// Achievement levels, from None (0) up to Gold (3).
/// </summary>
public enum EUserAchievementLevel
{
  None,
  Bronze,
  Silver,
  Gold
};
