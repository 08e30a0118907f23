using System;
using System.Xml.Serialization;

/// <summary>
/// The user's stadium investment: which stadium and level, the gold spent toward the next level
/// and when the next daily gold can be collected.
/// </summary>
[Serializable]
[XmlType("UserMoneyTreeStadiumData")]
public class UserMoneyTreeStadiumData
{
    [XmlAttribute("StadiumID")] public string StadiumID { get; set; }
    [XmlAttribute("StadiumLevel")] public int StadiumLevel { get; set; }
    [XmlAttribute("GoldSpentThisLevel")] public int GoldSpentThisLevel { get; set; }
    [XmlAttribute("CollectGoldAfter")] public DateTime CollectGoldAfter { get; set; }

    /// <summary>
    /// Set when the stadium gains a level, until the stadium view has shown the upgrade.
    /// </summary>
    [XmlAttribute("ShowStadiumUpgrade")] public bool ShowStadiumUpgrade { get; set; }

    public bool HasStadium()
    {
        return !string.IsNullOrEmpty(StadiumID) && StadiumLevel > 0;
    }

    /// <summary>
    /// The day's gold is due.
    /// </summary>
    public bool CanCollect()
    {
        return AppManager.Instance.CurrentDateTime() >= CollectGoldAfter;
    }

    /// <summary>
    /// The day's gold (paid by the caller) was collected; the next is due a day from now.
    /// </summary>
    public void OnCollect(int goldCollected)
    {
        CollectGoldAfter = AppManager.Instance.CurrentDateTime().AddDays(1);
    }

    /// <summary>
    /// The user got the stadium (level 1) or it reached a new level, with gold carried over toward
    /// the next. A new stadium pays its first daily gold a day after purchase; a higher level is
    /// flagged for the stadium view to show.
    /// </summary>
    public void OnUpgrade(string stadiumID, int level, int goldCarriedOver)
    {
        if (!HasStadium() || StadiumID != stadiumID)
        {
            CollectGoldAfter = AppManager.Instance.CurrentDateTime().AddDays(1);
        }
        else if (level > StadiumLevel)
        {
            ShowStadiumUpgrade = true;
        }
        StadiumID = stadiumID;
        StadiumLevel = level;
        GoldSpentThisLevel = goldCarriedOver;
    }

    /// <summary>
    /// Gold spent in the store counts toward the stadium's next level, which it reaches once the
    /// level's threshold is met; false (nothing counted) without a stadium or for no gold.
    /// </summary>
    public bool UpdateStadiumForHardCurrencySpent(int goldSpent)
    {
        if (!HasStadium() || goldSpent <= 0)
        {
            return false;
        }
        if (GameActions.MoneyTreeActions.MoneyTreeStadiumCreditSpend(goldSpent, null))
        {
            GameActions.MoneyTreeActions.MoneyTreeStadiumUpgrade(null);
        }
        return true;
    }
}
