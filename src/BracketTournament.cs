using System;
using System.Xml.Serialization;

/// <summary>
/// A single-player bracket tournament: the entry fee, the divisions allowed in, the division its
/// opponents come from, the payoff table of each round's win and loss, and the player it awards.
/// </summary>
[Serializable]
[XmlType("BracketTournament")]
public class BracketTournament
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("SortIndex")] public int SortIndex { get; set; }
    [XmlAttribute("EntryFeeCurrencyType")] public ECurrencyType EntryFeeCurrencyType { get; set; }
    [XmlAttribute("EntryFeeAmount")] public int EntryFeeAmount { get; set; }
    [XmlAttribute("MinDivisionRankAllowedToEnter")] public int MinDivisionRankAllowedToEnter { get; set; }
    [XmlAttribute("MaxDivisionRankAllowedToEnter")] public int MaxDivisionRankAllowedToEnter { get; set; }
    [XmlAttribute("DivisionRankIDOpponents")] public int DivisionRankIDOpponents { get; set; }

    /// <summary>
    /// The player the champion gets; one the user already owns is swapped for a similar one.
    /// </summary>
    [XmlAttribute("RewardPlayerID")] public string RewardPlayerID { get; set; }

    [XmlAttribute("EndOfGameRewardPayoffMappingFirstRoundWin")] public int EndOfGameRewardPayoffMappingFirstRoundWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFirstRoundLoss")] public int EndOfGameRewardPayoffMappingFirstRoundLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSecondRoundWin")] public int EndOfGameRewardPayoffMappingSecondRoundWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSecondRoundLoss")] public int EndOfGameRewardPayoffMappingSecondRoundLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSemiFinalWin")] public int EndOfGameRewardPayoffMappingSemiFinalWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSemiFinalLoss")] public int EndOfGameRewardPayoffMappingSemiFinalLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFinalsWin")] public int EndOfGameRewardPayoffMappingFinalsWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFinalsLoss")] public int EndOfGameRewardPayoffMappingFinalsLoss { get; set; }

    /// <summary>
    /// The reward player, or the substitute the local user would get because they own him.
    /// </summary>
    public string GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster()
    {
        return AppManagerUtils.GetRewardPlayerIDToAwardGivenLocalUsersTeam(RewardPlayerID, null, null, false);
    }
}
