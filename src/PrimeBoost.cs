using System;
using System.Xml.Serialization;

/// <summary>
/// A boost bought before a prime event game: it improves the team's passing, rushing and blocking
/// by the given amounts for that game.
/// </summary>
[Serializable]
[XmlType("PrimeBoost")]
public class PrimeBoost
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Active")] public bool Active { get; set; }
    [XmlAttribute("CurrencyType")] public ECurrencyType CurrencyType { get; set; }
    [XmlAttribute("Price")] public int Price { get; set; }

    /// <summary>
    /// Whether a rewarded video can pay for the boost instead.
    /// </summary>
    [XmlAttribute("CanAcquireViaCVA")] public bool CanAcquireViaCVA { get; set; }

    [XmlAttribute("PassingImprovement")] public float PassingImprovement { get; set; }
    [XmlAttribute("RushingImprovement")] public float RushingImprovement { get; set; }
    [XmlAttribute("BlockingImprovement")] public float BlockingImprovement { get; set; }
}
