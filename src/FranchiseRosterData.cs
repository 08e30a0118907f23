using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's franchise roster: the signed franchise players and how many slots are unlocked.
/// </summary>
[Serializable]
[XmlType("FranchiseRosterData")]
public class FranchiseRosterData : Serializable<FranchiseRosterData>
{
    [XmlAttribute("UnlockedSlots")]
    public int UnlockedSlots { get; set; }

    [XmlElement("FranchiseRosterPlayer")]
    public List<FranchiseRosterPlayer> Players = new List<FranchiseRosterPlayer>();

    public FranchiseRosterPlayer GetByID(string id)
    {
        return Players.Find(player => player.ID == id);
    }
}
