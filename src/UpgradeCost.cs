using System;
using System.Xml.Serialization;

/// <summary>
/// The price of raising an upgrade to Level, in cash or in gold.
/// </summary>
[Serializable]
[XmlType("UpgradeCost")]
public class UpgradeCost
{
    [XmlAttribute("Level")] public int Level { get; set; }
    [XmlAttribute("SoftCurrencyPrice")] public int SoftCurrencyPrice { get; set; }
    [XmlAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }

    /// <summary>
    /// The gold price the user pays; upgrades have no sale price.
    /// </summary>
    public int GetHardCurrencyPriceForUser()
    {
        return HardCurrencyPrice;
    }
}
