using System;
using System.Xml.Serialization;

/// <summary>
/// The investments (stadiums and endorsements) that pay the user gold over time.
/// </summary>
[Serializable]
[XmlType("MoneyTree")]
public class MoneyTree
{
    [XmlElement("MoneyTreeStadiums")]
    public MoneyTreeStadiums MoneyTreeStadiums = new MoneyTreeStadiums();

    [XmlElement("MoneyTreeEndorsements")]
    public MoneyTreeEndorsements MoneyTreeEndorsements = new MoneyTreeEndorsements();

    /// <summary>
    /// The stadium scene that opens once the user's stadium reaches Level; null when none does.
    /// </summary>
    [XmlElement("MoneyTreeStadiumUnlock")]
    public StadiumUnlock MoneyTreeStadiumUnlock;

    [Serializable]
    public class StadiumUnlock
    {
        /// <summary>
        /// The name of the gameplay scene to load instead of the standard one.
        /// </summary>
        [XmlAttribute("ID")] public string ID { get; set; }
        [XmlAttribute("Level")] public int Level { get; set; }
    }
}
