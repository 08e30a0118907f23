using System;
using System.Xml.Serialization;

/// <summary>
/// A franchise player the user has signed and the games left on his deal.
/// </summary>
[Serializable]
[XmlType("FranchiseRosterPlayer")]
public class FranchiseRosterPlayer
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("GamesLeft")] public int GamesLeft { get; set; }

    public FranchiseRosterPlayer()
    {
    }

    public FranchiseRosterPlayer(string id, int gamesLeft)
    {
        ID = id;
        GamesLeft = gamesLeft;
    }
}
