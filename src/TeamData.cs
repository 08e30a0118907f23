using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One side of a game as it was when the game started: the user's team name, roster, upgrades,
/// kit, gameplan and strategies, and the stats the game has counted for the team and its players.
/// </summary>
[Serializable]
[XmlType("TeamData")]
public class TeamData : Serializable<TeamData>
{
    [XmlAttribute("UserID")]
    public string UserID { get; set; }

    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("DivisionRank")]
    public int DivisionRank { get; set; }

    [XmlAttribute("MoraleLevel")]
    public float MoraleLevel { get; set; }

    [XmlAttribute("OffensiveStrategy")]
    public EOffensiveStrategy OffensiveStrategy { get; set; }

    [XmlAttribute("DefensiveStrategy")]
    public EDefensiveStrategy DefensiveStrategy { get; set; }

    /// <summary>
    /// The prime boost bought for this game, null when none.
    /// </summary>
    [XmlAttribute("PrimeBoostID")]
    public string PrimeBoostID { get; set; }

    [XmlAttribute("SoftBlitzWinnings")]
    public int SoftBlitzWinnings { get; set; }

    [XmlAttribute("HardBlitzWinnings")]
    public int HardBlitzWinnings { get; set; }

    [XmlElement("RosterData")]
    public RosterData RosterData { get; set; }

    [XmlElement("UpgradesOwned")]
    public UpgradesOwned UpgradesOwned { get; set; }

    [XmlElement("Gameplan")]
    public Gameplan Gameplan { get; set; }

    [XmlElement("Uniform")]
    public UniformData Uniform { get; set; }

    [XmlElement("TeamStats")]
    public Stats TeamStats { get; set; }

    [XmlElement("PlayerStats")]
    public DictionaryOfStats PlayerStats { get; set; }

    /// <summary>
    /// The franchise players who play for the team in this game (set on its user's first turn);
    /// null before.
    /// </summary>
    [XmlElement("FranchisePlayerInGame")]
    public System.Collections.Generic.List<string> FranchisePlayersInGame { get; set; }

    /// <summary>
    /// How fresh the team's players are in this game.
    /// </summary>
    [XmlElement("TeamStatusFatigueInGame")]
    public TeamStatus TeamStatusFatigueInGame { get; set; } = new TeamStatus();

    /// <summary>
    /// The team's overall checkmarks less the other team's. A team's overall checkmarks are its
    /// rushing, passing, defense and special teams scores out of 10 each (40 in all).
    /// </summary>
    public int HowManyOverallCheckmarksInComparison(TeamData otherTeam)
    {
        return OverallCheckmarks(RosterData) - OverallCheckmarks(otherTeam.RosterData);
    }

    /// <summary>
    /// The best player on the team's active roster (the highest overall rating, the first of
    /// equals in roster order); null for an empty roster.
    /// </summary>
    public PlayerData GetStarPlayerFromRoster()
    {
        PlayerData star = null;
        for (ERosterPositionType position = RosterData.ActiveRosterFirstPosition; position <= RosterData.ActiveRosterLastPosition; position++)
        {
            PlayerData player = AppManager.Instance.PlayerDataList.getByID(RosterData.GetID(position));
            if (player != null && (star == null || player.OverallRating > star.OverallRating))
            {
                star = player;
            }
        }
        return star;
    }

    static int OverallCheckmarks(RosterData roster)
    {
        return Checkmarks(roster.GetRushingRatingCheckmarksPctOfMaxScore()) + Checkmarks(roster.GetPassingRatingCheckmarksPctOfMaxScore())
            + Checkmarks(roster.GetDefenseRatingCheckmarksPctOfMaxScore()) + Checkmarks(roster.GetSpecialTeamsRatingCheckmarksPctOfMaxScore());
    }

    static int Checkmarks(float pctOfMaxScore)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(pctOfMaxScore) * 10f);
    }

    /// <summary>
    /// A user's side of a new game: their name, division, roster, upgrades, gameplan and the home
    /// or visiting kit of their uniform, with no stats yet.
    /// </summary>
    public static TeamData ForNewGame(UserData user, bool home)
    {
        Uniform uniform = AppManager.Instance.Configuration.Uniforms.GetByID(user.ActiveUniformID);
        TeamData team = new TeamData();
        team.UserID = user.ID;
        team.Name = user.Name;
        team.DivisionRank = user.UserProgressionData.DivisionRank;
        team.RosterData = user.RosterData;
        team.UpgradesOwned = user.UpgradesOwned;
        team.Gameplan = user.Gameplan;
        team.Uniform = uniform == null ? new UniformData() : (home ? uniform.HomeUniform : uniform.VisitingUniform);
        team.TeamStats = new Stats();
        team.PlayerStats = new DictionaryOfStats();
        return team;
    }
}
