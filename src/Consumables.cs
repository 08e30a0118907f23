/*
 * Holds the configured consumable kinds and looks one up by Category or by SortIndex.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("Consumables")]
public class Consumables
{
    [XmlElement("Consumable")]
    public List<Consumable> Items = new List<Consumable>();

    /// <summary>
    /// The consumable of that category, or null.
    /// </summary>
    public Consumable FindByCategory(string category)
    {
        return Items.Find(item => item.Category == category);
    }

    public Consumable GetBySortIndex(int sortIndex)
    {
        // As in FindByCategory, List.Find gives the first item in file order with that SortIndex,
        // or null when none has it.
        return Items.Find(item => item.SortIndex == sortIndex);
    }
}
