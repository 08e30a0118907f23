using System;
using System.Xml.Serialization;

/// <summary>
/// How many of each consumable category the user holds.
/// </summary>
[Serializable]
[XmlType("ConsumablesOwned")]
public class ConsumablesOwned : Serializable<ConsumablesOwned>
{
    [XmlElement("Counts")]
    public SerializableDictionary<string, int> Counts = new SerializableDictionary<string, int>();

    public int HowManyOwned(string category)
    {
        int count;
        Counts.TryGetValue(category, out count);
        return count;
    }

    /// <summary>
    /// Adds one of the consumable's category.
    /// </summary>
    public void Add(Consumable consumable)
    {
        Counts[consumable.Category] = HowManyOwned(consumable.Category) + 1;
    }

    /// <summary>
    /// Takes one of the category; false (and nothing changes) when the user has none.
    /// </summary>
    public bool Use(string category)
    {
        int count = HowManyOwned(category);
        if (count <= 0)
        {
            return false;
        }
        Counts[category] = count - 1;
        return true;
    }
}
