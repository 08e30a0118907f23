using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("HardCurrencyPacks")]
public class HardCurrencyPacks
{
    [XmlElement("CurrencyPack")]
    public List<CurrencyPack> Items = new List<CurrencyPack>();

    /// <summary>
    /// The pack sold as that store product, or null.
    /// </summary>
    public CurrencyPack GetByID(string productID)
    {
        return Items.Find(pack => pack.AppleIAPProductID == productID);
    }
}
