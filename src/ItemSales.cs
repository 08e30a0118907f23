using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("ItemSales")]
public class ItemSales
{
    [XmlElement("ItemSale")]
    public List<ItemSale> Items = new List<ItemSale>();

    /// <summary>
    /// The first sale running now (start inclusive, end exclusive), or null.
    /// </summary>
    public ItemSale GetActiveForRightNow()
    {
        DateTime now = AppManager.Instance.CurrentDateTime();
        return Items.Find(sale => sale.SaleStartDate <= now && now < sale.SaleEndDate);
    }
}
