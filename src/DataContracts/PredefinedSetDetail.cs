using System;
using System.Xml.Serialization;

namespace DataContracts
{
    /// <summary>
    /// The players of a set (three to trade in, one to get), how long it runs and what a refresh
    /// costs.
    /// </summary>
    [Serializable]
    [XmlType("PredefinedSetDetail")]
    public class PredefinedSetDetail
    {
        [XmlAttribute("DesiredPlayerID")] public string DesiredPlayerID { get; set; }
        [XmlAttribute("RequiredPlayer1ID")] public string RequiredPlayer1ID { get; set; }
        [XmlAttribute("RequiredPlayer2ID")] public string RequiredPlayer2ID { get; set; }
        [XmlAttribute("RequiredPlayer3ID")] public string RequiredPlayer3ID { get; set; }
        [XmlAttribute("DurationInDays")] public double DurationInDays { get; set; }
        [XmlAttribute("RefreshCost")] public int RefreshCost { get; set; }
    }
}
