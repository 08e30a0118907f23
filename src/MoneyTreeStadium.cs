using System;
using System.Xml.Serialization;

/// <summary>
/// A stadium investment: bought for gold (GoldOnPurchase is paid out at once), it climbs levels
/// 1 to Levels.Length as the user spends gold.
/// </summary>
[Serializable]
[XmlType("MoneyTreeStadium")]
public class MoneyTreeStadium
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("GoldOnPurchase")] public int GoldOnPurchase { get; set; }

    [XmlElement("Level")]
    public MoneyTreeStadiumLevel[] Levels = new MoneyTreeStadiumLevel[0];

    /// <summary>
    /// The level with that number; past the top, the top level (null with no levels).
    /// </summary>
    public MoneyTreeStadiumLevel GetStadiumLevel(int level)
    {
        MoneyTreeStadiumLevel found = Array.Find(Levels, item => item.Level == level);
        return found != null || Levels.Length == 0 || level < Levels[Levels.Length - 1].Level ? found : Levels[Levels.Length - 1];
    }

    /// <summary>
    /// How far the gold spent at a level goes toward the next, 0 to 1 (1 at the top level).
    /// </summary>
    public float GetPercentProgressForLevel(int level, int goldSpentThisLevel)
    {
        MoneyTreeStadiumLevel stadiumLevel = GetStadiumLevel(level);
        if (stadiumLevel == null || stadiumLevel.GoldSpendNeeded <= 0 || level >= Levels.Length)
        {
            return 1f;
        }
        return Math.Min(1f, Math.Max(0f, (float)goldSpentThisLevel / stadiumLevel.GoldSpendNeeded));
    }
}
