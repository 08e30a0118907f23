using System;
using System.Xml.Serialization;

/// <summary>
/// A kind of league: how many users play, for how long, the entry fee, the payoff tables of a win
/// and a loss, and the rewards by final place (first place first).
/// </summary>
[Serializable]
[XmlType("LeagueConfig")]
public class LeagueConfig
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("TotalUsers")] public int TotalUsers { get; set; }
    [XmlAttribute("TimeLimitInHours")] public int TimeLimitInHours { get; set; }
    [XmlAttribute("EntryFeeSoftCurrency")] public int EntryFeeSoftCurrency { get; set; }
    [XmlAttribute("EntryFeeHardCurrency")] public int EntryFeeHardCurrency { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingWin")] public int EndOfGameRewardPayoffMappingWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingLoss")] public int EndOfGameRewardPayoffMappingLoss { get; set; }

    [XmlElement("Reward")]
    public RewardData[] Rewards = new RewardData[0];
}
