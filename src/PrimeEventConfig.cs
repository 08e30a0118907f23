using System;
using System.Xml.Serialization;

/// <summary>
/// A prime event: its dates, the payoff tables of a won and a lost event game, the points
/// thresholds with their rewards and the rewards by final place.
/// </summary>
[Serializable]
[XmlType("PrimeEventConfig")]
public class PrimeEventConfig
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("EventStartDate")] public DateTime EventStartDate { get; set; }
    [XmlAttribute("EventEndDate")] public DateTime EventEndDate { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingWin")] public int EndOfGameRewardPayoffMappingWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingLoss")] public int EndOfGameRewardPayoffMappingLoss { get; set; }

    [XmlElement("PointThresholdsAndRewards")]
    public PrimeEventThresholds PointThresholdsAndRewards = new PrimeEventThresholds();

    [XmlElement("FinalStandingsRewards")]
    public PrimeEventFinalStandingsRewards FinalStandingsRewards = new PrimeEventFinalStandingsRewards();

    /// <summary>
    /// Both dates are set and the event ends after it starts.
    /// </summary>
    [XmlIgnore]
    public bool DatesAreValid
    {
        get { return EventStartDate != DateTime.MinValue && EventEndDate > EventStartDate; }
    }
}
