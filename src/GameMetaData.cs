using System;
using System.Xml.Serialization;

/// <summary>
/// The summary of a game that the server keeps beside it and lists for the user's games: who plays,
/// the kits' colours, score clock, whose turn it is and how it ended. GameData.ToMetaData writes
/// it; the server's own fields (ID, times, unread messages) are filled in after reading.
/// </summary>
[Serializable]
[XmlType("GameMetaData")]
public class GameMetaData : Serializable<GameMetaData>
{
    [XmlIgnore] public string ID { get; set; }
    [XmlIgnore] public DateTime CreatedAt { get; set; }
    [XmlIgnore] public DateTime UpdatedAt { get; set; }
    [XmlIgnore] public DateTime OpponentNudgeTime { get; set; }
    [XmlIgnore] public long UnreadMessageCount { get; set; }

    [XmlAttribute] public MatchType Matchup { get; set; }
    [XmlAttribute] public string CompetitionID { get; set; }
    [XmlAttribute] public bool Complete { get; set; }
    [XmlAttribute] public bool GameShouldBeDeleted { get; set; }
    [XmlAttribute] public string ResignedBy { get; set; }
    [XmlAttribute] public string NeedToExpireFor { get; set; }
    [XmlAttribute] public string WinnerID { get; set; }
    [XmlAttribute] public string UserNextTurnID { get; set; }
    [XmlAttribute] public double SecondsAfterCreatedAtToAutoExpire { get; set; }
    [XmlAttribute] public bool IsFacebookFriend { get; set; }
    [XmlAttribute] public string OpponentFacebookName { get; set; }
    [XmlAttribute] public string UserFacebookName { get; set; }
    [XmlAttribute] public int iQuarter { get; set; }
    [XmlAttribute] public int iMinutesLeft { get; set; }
    [XmlAttribute] public int iSecondsLeft { get; set; }

    [XmlAttribute] public string VisitingTeamName { get; set; }
    [XmlAttribute] public string VisitingTeamUserID { get; set; }
    [XmlAttribute] public int VisitingTeamDivisionRank { get; set; }
    [XmlAttribute] public bool VisitingTeamUserDataPostGameUpdate { get; set; }
    [XmlAttribute] public string VisitingTeamPrimaryDarkColor { get; set; }
    [XmlAttribute] public string VisitingTeamPrimaryLightColor { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetGeneralColor { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetStripeColor { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetStripeOuterColor { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetLogoColor { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetLogoOverrideColorForUI { get; set; }
    [XmlAttribute] public string VisitingTeamHelmetCageColor { get; set; }

    [XmlAttribute] public string HomeTeamName { get; set; }
    [XmlAttribute] public string HomeTeamUserID { get; set; }
    [XmlAttribute] public int HomeTeamDivisionRank { get; set; }
    [XmlAttribute] public bool HomeTeamUserDataPostGameUpdate { get; set; }
    [XmlAttribute] public string HomeTeamPrimaryDarkColor { get; set; }
    [XmlAttribute] public string HomeTeamPrimaryLightColor { get; set; }
    [XmlAttribute] public string HomeTeamHelmetGeneralColor { get; set; }
    [XmlAttribute] public string HomeTeamHelmetStripeColor { get; set; }
    [XmlAttribute] public string HomeTeamHelmetStripeOuterColor { get; set; }
    [XmlAttribute] public string HomeTeamHelmetLogoColor { get; set; }
    [XmlAttribute] public string HomeTeamHelmetLogoOverrideColorForUI { get; set; }
    [XmlAttribute] public string HomeTeamHelmetCageColor { get; set; }

    /// <summary>
    /// When the game expires: its creation time plus SecondsAfterCreatedAtToAutoExpire.
    /// </summary>
    [XmlIgnore]
    public DateTime AutoExpireDate
    {
        get { return CreatedAt.AddSeconds(SecondsAfterCreatedAtToAutoExpire); }
    }

    static string LocalUserID
    {
        get { return AppManager.Instance.UserData.ID; }
    }

    /// <summary>
    /// A listed game must have an ID and both sides' users.
    /// </summary>
    public bool IsValid()
    {
        return !string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(HomeTeamUserID) && !string.IsNullOrEmpty(VisitingTeamUserID);
    }

    /// <summary>
    /// The other side's user ID; any ID that is not the home user's counts as the visiting side.
    /// </summary>
    public string OpponentID(string myID)
    {
        if (myID == HomeTeamUserID)
        {
            return VisitingTeamUserID;
        }
        return HomeTeamUserID;
    }

    public bool Won(string myID)
    {
        return !string.IsNullOrEmpty(WinnerID) && WinnerID == myID;
    }

    /// <summary>
    /// Whether the user's side has taken its post-game update (and rewards) for the game.
    /// </summary>
    public bool ClaimedReward(string myID)
    {
        if (myID == HomeTeamUserID)
        {
            return HomeTeamUserDataPostGameUpdate;
        }
        return VisitingTeamUserDataPostGameUpdate;
    }

    /// <summary>
    /// The local user has something to do: the turn is theirs, or the game is over and they have
    /// not yet taken their post-game update (a user who resigned before either side took it has
    /// nothing to do).
    /// </summary>
    public bool YourTurnGame()
    {
        string myID = LocalUserID;
        if (Complete)
        {
            if (ClaimedReward(myID))
            {
                return false;
            }
            if (!HomeTeamUserDataPostGameUpdate && !VisitingTeamUserDataPostGameUpdate && ResignedBy != null && ResignedBy == myID)
            {
                return false;
            }
            return true;
        }
        return UserNextTurnID == myID;
    }

    /// <summary>
    /// An unfinished game waiting on the opponent's turn.
    /// </summary>
    public bool TheirTurnGame()
    {
        return !Complete && UserNextTurnID != LocalUserID;
    }

    /// <summary>
    /// A finished game the local user is done with.
    /// </summary>
    public bool HistoryGame()
    {
        return Complete && !YourTurnGame();
    }

    public bool IsRandomGame()
    {
        return Matchup == MatchType.RandomOpponent;
    }

    /// <summary>
    /// Games between two real users allow a rematch: friend, random opponent and rematch games.
    /// </summary>
    public bool IsRematchAllowed()
    {
        return Matchup == MatchType.Friend || Matchup == MatchType.RandomOpponent || Matchup == MatchType.Rematch;
    }

    /// <summary>
    /// An unfinished playoff game.
    /// </summary>
    public bool ActivePlayoffGame()
    {
        return Matchup == MatchType.PlayoffSimulation && !Complete;
    }

    /// <summary>
    /// The game must go: it was marked for deletion or it expired before now.
    /// </summary>
    public bool NeedsDeletion(DateTime now)
    {
        return GameShouldBeDeleted || now > AutoExpireDate;
    }

    /// <summary>
    /// The opponent's turn has been marked to expire for them (NeedToExpireFor names them).
    /// </summary>
    public bool ShouldExpireForOpponent()
    {
        return TheirTurnGame() && !string.IsNullOrEmpty(NeedToExpireFor) && NeedToExpireFor == OpponentID(LocalUserID);
    }

    /// <summary>
    /// The opponent's turn has stood for a day or more since the game last changed.
    /// </summary>
    public bool OpponentHasntPlayedForAtLeastADay()
    {
        return TheirTurnGame() && AppManager.Instance.CurrentDateTime() - UpdatedAt >= TimeSpan.FromDays(1);
    }
}
