using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The computer teams a user meets when no real opponent is found (playoffs, tournaments, prime
/// events), one per division rank.
/// </summary>
[Serializable]
[XmlType("PlayoffRosters")]
public class PlayoffRosters
{
    [XmlElement("UserData")]
    public List<UserData> Items = new List<UserData>();

    /// <summary>
    /// The team of that division rank, or null.
    /// </summary>
    public UserData getByRank(int rankID)
    {
        return Items.Find(team => team.UserProgressionData != null && team.UserProgressionData.DivisionRank == rankID);
    }
}
