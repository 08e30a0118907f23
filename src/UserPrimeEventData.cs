using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's part in the current prime event: which event, its state for the user, the points
/// scored and the last points threshold whose reward was collected (-1 for none); the event
/// before it is kept for the prior standings.
/// </summary>
[Serializable]
[XmlType("UserPrimeEventData")]
public class UserPrimeEventData : Serializable<UserPrimeEventData>
{
    [XmlAttribute("PrimeEventID")] public string PrimeEventID { get; set; }
    [XmlAttribute("PreviousPrimeEventID")] public string PreviousPrimeEventID { get; set; }
    [XmlAttribute("State")] public PrimeEventState State { get; set; }
    [XmlAttribute("Score")] public int Score { get; set; }
    [XmlAttribute("LastCollectedPointThresholdRewardIndex")] public int LastCollectedPointThresholdRewardIndex { get; set; } = -1;

    /// <summary>
    /// The opponents of the event's games.
    /// </summary>
    [XmlElement("Opponent")] public List<UserDataForTournament> Opponents = new List<UserDataForTournament>();

    public string GetPreviousEventID()
    {
        return PreviousPrimeEventID;
    }
}
