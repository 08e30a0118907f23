using System;
using System.Xml.Serialization;

/// <summary>
/// A bundle of players sold for gold. A player of the pack the user already owns is given as his
/// replacement, or as the entry's draft pick when the replacement is owned too.
/// </summary>
[Serializable]
[XmlType("PlayerPack")]
public class PlayerPack
{
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }

    [XmlElement("Player")]
    public PlayerPackPlayer[] Players = new PlayerPackPlayer[0];

    /// <summary>
    /// The gold price the user pays; player packs have no sale price.
    /// </summary>
    public int GetHardCurrencyPriceForUser()
    {
        return HardCurrencyPrice;
    }
}
