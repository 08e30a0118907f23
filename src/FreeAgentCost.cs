using System;
using System.Xml.Serialization;

/// <summary>
/// The price of signing a free agent of a star rating, in cash and in gold (0: not sold for it).
/// </summary>
[Serializable]
[XmlType("FreeAgentCost")]
public class FreeAgentCost
{
    [XmlAttribute("StarRating")] public float StarRating { get; set; }
    [XmlAttribute("SoftCurrencyPrice")] public int SoftCurrencyPrice { get; set; }
    [XmlAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }
}
