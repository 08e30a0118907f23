using System;
using System.Xml.Serialization;

/// <summary>
/// The rewards for finishing a prime event between MinPlace and MaxPlace (inclusive).
/// </summary>
[Serializable]
[XmlType("PrimeEventFinalStandings")]
public class PrimeEventFinalStandings
{
    [XmlAttribute("MinPlace")] public int MinPlace { get; set; }
    [XmlAttribute("MaxPlace")] public int MaxPlace { get; set; }

    [XmlElement("Reward")]
    public RewardData[] Items = new RewardData[0];
}
