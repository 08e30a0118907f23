using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A bundle of draft picks bought and opened at once: so many of each pick (DraftPickPacks), for
/// one price. BoughtPlayers holds the players its last opening drew.
/// </summary>
[Serializable]
[XmlType("MultiDraft")]
public class MultiDraft
{
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("Description")] public string Description { get; set; }
    [XmlAttribute("Price")] public int Price { get; set; }
    [XmlAttribute("SalePrice")] public int SalePrice { get; set; }
    [XmlAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }

    [XmlElement("DraftPickPacks")]
    public DraftPickPacks DraftPickPacks = new DraftPickPacks();

    [XmlIgnore]
    public List<PlayerData> BoughtPlayers = new List<PlayerData>();

    /// <summary>
    /// The sale price while a draft pick sale runs and the bundle has one, else the price.
    /// </summary>
    public int GetPriceForUser()
    {
        ItemSale sale = AppManager.Instance.Configuration.ItemSales.GetActiveForRightNow();
        if (sale != null && sale.DraftPick && SalePrice != 0)
        {
            return SalePrice;
        }
        return Price;
    }

    /// <summary>
    /// The icon of each pick in the bundle, one per pick (a pack of 3 gives its icon 3 times);
    /// picks missing from the configuration give none.
    /// </summary>
    public List<string> GetIconNames()
    {
        List<string> icons = new List<string>();
        foreach (DraftPickPack pack in DraftPickPacks.Items)
        {
            DraftPick pick = AppManager.Instance.Configuration.GetDraftPick(pack.DraftPickID);
            for (int i = 0; pick != null && i < pack.Quantity; ++i)
            {
                icons.Add(pick.Icon);
            }
        }
        return icons;
    }
}
