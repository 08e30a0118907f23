using System;
using System.Xml.Serialization;

/// <summary>
/// An in-app purchase of gold: Amount gold for the store product AppleIAPProductID, with the
/// texts the store shows for it.
/// </summary>
[Serializable]
[XmlType("CurrencyPack")]
public class CurrencyPack
{
    [XmlAttribute("AppleIAPProductID")] public string AppleIAPProductID { get; set; }
    [XmlAttribute("SortIndex")] public int SortIndex { get; set; }
    [XmlAttribute("Amount")] public int Amount { get; set; }
    [XmlAttribute("OriginalCost")] public string OriginalCost { get; set; }
    [XmlAttribute("PackageNameText")] public string PackageNameText { get; set; }
    [XmlAttribute("BonusText")] public string BonusText { get; set; }
    [XmlAttribute("UpsellText")] public string UpsellText { get; set; }
}
