using System;
using System.Xml.Serialization;

/// <summary>
/// Stat counters per player, keyed by player ID.
/// </summary>
[Serializable]
[XmlType("DictionaryOfStats")]
public class DictionaryOfStats
{
    [XmlElement("Items")]
    public SerializableDictionary<string, Stats> Items = new SerializableDictionary<string, Stats>();

    /// <summary>
    /// The player's counter for the stat, 0 for a player or stat never counted.
    /// </summary>
    public int Get(string playerID, EStats stat)
    {
        Stats stats;
        if (playerID != null && Items.TryGetValue(playerID, out stats))
        {
            return stats.Get(stat);
        }
        return 0;
    }
}
