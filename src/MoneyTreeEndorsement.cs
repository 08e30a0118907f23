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
    /// The level with that number, or null.
    /// </summary>
    public MoneyTreeEndorsementLevel GetEndorsementLevel(int level)
    {
        return Array.Find(Levels, item => item.Level == level);
    }
}
