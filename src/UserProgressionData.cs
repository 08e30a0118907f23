using GameServer;
using System;
using System.Xml.Serialization;

/// <summary>
/// Class that stores extra data that is sent to the server with the UserData.
/// </summary>
[System.Serializable]
[XmlType("UserProgressionData")]
public class UserProgressionData : Serializable<UserProgressionData>
{
	#region Properties

	/// <summary>
	/// The XML attribute names are the stored keys. XmlSerializer ignores unknown attributes, so
	/// renaming one makes previously saved values load as defaults.
	/// </summary>
	[XmlAttribute("DivisionRank")]
	public int DivisionRank { get; set; }

	[XmlAttribute("DivisionWins")]
	public int DivisionWins { get; set; }

	[XmlAttribute("CurrentlyInPlayoffs")]
	public bool CurrentlyInPlayoffs { get; set; }

	[XmlAttribute("PlayoffWins")]
	public int PlayoffWins { get; set; }

	[XmlAttribute("PlayoffLosses")]
	public int PlayoffLosses { get; set; }

	[XmlAttribute("HighestDivisionChampionships")]
	public int HighestDivisionChampionships { get; set; }

	// There variables are set to True in response to whether the current User has just been promoted/stayed or relegated.
	[XmlAttribute("JustMadePlayoffs")]
	public bool JustMadePlayoffs { get; set; }

	[XmlAttribute("JustWonPlayoffsAndGotPromoted")]
	public bool JustWonPlayoffsAndGotPromoted { get; set; }

	[XmlAttribute("DivisionRankForMostRecentPlayoffWin")]
	public int DivisionRankForMostRecentPlayoffWin { get; set; }

	[XmlAttribute("JustWonPlayoffsForHighestDivChampionship")]
	public bool JustWonPlayoffsForHighestDivChampionship { get; set; }

	[XmlAttribute("JustLostPlayoffs")]
	public bool JustLostPlayoffs { get; set; }

	#endregion
}
