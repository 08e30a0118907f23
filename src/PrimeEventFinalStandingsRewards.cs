using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A prime event's rewards by final place, best places first.
/// </summary>
[Serializable]
[XmlType("PrimeEventFinalStandingsRewards")]
public class PrimeEventFinalStandingsRewards
{
    [XmlElement("FinalStandings")]
    public List<PrimeEventFinalStandings> FinalStandings = new List<PrimeEventFinalStandings>();
}
