using System;
using System.Xml.Serialization;

/// <summary>
/// A points threshold of a prime event and the rewards reaching it pays.
/// </summary>
[Serializable]
[XmlType("PrimeEventThreshold")]
public class PrimeEventThreshold
{
    [XmlAttribute("Points")] public int Points { get; set; }

    [XmlElement("Reward")]
    public RewardData[] Items = new RewardData[0];
}
