using System;
using System.Xml.Serialization;

/// <summary>
/// The price of the uniforms of one Type.
/// </summary>
[Serializable]
[XmlType("UniformCost")]
public class UniformCost
{
    [XmlAttribute("Type")] public string Type { get; set; }
    [XmlAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }
    [XmlAttribute("Price")] public int Price { get; set; }

    /// <summary>
    /// The price the user pays; uniforms have no sale price.
    /// </summary>
    public int GetPriceForUser()
    {
        return Price;
    }
}
