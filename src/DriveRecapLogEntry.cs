using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The log of one turn's drive that the opponent is shown: the two teams, the score before and
/// after, and the plays run. The per-play detail and its display texts are written by the play
/// loop (GameplayManager), which is not in this source yet.
/// </summary>
[Serializable]
[XmlType("DriveRecapLogEntry")]
public class DriveRecapLogEntry : Serializable<DriveRecapLogEntry>
{
    [XmlAttribute] public string OffenseTeamName { get; set; }
    [XmlAttribute] public string DefenseTeamName { get; set; }
    [XmlAttribute] public int OffenseIncomingScore { get; set; }
    [XmlAttribute] public int DefenseIncomingScore { get; set; }
    [XmlAttribute] public int OffenseOutgoingScore { get; set; }
    [XmlAttribute] public int DefenseOutgoingScore { get; set; }

    [XmlElement("Play")]
    public List<PlayLogEntry> Plays = new List<PlayLogEntry>();

    /// <summary>
    /// One play of the drive: the down, the distance to go and the yard line (from the offense's
    /// goal) it was run from.
    /// </summary>
    [Serializable]
    public class PlayLogEntry
    {
        [XmlAttribute] public int iDown;
        [XmlAttribute] public int iToGo;
        [XmlAttribute] public int iStatisticalSpotLineOfScrimmage;
    }
}
