/// <summary>
/// Plain data holder for an achievement definition: ID, name key, type, counts needed for bronze,
/// silver and gold, a per-inning check flag and sort placement. The constructor copies its nine
/// arguments into these members without validation.
/// </summary>
public class Achievement
{
    public int ID { get; set; }
    public string NameID { get; set; }
    public EAchievements Type { get; set; }
    public int iNeededForBronze { get; set; }
    public int iNeededForSilver { get; set; }
    public int iNeededForGold { get; set; }
    public bool bCheckAfterEveryInning;
    public EAchSortCategory sortCategory { get; set; }
    public int iSortIndex { get; set; }

    public Achievement(int iID, string strNameID, EAchievements achType, int iBronze, int iSilver, int iGold, bool bCheckEachInning, EAchSortCategory sortCat, int iSortInd)
    {
        ID = iID;
        NameID = strNameID;
        Type = achType;
        iNeededForBronze = iBronze;
        iNeededForSilver = iSilver;
        iNeededForGold = iGold;
        bCheckAfterEveryInning = bCheckEachInning;
        sortCategory = sortCat;
        iSortIndex = iSortInd;
    }
}
