using System;
using System.Xml.Serialization;

/// <summary>
/// One place in a player pack: the player, the player given instead when the user owns him, and
/// the draft pick given when the user owns both.
/// </summary>
[Serializable]
[XmlType("PlayerPackPlayer")]
public class PlayerPackPlayer
{
    [XmlAttribute("PlayerID")] public string PlayerID { get; set; }
    [XmlAttribute("ReplacementPlayerID")] public string ReplacementPlayerID { get; set; }
    [XmlAttribute("DraftPickID")] public string DraftPickID { get; set; }
}
