using System;
using System.Xml.Serialization;

/// <summary>
/// App-wide settings that belong to no other part of the configuration.
/// </summary>
[Serializable]
[XmlType("MiscAppConfig")]
public class MiscAppConfig
{
    [XmlElement("LeaderboardLevels")]
    public LeaderboardLevels LeaderboardLevels = new LeaderboardLevels();
}
