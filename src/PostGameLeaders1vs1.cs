/*
 * Fills a one-versus-one post-game card that compares a single, randomly chosen leader category
 * between the user team and the opponent. Set picks the category and writes its title. For each
 * team it then finds the roster player with the highest value of that category's stat, shows them
 * in a PlayerItem and writes their numbers beside it. The ID lookup and each label builder repeat
 * the same roster search, so the player shown and the numbers shown come from the same result.
 */
using System;


/// <summary>
/// Fields come in pairs: the 1 fields hold the user team and the 2 fields hold the opponent.
/// </summary>
public class PostGameLeaders1vs1 : UnityEngine.MonoBehaviour
{
	public UILabel LeaderType;
	
	public UILabel Team1NameLabel;
	public UILabel Stat1Label;
	public PlayerItem Player1Leader;
	
	public UILabel Team2NameLabel;
	public UILabel Stat2Label;
	public PlayerItem Player2Leader;
	
	GameData game;
	
	public void Set(GameData activeGame)
	{
		this.game = activeGame;		
		
		Team1NameLabel.text = this.game.UserTeam().Name;
		Team2NameLabel.text = this.game.OpponentTeam().Name;
		
		PostGameLeaderType leaderType = PostGameLeaderType.PASSING;
		// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to the
		// number of PostGameLeaderType names minus one before the cast; it always replaces the
		// PASSING value set above.
		leaderType = (PostGameLeaderType) (UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(PostGameLeaderType)).Length));
		
		LeaderType.text = GetLeaderTypeLabel(leaderType);
		
		// Each team's search runs twice, once for the PlayerItem and once for the stat text; both
		// use the same stat, so they name the same player.
		Player1Leader.Set(GetLeaderID(this.game.UserTeam(), leaderType), EPlayerPosition.None);
		Stat1Label.text = GetLeaderLabel(this.game.UserTeam(), leaderType);
		
		Player2Leader.Set(GetLeaderID(this.game.OpponentTeam(), leaderType), EPlayerPosition.None);
		Stat2Label.text = GetLeaderLabel(this.game.OpponentTeam(), leaderType);
	}

	/// <summary>
	/// Maps the category to a fixed English heading; unknown values give an empty string.
	/// </summary>
	string GetLeaderTypeLabel(PostGameLeaderType postGameLeaderType)
	{
		string label = string.Empty;
		
		switch (postGameLeaderType)
		{
		case PostGameLeaderType.PASSING:
			label = "Top Passers";
			break;
		case PostGameLeaderType.RUSHING:
			label = "Top Rushers";
			break;
		case PostGameLeaderType.RECEIVING:
			label = "Top Receivers";
			break;			
		case PostGameLeaderType.TACKLING:
			label = "Top Tacklers";
			break;
		default:
			break;
		}
		
		return label;
	}
	
	string GetLeaderLabel(TeamData team, PostGameLeaderType postGameLeaderType)
	{
		string label = string.Empty;
		
		switch (postGameLeaderType)
		{
		case PostGameLeaderType.PASSING:
			label = GetPassingPostGameLeaderLabel(team);
			break;
		case PostGameLeaderType.RUSHING:
			label = GetRushingPostGameLeaderLabel(team);
			break;
		case PostGameLeaderType.RECEIVING:
			label = GetReceivingPostGameLeaderLabel(team);
			break;			
		case PostGameLeaderType.TACKLING:
			label = GetTacklingPostGameLeaderLabel(team);
			break;
		default:
			break;
		}
		
		return label;
	}
	
	/// <summary>
	/// Maps each category to the stat that decides the leader (passing, rushing or receiving yards,
	/// or defensive tackles); unknown values return an empty string.
	/// </summary>
	string GetLeaderID(TeamData team, PostGameLeaderType postGameLeaderType)
	{
		string label = string.Empty;
		
		switch (postGameLeaderType)
		{
		case PostGameLeaderType.PASSING:
			label = GetBestPlayerID(team, EStats.PassingYards);
			break;
		case PostGameLeaderType.RUSHING:
			label = GetBestPlayerID(team, EStats.RushingYards);
			break;
		case PostGameLeaderType.RECEIVING:
			label = GetBestPlayerID(team, EStats.ReceivingYards);
			break;			
		case PostGameLeaderType.TACKLING:
			label = GetBestPlayerID(team, EStats.DefenseTackles);
			break;
		default:
			break;
		}
		
		return label;
	}
	
	/// <summary>
	/// Finds the leading roster position, then returns the ID from the player record that the
	/// app-wide list returns for that position's ID.
	/// </summary>
	string GetBestPlayerID(TeamData team, EStats bestStat)
	{
        DictionaryOfStats stats = team.PlayerStats;
		string playerID = string.Empty;
		ERosterPositionType roster = GetPositionWithLargestStatValue(team, stats, bestStat);
		playerID = team.RosterData.GetID(roster);
		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		return playerData.ID;
	}
	
	/// <summary>
	/// Unlike the PostGameLeaders versions, these builders leave the name out of the text and start
	/// with a space, giving " (18-27, 240)" from PassesComplete, PassesThrown and PassingYards in
	/// that order.
	/// </summary>
	string GetPassingPostGameLeaderLabel(TeamData team)
	{
		string label = string.Empty;
		string playerName = string.Empty;
		int attempts = 0;
		int completions = 0;
		int yards = 0;
		
		DictionaryOfStats stats = team.PlayerStats;
		string playerID = string.Empty;
		ERosterPositionType roster = GetPositionWithLargestStatValue(team, stats, EStats.PassingYards);
		playerID = team.RosterData.GetID(roster);
        
		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		playerName = playerData.PostGameLeaderName();
		
		if (playerID != null)
		{
			attempts = stats.Get(playerID, EStats.PassesComplete);
			completions = stats.Get(playerID, EStats.PassesThrown);
			yards = stats.Get(playerID, EStats.PassingYards);	
		}
		
		label = " " + "(" + attempts + "-" + completions + ", " + yards + ")";
		
		return label;
	}
	
	/// <summary>
	/// Formats " (attempts-yards)", for example " (12-55)".
	/// </summary>
	string GetRushingPostGameLeaderLabel(TeamData team)
	{
		string label = string.Empty;
		string playerName = string.Empty;
		int attempts = 0;
		int yards = 0;
		
		DictionaryOfStats stats = team.PlayerStats;
		string playerID = string.Empty;
		ERosterPositionType roster = GetPositionWithLargestStatValue(team, stats, EStats.RushingYards);
		playerID = team.RosterData.GetID(roster);		
		
		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		playerName = playerData.PostGameLeaderName();
		
		if (playerID != null)
		{
			attempts = stats.Get(playerID, EStats.RushesAttempted);
			yards = stats.Get(playerID, EStats.RushingYards);	
		}
		
		label = " " + "(" + attempts + "-" + yards + ")";		
		
		return label;
	}

	/// <summary>
	/// Formats " (receptions-yards)", for example " (4-61)".
	/// </summary>
	string GetReceivingPostGameLeaderLabel(TeamData team)
	{
		string label = string.Empty;
		string playerName = string.Empty;
		int recepts = 0;
		int yards = 0;
		
		DictionaryOfStats stats = team.PlayerStats;
		string playerID = string.Empty;
		ERosterPositionType roster = GetPositionWithLargestStatValue(team, stats, EStats.ReceivingYards);
		playerID = team.RosterData.GetID(roster);	

		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		playerName = playerData.PostGameLeaderName();
		
		if (playerID != null)
		{
			recepts = stats.Get(playerID, EStats.Receptions);
			yards = stats.Get(playerID, EStats.ReceivingYards);	
		}
		
		label = " " + "(" + recepts + "-" + yards + ")";		
		
		return label;
	}
	
	/// <summary>
	/// Only DefenseTackles goes into the text, so 7 tackles give " (7)".
	/// </summary>
	string GetTacklingPostGameLeaderLabel(TeamData team)
	{
		string label = string.Empty;
		string playerName = string.Empty;
		int tackles = 0;
		int sacks = 0;
		
		DictionaryOfStats stats = team.PlayerStats;
		string playerID = string.Empty;
		ERosterPositionType roster = GetPositionWithLargestStatValue(team, stats, EStats.DefenseTackles);
		playerID = team.RosterData.GetID(roster);	

		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		playerName = playerData.PostGameLeaderName();
		
		if (playerID != null)
		{
			tackles = stats.Get(playerID, EStats.DefenseTackles);
		}
		
		label = " " + "(" + tackles + ")";		
		
		return label;
	}

	/// <summary>
	/// Same search as in PostGameLeaders: the first strictly larger value wins, empty slots are
	/// skipped, and with nothing above 0 the result is First. Values 0, 5, 9, 9 over four slots
	/// pick the third.
	/// </summary>
	ERosterPositionType GetPositionWithLargestStatValue (TeamData team, DictionaryOfStats statValuesToSearchWith, EStats statTypeToSearchWith)
	{
		string playerID = string.Empty;			
		int topValue = 0;
		int compareValue = 0;
		ERosterPositionType roster = ERosterPositionType.First;
		
		for (ERosterPositionType i = ERosterPositionType.First; i < ERosterPositionType.Count; i++)
		{
			playerID = team.RosterData.GetID(i);
			if (playerID != null)
			{
				compareValue = statValuesToSearchWith.Get(playerID, statTypeToSearchWith);
				if (compareValue > topValue)
				{
					topValue = compareValue;
					roster = i;
				}
			}
		}
		return roster;
	}

}
