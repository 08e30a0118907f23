/*
 * Holds the user's overall record and championship counts by competition type as XML attributes,
 * with head-to-head entries stored as repeated HeadToHeadStat elements; it has no logic of its
 * own.
 */
using GameServer;
using System;
using System.Xml.Serialization;
using DataContracts;
using System.Collections.Generic;

/// <summary>
/// Class that stores extra data that is sent to the server with the UserData.
/// </summary>
[System.Serializable]
[XmlType("UserStatData")]
public class UserStatData : Serializable<UserStatData>
{	
	#region Properties
	
	[XmlAttribute("OverallWins")]
	public int OverallWins { get; set; }
	
	[XmlAttribute("OverallLosses")]
	public int OverallLosses { get; set; }
	
	[XmlAttribute("OverallStreak")]
	public int OverallStreak { get; set; }
	
	[XmlAttribute("PublicLeagueChampionships")]
	public int PublicLeagueChampionships { get; set; }
	
	[XmlAttribute("PrivateLeagueChampionships")]
	public int PrivateLeagueChampionships { get; set; }
	
	[XmlAttribute("LeaderboardTournamentChampionships")]
	public int LeaderboardTournamentChampionships { get; set; }
	
	[XmlAttribute("BracketPlayoffChampionships")]
	public int BracketPlayoffChampionships { get; set; }
	
	/// <summary>
	/// Not initialized here, so on a newly constructed instance it stays null until it is assigned
	/// or filled by deserialization.
	/// </summary>
	[XmlElement("HeadToHeadStat")]
	public List<HeadToHeadStat> HeadToHeadStats { get; set; }
	
	#endregion
}
