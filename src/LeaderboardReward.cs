using System;
using System.Xml.Serialization;

/// <summary>
/// The prizes of a leaderboard (by its name and scope) for the places MinPlace to MaxPlace, or, when
/// MaxPercentile is set (above 0), for finishing within that top percentile.
/// </summary>
[Serializable]
[XmlType("LeaderboardReward")]
public class LeaderboardReward
{
    [XmlAttribute("Leaderboard")] public string Leaderboard { get; set; }
    [XmlAttribute("Scope")] public ELeaderboardScope Scope { get; set; }
    [XmlAttribute("MinPlace")] public int MinPlace { get; set; }
    [XmlAttribute("MaxPlace")] public int MaxPlace { get; set; }
    [XmlAttribute("MaxPercentile")] public int MaxPercentile { get; set; }

    [XmlElement("Item")]
    public LeaderboardRewardItem[] Items = new LeaderboardRewardItem[0];
}
