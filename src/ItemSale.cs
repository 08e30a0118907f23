using System;
using System.Xml.Serialization;

/// <summary>
/// A store sale: from SaleStartDate until SaleEndDate the kinds of item it names (consumables,
/// draft picks) sell at their sale prices.
/// </summary>
[Serializable]
[XmlType("ItemSale")]
public class ItemSale
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("SaleStartDate")] public DateTime SaleStartDate { get; set; }
    [XmlAttribute("SaleEndDate")] public DateTime SaleEndDate { get; set; }
    [XmlAttribute("Consumable")] public bool Consumable { get; set; }
    [XmlAttribute("DraftPick")] public bool DraftPick { get; set; }

    /// <summary>
    /// The largest discount of the sale, in percent, for the store's banner.
    /// </summary>
    [XmlAttribute("MaxPercentOff")] public int MaxPercentOff { get; set; }
}
