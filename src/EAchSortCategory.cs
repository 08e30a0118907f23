/// <summary>
/// Achievement tiers in the order the achievements menu lists them; the names are the Group
/// strings of the configured achievement rewards.
/// </summary>
public enum EAchSortCategory
{
    Beginner,
    Advanced,
    Expert,
    Insane
}
