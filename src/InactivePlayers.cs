using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's players who hold no roster slot, by ID.
/// </summary>
[Serializable]
[XmlType("InactivePlayers")]
public class InactivePlayers : Serializable<InactivePlayers>
{
    [XmlElement("PlayerID")]
    public List<string> PlayerIds = new List<string>();
}
