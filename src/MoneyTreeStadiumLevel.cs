using System;
using System.Xml.Serialization;

/// <summary>
/// One level of a stadium investment: the gold it pays per day and the gold the user must spend
/// at this level to reach the next.
/// </summary>
[Serializable]
[XmlType("MoneyTreeStadiumLevel")]
public class MoneyTreeStadiumLevel
{
    [XmlAttribute("Level")] public int Level { get; set; }
    [XmlAttribute("GoldPerDay")] public int GoldPerDay { get; set; }
    [XmlAttribute("GoldSpendNeeded")] public int GoldSpendNeeded { get; set; }
}
