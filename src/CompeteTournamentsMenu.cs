/*
 * Builds a scrolling shell menu that lists either the bracket tournaments the user can enter or,
 * once the user is in one, a single standings row for it. Init prepares the table and calls
 * Refresh. Refresh clears the table and reinserts a header plus rows; each Add method inserts at
 * listPosition and advances it, so rows keep the order they were added. Picking a tournament row
 * calls JoinTournament, which starts the tournament over the network and, when the reply arrives,
 * rebuilds the list through Refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using GameActions;
using Helpers;

public class CompeteTournamentsMenu : ShellMenu
{
	public UIVTable table;
	
	public GameObject headerPrefab;
	public GameObject SinglePlayerTournametItemPrefab;
	public GameObject TournamentStandingsItemPrefab;
	public GameObject TurnHeaderPrefab;
	
	// Private member data
	private int listPosition = 0;

	/// --------------------------------------------------
    /// ShellMenu implementation
    /// --------------------------------------------------
	public override void Init()
	{
		base.Init();
		
		table.Init();
		
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	/// -------------------------------------------------------
	#region Protected Methods
	public override void Refresh()
	{
		// Clearing first and resetting listPosition below lets Refresh run repeatedly, for example
		// after joining, without stacking old rows.
		table.Clear();

		base.Refresh();

		listPosition = 0;
		if (ShouldShowJoinTournamentList())					// show the list of tournaments that can be joined
		{
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("AVAILABLE TOURNAMENTS"));

			List<BracketTournament> lbterConfigs = AppManager.Instance.Configuration.BracketTournaments.Tournaments;
			// Sort indices are walked from 1 to Count inclusive. If Tournaments is null, the
			// lifted comparison with null is false, so no rows are added under the header.
			for(int i = 1; i <= lbterConfigs?.Count ; i++)
	        {
				BracketTournament lbterConfig = AppManager.Instance.Configuration.BracketTournaments.GetBySortIndex(i);

				//  always add tournaments that you are eligible to join
				if ((lbterConfig != null) &&
					(lbterConfig.MinDivisionRankAllowedToEnter <= AppManager.Instance.UserData.UserProgressionData.DivisionRank) &&
					(lbterConfig.MaxDivisionRankAllowedToEnter >= AppManager.Instance.UserData.UserProgressionData.DivisionRank))
					AddBracketTournamentItem(lbterConfig);
			}
		}
		else																					// show yout tournament progress
		{
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("TOURNAMENT PROGRESS"));
			AddTournamentStandingsItem(AppManager.Instance.UserData.BracketTournamentData);
		}
	}
#endregion

	/// -------------------------------------------------------
	#region Private Methods
	
	/// -------------------------------------------------------
	/// Check if we should show the list of tournaments to join
	/// or if the user is currently engaged in a tournament
	/// -------------------------------------------------------
	private bool ShouldShowJoinTournamentList()
	{
		bool bRet = false;
		
		BracketTournamentData bterData = AppManager.Instance.UserData.BracketTournamentData;
		// The join list is shown when there is no tournament data, no tournament id, or the
		// finished tournament's follow-up menu was dismissed. Otherwise the standings view is
		// shown.
		if (bterData == null || bterData.BracketTournamentId == null || bterData.PostTourneyMenuDismissed)
		{
			bRet =  true;
		}
		
		return bRet;
	}
	
	/// -------------------------------------------------------
	/// Add the tournament item
	/// -------------------------------------------------------
	private void AddBracketTournamentItem(BracketTournament bracketTournament)
	{
		GameObject go = (GameObject)Instantiate(SinglePlayerTournametItemPrefab);
		if(go != null)
		{
			table.InsertItem(go, listPosition, null);
			listPosition++;

			SinglePlayerTournamentItem item = go.GetComponent<SinglePlayerTournamentItem>();
			// The row holds JoinTournament as its callback and passes back the tournament it
			// displays.
			item.Set(bracketTournament, JoinTournament);
			SetForwardEventsTarget(go, table.gameObject);
		}
	}

	private void AddHeaderItem(string strText)
	{
		GameObject go = (GameObject)Instantiate(TurnHeaderPrefab);
		if(go != null)
		{
			table.InsertItem(go, listPosition, null);
			listPosition++;

			TurnHeader item = go.GetComponent<TurnHeader>();
			item.Set(strText);
			SetForwardEventsTarget(go, table.gameObject);
		}
	}
	
	private void AddTournamentStandingsItem(BracketTournamentData bracketTournamentData)
	{
		GameObject go = (GameObject)Instantiate(TournamentStandingsItemPrefab);
		if(go != null)
		{
			table.InsertItem(go, listPosition, null);
			listPosition++;
			
			TournamentStandingsItem item = go.GetComponent<TournamentStandingsItem>();
			// Standings rows get no callback.
			item.Set(bracketTournamentData, null);
			SetForwardEventsTarget(go, table.gameObject);
		}
	}
	
	/// -------------------------------------------------------
	/// Join the selected tournament
	/// -------------------------------------------------------
	private void JoinTournament(BracketTournament bracketTournament)
	{
		// ProposeClick must accept the click before anything happens. The list check is repeated
		// so a join only starts while the user is not already in a tournament.
		if (ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
		{
			if (ShouldShowJoinTournamentList())
			{
				// The progress popup stays up until the callback hides it, after the list has been
				// rebuilt.
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				BracketTournamentActions.StartSinglePlayerTournament(bracketTournament, delegate(bool status)
				{
					if (status)
					{
						// The entry fee goes to analytics only on success, but the main menu and
						// this list are refreshed either way.
						GameAnalytics.ReportCurrencySpentOnAnItem(bracketTournament.EntryFeeCurrencyType, bracketTournament.EntryFeeAmount, bracketTournament.Name , "Tournament");
					}
					
					ShellManager.Instance.RefreshMainMenuAfterUserJoinsTournament();
					
					table.ScrollToTop();
					// After a successful join, Refresh finds tournament data and switches to the
					// progress view.
					Refresh();
					
					NetworkPopupsManager.Instance.HideNetworkProgress();
				});
			}
		}
	}
	#endregion
}
