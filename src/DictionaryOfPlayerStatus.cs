using System;
using System.Xml.Serialization;

/// <summary>
/// Status counters per player, keyed by player ID.
/// </summary>
[Serializable]
[XmlType("DictionaryOfPlayerStatus")]
public class DictionaryOfPlayerStatus
{
    [XmlElement("Items")]
    public SerializableDictionary<string, SerializableDictionary<EPlayerStatus, int>> Items = new SerializableDictionary<string, SerializableDictionary<EPlayerStatus, int>>();

    /// <summary>
    /// The player's counter, or valueIfNeverSet for a player or status never set.
    /// </summary>
    public int Get(string playerID, EPlayerStatus status, int valueIfNeverSet)
    {
        SerializableDictionary<EPlayerStatus, int> statuses;
        int value;
        if (playerID != null && Items.TryGetValue(playerID, out statuses) && statuses.TryGetValue(status, out value))
        {
            return value;
        }
        return valueIfNeverSet;
    }

    /// <summary>
    /// The player's stamina counter, full (TeamStatus's starting stamina) for a player who has
    /// not played yet.
    /// </summary>
    public int Get(string playerID, EPlayerStatus status)
    {
        return Get(playerID, status, status == EPlayerStatus.StaminaRemaining ? TeamStatus.iStartingStaminaForGame : TeamStatus.iStartingStaminaForHalf);
    }

    public void Set(string playerID, EPlayerStatus status, int value)
    {
        SerializableDictionary<EPlayerStatus, int> statuses;
        if (!Items.TryGetValue(playerID, out statuses))
        {
            statuses = new SerializableDictionary<EPlayerStatus, int>();
            Items[playerID] = statuses;
        }
        statuses[status] = value;
    }
}
