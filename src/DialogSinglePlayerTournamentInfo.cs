/*
 * Lists the configured single-player bracket tournaments that the user's division rank allows, and
 * lets the user join one. Set walks the tournaments by sort index and adds a row for each eligible
 * one. A row's join button calls JoinTournament, which shows a progress popup and starts the
 * tournament on the server. When the request returns, it refreshes the main menu and closes the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSinglePlayerTournamentInfo : UIDialog
{
	public UIVTable TournamentsTable = null;
	
	public GameObject SinglePlayerTournametItemPrefab  = null;
	
	/// <summary>
	/// The next row index to insert at; each inserted row advances it, so rows keep sort-index
	/// order.
	/// </summary>
	private int listPosition = 0;
	//-------------------------------------------------------------------------------------------------	
	public void Set()
	{
		List<BracketTournament> list = AppManager.Instance.Configuration.BracketTournaments.Tournaments;
		int count = (list != null) ? list.Count : 0;
		
		listPosition = 0;
		
		// Sort indices run from 1 to the list count, and any index for which GetBySortIndex
		// returns null is skipped.
		for(int i = 1; i <= count; i++)
		{
			BracketTournament tournament = AppManager.Instance.Configuration.BracketTournaments.GetBySortIndex(i);
			// Both rank bounds are inclusive, so a tournament for ranks 3 to 5 shows for a user at
			// rank 3 or rank 5.
			if(tournament != null && 
			   tournament.MinDivisionRankAllowedToEnter <= AppManager.Instance.UserData.UserProgressionData.DivisionRank &&
			   tournament.MaxDivisionRankAllowedToEnter >= AppManager.Instance.UserData.UserProgressionData.DivisionRank )
			{
				AddBracketTournamentItem(tournament);
			}
		}
	}

	//-------------------------------------------------------------------------------------------------	
	public void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}

	//-------------------------------------------------------------------------------------------------	
	private void AddBracketTournamentItem(BracketTournament bracketTournament)
	{
		GameObject item = (GameObject)GameObject.Instantiate(SinglePlayerTournametItemPrefab);
		
		if (item != null)
		{
			TournamentsTable.InsertItem( item, listPosition );
			listPosition ++;

			SinglePlayerTournamentItem tournamentItem = item.GetComponent<SinglePlayerTournamentItem>();
			tournamentItem.Set(bracketTournament, JoinTournament);

			SetForwardEventsTarget(item, TournamentsTable.gameObject);
		}
	}
	
	//------------------------------------------------------------------	
	private void JoinTournament(BracketTournament bracketTournament) 
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		GameActions.BracketTournamentActions.StartSinglePlayerTournament(bracketTournament, (bool status) =>
		{
			if(status)
			{
				// Entry-fee spending is reported only on success. The refresh, the close and the
				// hiding of the progress popup happen whatever the status.
				GameAnalytics.ReportCurrencySpentOnAnItem(bracketTournament.EntryFeeCurrencyType, bracketTournament.EntryFeeAmount, bracketTournament.Name, "Tournament");
			}
			
			ShellManager.Instance.RefreshMainMenuAfterUserJoinsTournament();
			
			Close();
			
			NetworkPopupsManager.Instance.HideNetworkProgress();
		});
	}
}
