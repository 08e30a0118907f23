/*
 * Fills one standings row from a scoreboard entry and shows its highlight only when the caller
 * asks, as LeagueInfoDialog does for the signed-in user's row.
 */
using UnityEngine;

public class LeagueStandingItem : MonoBehaviour 
{
	public UILabel 		TeamNameLabel;
	public UILabel 		WinsLossesLabel;
	public UILabel		PercentageLabel;
	public UILabel		GamesBehindLabel;
	
	public GameObject 	HighlightRoot;
	/// -------------------------------------------------------
	/// Public member function implmentation
	/// -------------------------------------------------------
	
	public void Set(LeagueScoreboardUser scoreboardUser, bool highlight)
	{
		if(TeamNameLabel != null)
		{
			TeamNameLabel.text = scoreboardUser.Name;
		}
		if(WinsLossesLabel != null)
		{
			// Reads as wins then losses; for example, 5 wins and 2 losses gives "5 - 2".
			WinsLossesLabel.text = string.Format("{0} - {1}", scoreboardUser.iWins, scoreboardUser.iLosses);	
		}
		if(PercentageLabel != null)
		{
			PercentageLabel.text = scoreboardUser.PctToDisplay;
		}
		if(GamesBehindLabel != null)
		{
			GamesBehindLabel.text = scoreboardUser.GamesBack;
		}
		if(HighlightRoot != null)
		{
			if(highlight)
			{
				HighlightRoot.SetActive(true);
			}
			else
			{
				HighlightRoot.SetActive(false);
			}
		}
	}
}
