using System;
using System.Xml.Serialization;

/// <summary>
/// An in-app purchase bundle (a stadium, an endorsement, gold and picks): the rewards it gives for
/// the store product AppleIAPProductID. Cost is the price text shown when the store has none.
/// DivisionRank ties a pack to one division (-1: none).
/// </summary>
[Serializable]
[XmlType("SpecialtyPack")]
public class SpecialtyPack
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("AppleIAPProductID")] public string AppleIAPProductID { get; set; }
    [XmlAttribute("Cost")] public string Cost { get; set; }
    [XmlAttribute("DivisionRank")] public int DivisionRank { get; set; } = -1;

    [XmlElement("Reward")]
    public RewardData[] Items;
}
