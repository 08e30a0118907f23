/// <summary>
/// Fills a post-game box with both team names and three leader lines per team, for passing, rushing
/// and receiving. For each line the roster is scanned for the player with the highest value of the
/// matching yards stat. That player's display name is looked up in the app-wide player list and
/// their numbers are formatted into a short text. The user team goes into the Player1 labels and
/// the opponent into the Player2 labels.
/// </summary>
public class PostGameLeaders : UnityEngine.MonoBehaviour
{	
	public UILabel Player1NameLabel;
	public UILabel Player1Leader1Label;
	public UILabel Player1Leader2Label;
	public UILabel Player1Leader3Label;
	
	public UILabel Player2NameLabel;
	public UILabel Player2Leader1Label;
	public UILabel Player2Leader2Label;
	public UILabel Player2Leader3Label;
	
	GameData game;
	
	public void Set(GameData activeGame)
	{
		this.game = activeGame;		
		
		Player1NameLabel.text = this.game.UserTeam().Name;
		Player2NameLabel.text = this.game.OpponentTeam().Name;
		
		Player1Leader1Label.text = GetLeaderLabel(this.game.UserTeam(), PostGameLeaderType.PASSING);
		Player1Leader2Label.text = GetLeaderLabel(this.game.UserTeam(), PostGameLeaderType.RUSHING);
		Player1Leader3Label.text = GetLeaderLabel(this.game.UserTeam(), PostGameLeaderType.RECEIVING);
		
		Player2Leader1Label.text = GetLeaderLabel(this.game.OpponentTeam(), PostGameLeaderType.PASSING);
		Player2Leader2Label.text = GetLeaderLabel(this.game.OpponentTeam(), PostGameLeaderType.RUSHING);
		Player2Leader3Label.text = GetLeaderLabel(this.game.OpponentTeam(), PostGameLeaderType.RECEIVING);
	}
	
	/// <summary>
	/// Dispatches on the leader type; any other value returns an empty string.
	/// </summary>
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
		default:
			break;
		}
		
		return label;
	}
	
	/// <summary>
	/// Produces "Name (a-b, yards)", where a and b are read from PassesComplete and PassesThrown in
	/// that order; 18 complete, 27 thrown and 240 yards give "Name (18-27, 240)".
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
		// When nobody has a positive stat this falls back to the first roster position, so that
		// player's line is shown.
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
		
		label = playerName + " " + "(" + attempts + "-" + completions + ", " + yards + ")";
		
		return label;
	}
	
	/// <summary>
	/// Formats "Name (attempts-yards)"; 12 rushes for 55 yards give "Name (12-55)".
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
		
		label = playerName + " " + "(" + attempts + "-" + yards + ")";
		
		return label;
	}

	/// <summary>
	/// Formats "Name (receptions-yards)"; 4 catches for 61 yards give "Name (4-61)".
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
		
		label = playerName + " " + "(" + recepts + "-" + yards + ")";
		
		return label;
	}

	/// <summary>
	/// Walks every roster position from First up to Count, skips empty slots, and keeps the
	/// position whose stat is strictly greater than all before it. Ties keep the earlier position,
	/// and if every value is 0 or below the result stays First. Values 0, 30, 30 pick the second
	/// position.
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
