using System;
using System.Xml.Serialization;

/// <summary>
/// A store offer of Quantity consumables of one category for a price.
/// </summary>
[Serializable]
[XmlType("ConsumablePack")]
public class ConsumablePack
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("Category")] public string Category { get; set; }
    [XmlAttribute("Quantity")] public int Quantity { get; set; }
    [XmlAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }
    [XmlAttribute("Price")] public int Price { get; set; }

    /// <summary>
    /// The price while a consumable sale runs; 0 means the pack is not reduced.
    /// </summary>
    [XmlAttribute("SalePrice")] public int SalePrice { get; set; }

    /// <summary>
    /// SalePrice while a sale covering consumables runs and the pack has a sale price, else Price.
    /// </summary>
    public int GetPriceForUser()
    {
        ItemSale sale = AppManager.Instance.Configuration.ItemSales.GetActiveForRightNow();
        if (sale != null && sale.Consumable && SalePrice != 0)
        {
            return SalePrice;
        }
        return Price;
    }

    /// <summary>
    /// True when the user would pay less than the normal price now.
    /// </summary>
    public bool IsCurrentlyOnSale()
    {
        return GetPriceForUser() != Price;
    }
}
