using System;
using System.Xml.Serialization;

/// <summary>
/// A division of the user progression: wins needed to reach its playoffs and to win them, and the
/// payoff tables of the three rewards a playoff win pays.
/// </summary>
[Serializable]
[XmlType("ProgressionDivision")]
public class ProgressionDivision
{
    [XmlAttribute("RankID")] public int RankID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("IconName")] public string IconName { get; set; }
    [XmlAttribute("WinsToReachPlayoffs")] public int WinsToReachPlayoffs { get; set; }
    [XmlAttribute("WinsToCompletePlayoffs")] public int WinsToCompletePlayoffs { get; set; }
    [XmlAttribute("WonPlayoffsRewardTable1")] public int WonPlayoffsRewardTable1 { get; set; }
    [XmlAttribute("WonPlayoffsRewardTable2")] public int WonPlayoffsRewardTable2 { get; set; }
    [XmlAttribute("WonPlayoffsRewardTable3")] public int WonPlayoffsRewardTable3 { get; set; }

    [XmlElement("ProgressionABInfo")]
    public ProgressionABInfo[] ProgressionABInfos = new ProgressionABInfo[0];

    /// <summary>
    /// The division's settings for an A/B test, or null when the test changes nothing here (a
    /// division read with no settings has none).
    /// </summary>
    public ProgressionABInfo GetProgressionInfoByID(int testID)
    {
        return ProgressionABInfos == null ? null : Array.Find(ProgressionABInfos, info => info.TestID == testID);
    }
}
