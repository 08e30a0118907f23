using System;
using System.Xml.Serialization;

/// <summary>
/// One round of the user's bracket tournament: the opponent, the game played for it ("-1" until
/// one is created), the user's wins and losses in it and the score of its latest game.
/// </summary>
[Serializable]
[XmlType("BracketTournamentRoundData")]
public class BracketTournamentRoundData
{
    [XmlAttribute("GameID")] public string GameID { get; set; } = "-1";
    [XmlAttribute("Wins")] public int Wins { get; set; }
    [XmlAttribute("Losses")] public int Losses { get; set; }
    [XmlAttribute("FinalScoreUserMostRecentGame")] public int FinalScoreUserMostRecentGame { get; set; }
    [XmlAttribute("FinalScoreOpponentMostRecentGame")] public int FinalScoreOpponentMostRecentGame { get; set; }
    [XmlElement("Opponent")] public UserDataForTournament Opponent { get; set; }

    [XmlIgnore]
    public string OpponentName
    {
        get { return Opponent == null ? null : Opponent.Name; }
    }

    /// <summary>
    /// The configured uniform the opponent plays in, null when none is set.
    /// </summary>
    [XmlIgnore]
    public Uniform OpponentUniform
    {
        get { return Opponent == null ? null : AppManager.Instance.Configuration.Uniforms.GetByID(Opponent.ActiveUniformID); }
    }
}
