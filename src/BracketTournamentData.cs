using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameServer;

/// <summary>
/// The user's single-player bracket tournament: which one, its four rounds (one opponent each),
/// how many rounds the user has won (RoundIndex, 4 when champion) and whether it is over (lost, or
/// the champion's reward collected). Saved as the user attribute "BracketTournamentData".
/// </summary>
[Serializable]
[XmlType("BracketTournamentData")]
public class BracketTournamentData : Serializable<BracketTournamentData>
{
    /// <summary>
    /// First round, second round, semi-final and final.
    /// </summary>
    public const int Rounds = 4;

    [XmlAttribute("BracketTournamentId")] public string BracketTournamentId { get; set; }
    [XmlAttribute("RoundIndex")] public int RoundIndex { get; set; }
    [XmlAttribute("Complete")] public bool Complete { get; set; }
    [XmlAttribute("PostTourneyMenuDismissed")] public bool PostTourneyMenuDismissed { get; set; }

    [XmlElement("Round")]
    public List<BracketTournamentRoundData> RoundsData = new List<BracketTournamentRoundData>();

    public BracketTournamentData()
    {
    }

    /// <summary>
    /// A tournament about to start: round i is played against opponents[i].
    /// </summary>
    public BracketTournamentData(string bracketTournamentId, List<UserDataForTournament> opponents)
    {
        BracketTournamentId = bracketTournamentId;
        foreach (UserDataForTournament opponent in opponents)
        {
            RoundsData.Add(new BracketTournamentRoundData { Opponent = opponent });
        }
    }

    /// <summary>
    /// The round at that index, null outside the rounds.
    /// </summary>
    public BracketTournamentRoundData GetRoundDataFromIndex(int index)
    {
        return index >= 0 && index < RoundsData.Count ? RoundsData[index] : null;
    }

    /// <summary>
    /// The champion takes the tournament's reward player (a similar one when he is already on the
    /// team): he joins the team, the tournament is over and counts as a championship, and all of
    /// it is saved. Returns the player's ID; the callback tells whether the save succeeded.
    /// </summary>
    public string CollectRewardPlayer(Action<bool> callback)
    {
        UserData userData = AppManager.Instance.UserData;
        BracketTournament tournament = AppManager.Instance.Configuration.BracketTournaments.GetByID(BracketTournamentId);
        string playerID = tournament.GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster();
        ERosterPositionType rosterPosition;
        userData.AddNewlyAcquiredPlayerToTeam(playerID, out rosterPosition);
        Complete = true;
        userData.UserStatData.BracketPlayoffChampionships++;
        Persistence.User.SetAttributes(userData, new List<string> { "RosterData", "InactivePlayers", "BracketTournamentData", "UserStatData" },
            delegate(ResponseStatus status)
            {
                if (callback != null)
                {
                    callback(status == ResponseStatus.NO_ERROR);
                }
            });
        return playerID;
    }
}
