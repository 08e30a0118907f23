using System;
using System.Xml.Serialization;

/// <summary>
/// A player the user can sign as a franchise player for a number of games, for franchise coins or
/// gold.
/// </summary>
[Serializable]
[XmlType("FranchisePlayer")]
public class FranchisePlayer
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Games")] public int Games { get; set; }
    [XmlAttribute("PriceCoins")] public int PriceCoins { get; set; }
    [XmlAttribute("PriceHC")] public int PriceHC { get; set; }
}
