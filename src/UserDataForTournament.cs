using System;
using System.Xml.Serialization;

/// <summary>
/// What a competition keeps of an opponent: who they are and the team they play with (roster,
/// upgrades, uniform, gameplan and division).
/// </summary>
[Serializable]
[XmlType("UserDataForTournament")]
public class UserDataForTournament
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("ActiveUniformID")] public string ActiveUniformID { get; set; }
    [XmlElement("RosterData")] public RosterData RosterData { get; set; }
    [XmlElement("UpgradesOwned")] public UpgradesOwned UpgradesOwned { get; set; }
    [XmlElement("Gameplan")] public Gameplan Gameplan { get; set; }
    [XmlElement("UserProgressionData")] public UserProgressionData UserProgressionData { get; set; }

    public UserDataForTournament()
    {
    }

    public UserDataForTournament(string id, string name, RosterData rosterData, UpgradesOwned upgradesOwned, string activeUniformID, Gameplan gameplan, UserProgressionData userProgressionData)
    {
        ID = id;
        Name = name;
        RosterData = rosterData;
        UpgradesOwned = upgradesOwned;
        ActiveUniformID = activeUniformID;
        Gameplan = gameplan;
        UserProgressionData = userProgressionData;
    }

    /// <summary>
    /// The opponent as a user whose team a game can be played against.
    /// </summary>
    public UserData ToUserData()
    {
        return new UserData { ID = ID, Name = Name, RosterData = RosterData, UpgradesOwned = UpgradesOwned,
            ActiveUniformID = ActiveUniformID, Gameplan = Gameplan, UserProgressionData = UserProgressionData };
    }
}
