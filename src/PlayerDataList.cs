using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The player database (Resources/PlayerDataList.xml): every player of the game, looked up by ID.
/// </summary>
[Serializable]
[XmlType("PlayerDataList")]
public class PlayerDataList : Serializable<PlayerDataList>
{
    [XmlElement("PlayerData")]
    public PlayerData[] Players;

    Dictionary<string, PlayerData> byID;

    /// <summary>
    /// Indexes the players by ID; a later duplicate ID replaces the earlier one.
    /// </summary>
    public override void PostDeserializationAction()
    {
        byID = new Dictionary<string, PlayerData>();
        if (Players != null)
        {
            foreach (PlayerData player in Players)
            {
                byID[player.ID] = player;
            }
        }
    }

    /// <summary>
    /// The player with that ID, or null for an unknown or null ID.
    /// </summary>
    public PlayerData getByID(string ID)
    {
        if (byID == null)
        {
            PostDeserializationAction();
        }
        PlayerData player = null;
        if (ID != null)
        {
            byID.TryGetValue(ID, out player);
        }
        return player;
    }
}
