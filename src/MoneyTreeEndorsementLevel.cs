using System;
using System.Xml.Serialization;

/// <summary>
/// One level of an endorsement: gold paid on purchase and gold paid per day while it runs.
/// </summary>
[Serializable]
[XmlType("MoneyTreeEndorsementLevel")]
public class MoneyTreeEndorsementLevel
{
    [XmlAttribute("Level")] public int Level { get; set; }
    [XmlAttribute("GoldOnPurchase")] public int GoldOnPurchase { get; set; }
    [XmlAttribute("GoldPerDay")] public int GoldPerDay { get; set; }
}
