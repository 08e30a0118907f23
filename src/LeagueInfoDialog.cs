/*
 * Fills a dialog for one league: a LeagueItem summary at the top, and a table holding a standings
 * header followed by one row per scoreboard entry, with the current user's row highlighted. Set
 * stores the league data that later row builders and button handlers read, so it must be called
 * before them. Buttons inside the summary send their messages to this dialog with the league data
 * as the parameter, and these messages reach the Pressed handlers below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class LeagueInfoDialog : UIDialog
{
	public LeagueItem 	leagueInfo;
	
	// UI Table items
	public UIVTable 	table;
	
	public GameObject   standingsHeaderItem;
	public GameObject   standingItem;
	
	public GameObject	homeHeaderItem;
	public GameObject	awayHeaderItem;
	public GameObject 	gameItem;
	
	private LeagueData  leagueData;
	
	/// <summary>
	/// A null leagueData is stored but leaves the summary and table untouched.
	/// </summary>
	public void Set(LeagueData leagueData)
	{
		this.leagueData = leagueData;
	
	    if (leagueData != null) 
		{
			if(leagueInfo != null)
			{
				leagueInfo.Set(leagueData);	
				// Routes the summary's button messages to this dialog and passes leagueData as
				// each handler's argument.
				ShellMenu.SetButtonMessageTarget(leagueInfo.gameObject, this.gameObject, 	 leagueData);
	   		}

			AddHeader(standingsHeaderItem);
			AddScoreboard();
	    }
	}
	
	/// -------------------------------------------------------
	/// Private member functions 
	/// -------------------------------------------------------
	
	private void AddScoreboard()
	{
		List<LeagueScoreboardUser> scoreboardList = leagueData.GetScoreboardData();
		// Rows are appended in the order GetScoreboardData returns them.
		for(int i = 0; i < scoreboardList.Count; i++)
		{
			AddScoreboardItem(scoreboardList[i]);
		}
	}
	
	private void AddScoreboardItem(LeagueScoreboardUser user)
	{
		GameObject go = (GameObject)Instantiate(standingItem);
		if(go != null)
		{
			table.AddItem(go, null);
			
			LeagueStandingItem leagueStandingItem = go.GetComponent<LeagueStandingItem>();
			if(leagueStandingItem != null)
			{
				// Highlights the row whose ID equals the signed-in user's ID.
				leagueStandingItem.Set(user, user.ID.Equals(AppManager.Instance.UserData.ID));
			}
		}
		
		SetForwardEventsTarget(go, table.gameObject);
	}

	private void AddHomeGames()
	{
		LeagueUserData userData = leagueData.GetLeagueUserDataForID(AppManager.Instance.UserData.ID);
		if(userData != null)
		{
			var games = userData.LeagueGameProgressionDataList;
			if(games != null)
			{
				for(int i = 0; i < games.Count; i++)
				{
					string name = string.Empty;
					LeagueUserData opponentUser = leagueData.GetLeagueUserDataForID(games[i].OpponentId);
					if(opponentUser != null)
					{
						name = opponentUser.Name;
					}

					// Score text puts the opponent's score first; for example, opponent 3 and user
					// 5 gives "3 - 5". A tie reads WON because the test is greater-or-equal.
					string score = string.Format("{0} - {1}", games[i].OpponentFinalScore, games[i].UserFinalScore);

					string result = Strings.GetString("LOST");
					if(games[i].UserFinalScore >= games[i].OpponentFinalScore)
					{
						result = Strings.GetString("WON");
					}

					AddGame(name,result, score);
				}
			}
		}
	}
	
	private void AddAwayGames()
	{
	}


	private void AddGame(string teamName, string result, string score)
	{
		GameObject go = (GameObject)Instantiate(gameItem);
		if(go != null)
		{
			table.AddItem(go, null);
			
			LeagueGameMiniItem leagueGameMiniItem = go.GetComponent<LeagueGameMiniItem>();
			if(leagueGameMiniItem != null)
			{
				leagueGameMiniItem.Set(teamName, result, score);
			}
		}
		
		SetForwardEventsTarget(go, table.gameObject);
	}
	
	private void AddHeader(GameObject headerPrefab)
	{
		GameObject go = (GameObject)Instantiate(headerPrefab);
		if(go != null)
		{
			table.AddItem(go, null);
		}
		SetForwardEventsTarget(go, table.gameObject);

	}

	/// -------------------------------------------------------
	/// Handle Button Actions
	/// -------------------------------------------------------
	private void LeagueChatPressed(object leagueDataObj)
	{
		// mark as read
		AppManager.Instance.UserData.LeagueList.Get(leagueData.LeagueId).UnreadMessageCount = 0;

		if (leagueData != null)
		{
			ShellManager.Instance.ShowLeagueChatDialog(leagueData);
			leagueInfo.ShowChatIndicators(false);
		}
	}
	
	private void StartGamePressed(object leagueDataObj)
	{
		// The argument is the LeagueData that Set passed to SetButtonMessageTarget.
		LeagueData userData =  (LeagueData)leagueDataObj;
		if(userData != null)
		{
			ShellManager.Instance.StartNextLeagueGame(userData);
		}
	}
	
	private void CollectRewardPressed(object leagueDataObj)
	{
		LeagueData userData =  (LeagueData)leagueDataObj;
		if(userData != null)
		{
			ShellManager.Instance.CollectLeagueReward(userData);
		}
	}
	
	private void JoinNewLeaguePressed(object leagueDataObj)
	{
		// Hands off to the league list screen and closes this dialog.
		ShellManager.Instance.CompeteLeaguesPressed();
		Close();
	}
}
