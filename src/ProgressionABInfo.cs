using System;
using System.Xml.Serialization;

/// <summary>
/// A division's settings for the users of one A/B test.
/// </summary>
[Serializable]
[XmlType("ProgressionABInfo")]
public class ProgressionABInfo
{
    [XmlAttribute("TestID")] public int TestID { get; set; }
    [XmlAttribute("WinsToReachPlayoffsOverride")] public int WinsToReachPlayoffsOverride { get; set; }
}
