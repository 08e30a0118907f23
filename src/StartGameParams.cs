using System;
using System.Collections.Generic;
using GameServer;

/// <summary>
/// Contains the game configurations and parameters, to be used by an instance of the game implementation.
/// </summary>
public class StartGameParams
{
	/// <summary>
	/// The expiry defaults to DateTime.MaxValue, so a match never expires unless a caller sets one.
	/// The null league and name override mean none is in use.
	/// </summary>
	public StartGameParams( )
	{
		FullSimulation = false;
		Error = false;
		LeagueID = null;
		DateTimeAutoExpire = DateTime.MaxValue;
		OverrideOpponentName = null;
	}
	
	/// <summary>
	/// The type of match being simulated.
	/// </summary>
	public MatchType MatchType { get; set; }
	
	/// <summary>
	/// Whether an error occurred when starting the game.
	/// </summary>
	public bool Error { get; set; }

	/// <summary>
	/// More details on the error.
	/// </summary>
	public string ErrorDescription { get; set; }
	
	/// <summary>
	/// The opponent ID.
	/// </summary>
	public string OpponentID { get; set; }
    /// <summary>
    /// The nickname is separate from OverrideOpponentName.
    /// </summary>
    public string OpponentNickName { get; set; }

    public List<UserAttribute> OpponentAttributes { get; set; }
    /// <summary>
    /// The data necessary to instantiate the simulator to play a game.
    /// </summary>
    public GameData GameData { get; set; }

	/// <summary>
	/// Indicates whether to instantly simulate.
	/// </summary>
	public bool FullSimulation { get; set; }

	/// <summary>
	/// LeagueID, to be used when the match type is league.
	/// </summary>
	public string LeagueID { get; set; }

	/// <summary>
	/// Expire date of the match.
	/// </summary>
	public DateTime DateTimeAutoExpire { get; set; }

	/// <summary>
	/// Override the opponent name to a specified value.
	/// </summary>
	public string OverrideOpponentName { get; set; }
}
