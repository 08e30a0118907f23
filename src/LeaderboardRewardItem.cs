using System;
using System.Xml.Serialization;

/// <summary>
/// One prize of a leaderboard reward: Quantity of a currency (Type "Hard" for gold, "Soft" for
/// cash).
/// </summary>
[Serializable]
[XmlType("LeaderboardRewardItem")]
public class LeaderboardRewardItem
{
    [XmlAttribute("Type")] public string Type { get; set; }
    [XmlAttribute("Quantity")] public int Quantity { get; set; }

    public bool IsHardCurrency()
    {
        return Type == "Hard";
    }

    public bool IsSoftCurrency()
    {
        return Type == "Soft";
    }
}
