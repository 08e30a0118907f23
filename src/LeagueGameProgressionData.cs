using System;
using System.Xml.Serialization;

/// <summary>
/// The result of one of a league member's home games: the visiting opponent and both final scores
/// (the home side wins a tie).
/// </summary>
[Serializable]
[XmlType("LeagueGameProgressionData")]
public class LeagueGameProgressionData
{
    [XmlAttribute("OpponentId")] public string OpponentId { get; set; }
    [XmlAttribute("UserFinalScore")] public int UserFinalScore { get; set; }
    [XmlAttribute("OpponentFinalScore")] public int OpponentFinalScore { get; set; }
}
