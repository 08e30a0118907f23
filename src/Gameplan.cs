using System;
using System.Xml.Serialization;

/// <summary>
/// A team's standing orders: favourite offensive formation, how often to run designed QB runs and
/// to blitz, and the home stadium's turf. Saved with the user as the "Gameplan" attribute.
/// </summary>
[Serializable]
[XmlType("Gameplan")]
public class Gameplan : Serializable<Gameplan>
{
    [XmlAttribute("FavoriteFormation")]
    public EOffensiveFormation FavoriteFormation { get; set; }

    [XmlAttribute("DesignedQBRuns")]
    public EFrequency DesignedQBRuns { get; set; }

    [XmlAttribute("BlitzFrequncy")]
    public EFrequency BlitzFrequncy { get; set; }

    [XmlAttribute("StadiumTurf")]
    public StadiumTurf StadiumTurf { get; set; }
}
