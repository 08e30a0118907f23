using System;
using System.Xml.Serialization;

/// <summary>
/// Which reward payoff table pays at the end of a game, by the better (lower) division rank of the
/// two teams (0 to 6) and the result; the Sim tables serve simulated games. Win0FromHigher pays a
/// division-0 team that beat a team from another division.
/// </summary>
[Serializable]
[XmlType("EndOfGameRewardPayoffMappings")]
public class EndOfGameRewardPayoffMappings
{
    [XmlAttribute("Win0")] public int Win0 { get; set; }
    [XmlAttribute("Lose0")] public int Lose0 { get; set; }
    [XmlAttribute("Win1")] public int Win1 { get; set; }
    [XmlAttribute("Lose1")] public int Lose1 { get; set; }
    [XmlAttribute("Win2")] public int Win2 { get; set; }
    [XmlAttribute("Lose2")] public int Lose2 { get; set; }
    [XmlAttribute("Win3")] public int Win3 { get; set; }
    [XmlAttribute("Lose3")] public int Lose3 { get; set; }
    [XmlAttribute("Win4")] public int Win4 { get; set; }
    [XmlAttribute("Lose4")] public int Lose4 { get; set; }
    [XmlAttribute("Win5")] public int Win5 { get; set; }
    [XmlAttribute("Lose5")] public int Lose5 { get; set; }
    [XmlAttribute("Win6")] public int Win6 { get; set; }
    [XmlAttribute("Lose6")] public int Lose6 { get; set; }
    [XmlAttribute("Win0FromHigher")] public int Win0FromHigher { get; set; }
    [XmlAttribute("Win0Sim")] public int Win0Sim { get; set; }
    [XmlAttribute("Lose0Sim")] public int Lose0Sim { get; set; }
    [XmlAttribute("Win1Sim")] public int Win1Sim { get; set; }
    [XmlAttribute("Lose1Sim")] public int Lose1Sim { get; set; }
    [XmlAttribute("Win2Sim")] public int Win2Sim { get; set; }
    [XmlAttribute("Lose2Sim")] public int Lose2Sim { get; set; }
    [XmlAttribute("Win3Sim")] public int Win3Sim { get; set; }
    [XmlAttribute("Lose3Sim")] public int Lose3Sim { get; set; }
    [XmlAttribute("Win4Sim")] public int Win4Sim { get; set; }
    [XmlAttribute("Lose4Sim")] public int Lose4Sim { get; set; }
    [XmlAttribute("Win5Sim")] public int Win5Sim { get; set; }
    [XmlAttribute("Lose5Sim")] public int Lose5Sim { get; set; }
    [XmlAttribute("Win6Sim")] public int Win6Sim { get; set; }
    [XmlAttribute("Lose6Sim")] public int Lose6Sim { get; set; }
}
