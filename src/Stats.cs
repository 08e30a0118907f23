using System;
using System.Xml.Serialization;

/// <summary>
/// One team's or player's stat counters, keyed by stat (saved under the stats' short XML keys).
/// </summary>
[Serializable]
[XmlType("Stats")]
public class Stats
{
    [XmlElement("Items")]
    public SerializableDictionary<EStats, int> Items = new SerializableDictionary<EStats, int>();

    /// <summary>
    /// The counter's value, 0 for a stat never counted.
    /// </summary>
    public int Get(EStats stat)
    {
        int value;
        Items.TryGetValue(stat, out value);
        return value;
    }
}
