using System;
using System.Xml.Serialization;

/// <summary>
/// An endorsement deal: bought at a level, it pays gold daily for DaysBeforeExpire days.
/// </summary>
[Serializable]
[XmlType("MoneyTreeEndorsement")]
public class MoneyTreeEndorsement
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("Image")] public string Image { get; set; }
    [XmlAttribute("DaysBeforeExpire")] public int DaysBeforeExpire { get; set; }

    [XmlElement("Level")]
    public MoneyTreeEndorsementLevel[] Levels = new MoneyTreeEndorsementLevel[0];

    /// <summary>
    /// The level with that number; past the top, the top level (null with no levels).
    /// </summary>
    public MoneyTreeEndorsementLevel GetEndorsementLevel(int level)
    {
        MoneyTreeEndorsementLevel found = Array.Find(Levels, item => item.Level == level);
        return found != null || Levels.Length == 0 || level < Levels[Levels.Length - 1].Level ? found : Levels[Levels.Length - 1];
    }
}
