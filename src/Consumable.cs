using System;
using System.Xml.Serialization;

/// <summary>
/// A kind of consumable ("Energy Bar", "Bonus Game", "Audible", "Franchise Player Coin"); the
/// Category is its name everywhere the game counts or awards one.
/// </summary>
[Serializable]
[XmlType("Consumable")]
public class Consumable
{
    [XmlAttribute("Category")] public string Category { get; set; }
    [XmlAttribute("Description")] public string Description { get; set; }
    [XmlAttribute("MenuSection")] public string MenuSection { get; set; }
    [XmlAttribute("SortIndex")] public int SortIndex { get; set; }
}
