using System;
using System.Xml.Serialization;

namespace DataContracts
{
    /// <summary>
    /// The rating of the player a generated set gives and the lowest ratings of the three it asks
    /// for, with its duration and refresh cost.
    /// </summary>
    [Serializable]
    [XmlType("DynamicSetDetail")]
    public class DynamicSetDetail
    {
        [XmlAttribute("DesiredPlayerLevel")] public float DesiredPlayerLevel { get; set; }
        [XmlAttribute("RequiredPlayer1MinLevel")] public float RequiredPlayer1MinLevel { get; set; }
        [XmlAttribute("RequiredPlayer2MinLevel")] public float RequiredPlayer2MinLevel { get; set; }
        [XmlAttribute("RequiredPlayer3MinLevel")] public float RequiredPlayer3MinLevel { get; set; }
        [XmlAttribute("DurationInDays")] public double DurationInDays { get; set; }
        [XmlAttribute("RefreshCost")] public int RefreshCost { get; set; }
    }
}
