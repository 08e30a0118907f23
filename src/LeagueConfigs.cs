using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("LeagueConfigs")]
public class LeagueConfigs
{
    /// <summary>
    /// How long after joining a user may still withdraw from a league, in seconds.
    /// </summary>
    [XmlAttribute("WithdrawTimeSec")]
    public int WithdrawTimeSec { get; set; }

    [XmlElement("LeagueConfig")]
    public List<LeagueConfig> Items = new List<LeagueConfig>();

    public LeagueConfig GetByID(string leagueTypeID)
    {
        return Items.Find(config => config.ID == leagueTypeID);
    }
}
