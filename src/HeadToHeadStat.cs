using System;
using System.Xml.Serialization;

/// <summary>
/// The user's record against one opponent: wins, losses and the current streak (positive for wins
/// in a row, negative for losses).
/// </summary>
[Serializable]
[XmlType("HeadToHeadStat")]
public class HeadToHeadStat
{
    [XmlAttribute("OpponentName")] public string OpponentName { get; set; }
    [XmlAttribute("Wins")] public int Wins { get; set; }
    [XmlAttribute("Losses")] public int Losses { get; set; }
    [XmlAttribute("Streak")] public int Streak { get; set; }
}
