/*
 * Shows one game's statistics in a dialog with two layouts. The team tab lists for-and-against
 * figures, grouped under section headers, in a single vertical table. The player tabs show a name
 * column beside a sortable grid of per-player stats. Initialize works out which side is the
 * current user's, stores both teams' player stats and the user's team stats, and calls Refresh.
 * ChangeTable and the sort-header callback change the tab, group or sort state and call Refresh
 * again, which clears the active table and rebuilds it from prefabs, so every shown row comes from
 * the stored state.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogInGameStats : UIDialog
{
	/// <summary>
	/// The left table holds the header and one name cell per player in its single column; the right
	/// table holds one column per shown stat.
	/// </summary>
	public UIXTable				LeftTable;
	public UIXTable				RightTable;
	public UIVTable				table;
	public ScoreBoard			scoreboard;
	/// <summary>
	/// Prefabs cloned for every header, row and spacer cell; each clone's component is set and the
	/// clone is then added to a table.
	/// </summary>
	public GameObject statsPlayerLeftRowHeaderItem;
	public GameObject statsPlayerRightRowHeaderItem;
	public GameObject statsPlayerLeftRowItem;
	public GameObject statsPlayerRightRowItem;
	public GameObject statsTeamRowItem;
	public GameObject statsTeamRowHeaderItem;
	public GameObject statsSpacerItem;
	
	/// <summary>
	/// Index into the shown stat columns, the ones whose abbreviation doesn't end in "/G", not into
	/// the full stat array; Refresh resets it to 0 when a group has fewer shown columns.
	/// </summary>
	private int					_sortColumn		= 0;
	/// <summary>
	/// Column that was sorted before the last header click; SetSortColumn uses it only to tell
	/// whether the same header was clicked twice.
	/// </summary>
	private int					_lastSortColumn = -1;
	/// <summary>
	/// Descending is the order for any newly chosen column; a second click on the same header flips
	/// it.
	/// </summary>
	private bool				_bSortDescending = true;
	/// <summary>
	/// Stat group within the tab, 0 to 4; any other value falls back to the tab's first group.
	/// </summary>
	private int					currentSubHeader;
	/// <summary>
	/// Player stats of the current user's team and of the other team, assigned in Initialize by
	/// which side the user plays.
	/// </summary>
	private DictionaryOfStats	playerStatsUser;
	private DictionaryOfStats	playerStatsOpponent;
	/// <summary>
	/// Team stats of the user's team, whether it is home or visiting; homeName and visitingName
	/// likewise hold the user's and the opponent's names.
	/// </summary>
	private Stats				homeStats;
	private string				homeName;
	private string				visitingName;
	/// <summary>
	/// Right-table selection saved before a sort refresh and restored after it; -1 means nothing
	/// has been saved.
	/// </summary>
	private int selectedColumn = -1;
	private int selection = -1;
	/// <summary>
	/// Holds a TG_STATS_DISPLAY_TABS value as an int; the team tab is shown until ChangeTable sets
	/// another.
	/// </summary>
	private int activeTab = (int)TG_STATS_DISPLAY_TABS.TEAM;
	
	public void CloseAction()
	{
		// Cancels any Invoke calls still pending on this component before the dialog closes.
		CancelInvoke();
		Close();	
	}
	
	public void OnSubmit()
	{
		
	}
	
	public void Initialize(GameData gameData)
	{
		if( scoreboard != null )
			scoreboard.Set(gameData);
		
		// When the user is the visiting side the teams are swapped, so the user's data always
		// lands in the user fields and in the team tab's first column.
		if(gameData.IsCurrentUserVisitingTeam())
		{
			playerStatsOpponent = gameData.HomeTeam.PlayerStats;
			playerStatsUser = gameData.VisitingTeam.PlayerStats;
			homeStats = gameData.VisitingTeam.TeamStats;
			visitingName = gameData.HomeTeam.Name;
			homeName = gameData.VisitingTeam.Name;
		}
		else
		{
			playerStatsUser = gameData.HomeTeam.PlayerStats;
			playerStatsOpponent = gameData.VisitingTeam.PlayerStats;
			homeStats = gameData.HomeTeam.TeamStats;
			homeName = gameData.HomeTeam.Name;
			visitingName = gameData.VisitingTeam.Name;
		}

		Refresh();
	}
	
	// update the table
	public void ChangeTable(int switchTab, int switchSubHeader)
	{
		// Both values are read during the rebuild by GetaStats, GetHeaderName,
		// DoesPlayerHaveRequiredStats and GetPlayerStats.
		activeTab = switchTab;
		currentSubHeader = switchSubHeader;
		Refresh();
	}
	
	public void Refresh()
	{
		// Only one layout is visible at a time: the team tab shows the vertical table and hides
		// the two player tables, and every other tab does the reverse.
		if(activeTab == (int)TG_STATS_DISPLAY_TABS.TEAM)
		{
					table.gameObject.SetActive(true);
			LeftTable.gameObject.SetActive(false);
			RightTable.gameObject.SetActive(false);
			// clear the current table
			table.Clear();
			
	        // create some new headers and entries
			
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("FIRST DOWNS"), Zenmetor.Localization.Strings.GetString(homeName), Zenmetor.Localization.Strings.GetString(visitingName));
			// Each section pairs a For array with the Against array at the same index, and both
			// are read from the user's team stats. The second column therefore shows what the
			// opponent gained against the user's team, under the opponent's name. The loop runs
			// over the For array's length, so each Against array must be at least as long.
			Stats homeTeamStats = homeStats;
			string col1, col2;
			// With no team stats, each section still gets its header and spacer but no rows.
			if (homeTeamStats != null)
			{
			for(int i = 0, length = FootballStatFormat.aStatsFirstDownsTeamFor.Length; i < length; ++i)
			{
				string text = FootballStatFormat.GetStatNameForTeamForAndAgainst(FootballStatFormat.aStatsFirstDownsTeamFor[i]);
				col1 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsFirstDownsTeamFor[i], homeTeamStats);
				col2 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsFirstDownsTeamAgainst[i], homeTeamStats);
				// Rows whose localized name ends in "/Game" are left out of the table, though
				// their values are still formatted.
				if(!text.EndsWith("/Game"))
					AddRowItem(text, col1, col2);
			
			}
			}

				AddSpacerRowItem();
			
				AddHeaderItem(Zenmetor.Localization.Strings.GetString("PLAYS"), Zenmetor.Localization.Strings.GetString(homeName), Zenmetor.Localization.Strings.GetString(visitingName));
			if (homeTeamStats != null)
			{
			for(int i = 0, length = FootballStatFormat.aStatsPlaysTeamFor.Length; i < length; ++i)
			{
				string text = FootballStatFormat.GetStatNameForTeamForAndAgainst(FootballStatFormat.aStatsPlaysTeamFor[i]);
				col1 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsPlaysTeamFor[i], homeTeamStats);
				col2 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsPlaysTeamAgainst[i], homeTeamStats);
				if(!text.EndsWith("/Game"))
					AddRowItem(text, col1, col2);
			}
			}

				AddSpacerRowItem();
			
				AddHeaderItem(Zenmetor.Localization.Strings.GetString("YARDS"), Zenmetor.Localization.Strings.GetString(homeName), Zenmetor.Localization.Strings.GetString(visitingName));
			if (homeTeamStats != null)
			{
			for(int i = 0, length = FootballStatFormat.aStatsYardsTeamFor.Length; i < length; ++i)
			{
				string text = FootballStatFormat.GetStatNameForTeamForAndAgainst(FootballStatFormat.aStatsYardsTeamFor[i]);
				col1 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsYardsTeamFor[i], homeTeamStats);
				col2 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsYardsTeamAgainst[i], homeTeamStats);
				if(!text.EndsWith("/Game"))
					AddRowItem(text, col1, col2);
			}
			}

				AddSpacerRowItem();
			
				AddHeaderItem(Zenmetor.Localization.Strings.GetString("SPECIAL TEAMS"), Zenmetor.Localization.Strings.GetString(homeName), Zenmetor.Localization.Strings.GetString(visitingName));
			if (homeTeamStats != null)
			{
			for(int i = 0, length = FootballStatFormat.aStatsSpecialTeamsFor.Length; i < length; ++i)
			{
				string text = FootballStatFormat.GetStatNameForTeamForAndAgainst(FootballStatFormat.aStatsSpecialTeamsFor[i]);
				col1 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsSpecialTeamsFor[i], homeTeamStats);
				col2 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsSpecialTeamsAgainst[i], homeTeamStats);
				if(!text.EndsWith("/Game"))
					AddRowItem(text, col1, col2);
			}
			}

				AddSpacerRowItem();
			
				AddHeaderItem(Zenmetor.Localization.Strings.GetString("OTHERS"), Zenmetor.Localization.Strings.GetString(homeName), Zenmetor.Localization.Strings.GetString(visitingName));
			if (homeTeamStats != null)
			{
			for(int i = 0, length = FootballStatFormat.aStatsMiscTeamsFor.Length; i < length; ++i)
			{
				string text = FootballStatFormat.GetStatNameForTeamForAndAgainst(FootballStatFormat.aStatsMiscTeamsFor[i]);
				col1 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsMiscTeamsFor[i], homeTeamStats);
				col2 = FootballStatFormat.GetFormattedTeamStat(FootballStatFormat.aStatsMiscTeamsAgainst[i], homeTeamStats);
				if(!text.EndsWith("/Game"))
					AddRowItem(text, col1, col2);
			}
		}
			
				AddSpacerRowItem();
			
			// Returning here means the player-table build below runs only for the other tabs.
			return ;
		}
		else
		{
					table.gameObject.SetActive(false);
			LeftTable.gameObject.SetActive(true);
			RightTable.gameObject.SetActive(true);
			// The full stat array for the tab and group; it stays the source for the row cells,
			// while shownStats below drives the headers and the sorting.
			EStats[] aStats = GetaStats();
			Debug.Log(" aStats COLOUMN " + aStats.Length);
			int length = aStats.Length;
			int i;
			
			LeftTable.Clear();
			// The left table gets its single column here; the right table gets one column per
			// shown stat below.
			LeftTable.AddColumn();
			RightTable.Clear();
			
			List<string> abbreviations = new List<string>();
			List<EStats> shownStats = new List<EStats>();
			// Stats whose abbreviation ends in "/G" get no column. abbreviations and shownStats
			// stay index-aligned, so a header index maps straight to a stat.
			for(i = 0; i < length; ++i)
			{
				if(!FootballStatFormat.GetStatAbbreviation(aStats[i]).EndsWith("/G"))
				{
					abbreviations.Add(FootballStatFormat.GetStatAbbreviation(aStats[i]));
					shownStats.Add(aStats[i]);
				}
			}

			for(i = 0; i < (abbreviations.Count); ++i)
				RightTable.AddColumn();
			
			// Moving to a group with fewer shown columns resets the sort column and the saved
			// selection column to 0. For example, sort column 7 in a group with 5 shown columns
			// becomes 0.
			if(_sortColumn >= abbreviations.Count)
			{
				_sortColumn = 0;
				selectedColumn = 0;
			}
			// Puts back the selection that SetSortColumn saved before this rebuild.
			if(selectedColumn != -1 && selection != -1)
				RightTable.SetSelection(selectedColumn, selection );
			
			// The sort index is read from the shown stats, which leave out the same "/G" stats
			// as the header, so the highlighted header and the sorted stat match.
			EStats sortStat = EStats.GamesPlayed;
			if(_sortColumn != -1)
				sortStat = shownStats[_sortColumn];
			
			// The left header is the localized group name; the right headers become sort buttons.
			AddLeftHeaderItem(Zenmetor.Localization.Strings.GetString(GetHeaderName()));
			AddRightHeaderItems( abbreviations );
			
			DictionaryOfStats playerStats = GetPlayerStats();
			PlayerData player;
			
			List<string> players = new List<string>();
			List<float> values = new List<float>();
			
			// Only players with stats for the chosen group are listed. Each player gets a sort key
			// parsed from the formatted value of the sort stat, and a formatted value containing a
			// hyphen is given the key 0.
			foreach(string id in playerStats.Items.Keys)
			{
				if(DoesPlayerHaveRequiredStats(id, playerStats))
				{
					players.Add(id);
					string s = FootballStatFormat.GetFormattedPlayerStat(id, sortStat, playerStats);
					if(!s.Contains("-"))
					{
						float v = float.Parse( s ) ;
						values.Add(v);
					}
					else
						values.Add(0f);
				}
			}
			
			// sort
			length = players.Count;
			string sTemp;
			float fTemp;
			// Exchange sort over the parallel players and values lists: for each position i, any
			// later entry that is larger (descending) or smaller (ascending) is swapped in, and
			// equal values are never swapped. Example, descending with 3, 7, 5: i=0 swaps in 7,
			// giving 7, 3, 5, and 5 is not larger than 7; i=1 swaps 5 with 3, giving 7, 5, 3.
			for(i = 0; i < length-1; ++i)
			{
				for(int j = i+1; j < length; j++)
				{
					bool bSwap = false;
					
					if(_bSortDescending)
					{
						if(values[j] > values[i])
							bSwap = true;
					}
					else
					{
						if(values[j] < values[i])
							bSwap = true;
					}
					
					if(bSwap)
					{
						sTemp = players[j];
						players[j] = players[i];
						players[i] = sTemp;
						
						fTemp = values[j];
						values[j] = values[i];
						values[i] = fTemp;
					}
				}
			}
					
			// add them to table
			for(i = 0; i < length; ++i)
			{
				// Looks up each ID in the app's player list; the name is the first character of
				// the first name, a period and the last name, built through a localized format
				// string.
				player = AppManager.Instance.PlayerDataList.getByID(players[i]);
				string name = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), player.Firstname[0], player.Lastname);
				AddLeftItem(name);
				List<string> values3 = new List<string>();
				string formattedValue;
				int length2 = aStats.Length;
				// Formats every stat in the group but keeps only those whose abbreviation doesn't
				// end in "/G", so the cells line up with the right headers.
				for(int j = 0; j < length2; ++j)
				{
					formattedValue = FootballStatFormat.GetFormattedPlayerStat(players[i], aStats[j], playerStats);
					if(!FootballStatFormat.GetStatAbbreviation(aStats[j]).EndsWith("/G"))
						values3.Add(formattedValue);
				}
				AddRightItems(values3);
			
			}
		}
	}
	
	/// <summary>
	/// Picks the user's or the opponent's player stats by tab; the team tab and any other value
	/// fall back to the user's.
	/// </summary>
	private DictionaryOfStats GetPlayerStats()
	{
		if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_PASSING || activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_DEFENSE)
			return playerStatsUser;
		else if(activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_PASSING || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_DEFENSE)
			return playerStatsOpponent;
		
		return playerStatsUser;
	}
	
	/// <summary>
	/// Maps tab and sub-header to a stat array. For 0 to 4, passing tabs give passing, rushing,
	/// receiving, field goals or scoring, and defense tabs give defense, punts, kickoffs, kickoff
	/// returns or punt returns. Any other tab gets the passing array.
	/// </summary>
	private EStats[] GetaStats()
	{
		EStats[] statToReturn = FootballStatFormat.aStatsPassingPlayer;
		
			if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_PASSING || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_PASSING)
			{
			switch(currentSubHeader)
			{
			case 0:
				statToReturn = FootballStatFormat.aStatsPassingPlayer;
				break;
			case 1:
					statToReturn = FootballStatFormat.aStatsRushingPlayer;
				break;
			case 2:
					statToReturn = FootballStatFormat.aStatsReceivingPlayer;
				break;
			case 3:
					statToReturn = FootballStatFormat.aStatsFieldGoalsPlayer;
				break;
			case 4:
					statToReturn = FootballStatFormat.aStatsScoringPlayer;
				break;
			default:
				statToReturn = FootballStatFormat.aStatsPassingPlayer;
				break;
			}
		}
			else if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_DEFENSE || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_DEFENSE)
			{
			switch(currentSubHeader)
			{
			case 0:
					statToReturn = FootballStatFormat.aStatsDefensePlayer;
				break;
			case 1:
					statToReturn = FootballStatFormat.aStatsPuntsPlayer;
				break;
			case 2:
					statToReturn = FootballStatFormat.aStatsKickoffsPlayer;
				break;
			case 3:
					statToReturn = FootballStatFormat.aStatsKickoffReturnsPlayer;
				break;
			case 4:
					statToReturn = FootballStatFormat.aStatsPuntReturnsPlayer;
				break;
			default:
			statToReturn = FootballStatFormat.aStatsDefensePlayer;
				break;
			}
		}
		
		return statToReturn;
	}
	
	/// <summary>
	/// Gives the untranslated group title in the same order as GetaStats, so the left header
	/// matches the stat columns; Refresh localizes it.
	/// </summary>
	private string GetHeaderName()
	{
		string sName = "PASSING";

		if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_PASSING || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_PASSING)
			{
			switch(currentSubHeader)
			{
			case 0:
					sName = "PASSING";
				break;
			case 1:
					sName = "RUSHING";
				break;
			case 2:
					sName = "RECEIVING";
				break;
			case 3:
					sName = "FIELD GOALS";
				break;
			case 4:
					sName = "SCORING";
				break;
			default:
					sName = "PASSING";
				break;
			}
		}
		else if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_DEFENSE || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_DEFENSE)
			{
			switch(currentSubHeader)
			{
			case 0:
					sName = "DEFENSE";
				break;
			case 1:
					sName = "PUNTS";
				break;
			case 2:
					sName = "KICKOFFS";
				break;
			case 3:
					sName = "KICKOFF RET";
				break;
			case 4:
					sName = "PUNT RETURNS";
				break;
			default:
			sName = "DEFENSE";
				break;
			}
		}
		
		return sName;
	}
	
	/// <summary>
	/// Filters players for the current group with the FootballStatFormat check that matches
	/// GetaStats's choice for the same tab and sub-header; any other tab uses the passing check.
	/// </summary>
	private bool DoesPlayerHaveRequiredStats(string ID, DictionaryOfStats playerData)
	{
		bool bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
		
			if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_PASSING || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_PASSING)
			{
			switch(currentSubHeader)
			{
			case 0:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
				break;
			case 1:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveRushingStats(ID, playerData);
				break;
			case 2:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveReceivingStats(ID, playerData);
				break;
			case 3:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveFieldGoalStats(ID, playerData);
				break;
			case 4:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveScoringStats(ID, playerData);
				break;
			default:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
				break;
			}
		}
			else if(activeTab == (int)TG_STATS_DISPLAY_TABS.YOUR_DEFENSE || activeTab == (int)TG_STATS_DISPLAY_TABS.OPPONENT_DEFENSE)
		{
			switch(currentSubHeader)
			{
			case 0:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveDefenseStats(ID, playerData);
				break;
			case 1:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHavePuntStats(ID, playerData);
				break;
			case 2:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveKickoffStats(ID, playerData);
				break;
			case 3:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveKickoffReturnStats(ID, playerData);
				break;
			case 4:
					bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHavePuntReturnStats(ID, playerData);
				break;
			default:
			bDoesPlayerHaveRequiredStats = FootballStatFormat.DoesPlayerHaveDefenseStats(ID, playerData);
				break;
			}
		}
		
		return bDoesPlayerHaveRequiredStats;
	}
	
	/// <summary>
	/// Creates one header cell per abbreviation, marks the cell at _sortColumn, and wires its
	/// button to call SetSortColumn on this dialog with the column index. The index grows only when
	/// a clone was made, so it stays aligned with the columns actually added.
	/// </summary>
	private void AddRightHeaderItems( List<string> headerItems )
	{
		int i = 0;
		foreach(string item in headerItems)
		{
			GameObject itemGo = (GameObject)Instantiate(statsPlayerRightRowHeaderItem);
			if( itemGo != null )
			{
				
				UIButtonMessageWithParam button = itemGo.GetComponent<UIButtonMessageWithParam>();
				if(button != null)
				{
					button.target = gameObject;
					button.functionName = "SetSortColumn";
					button.userParam = i;
				}
				
			    StatsPlayersRightRowHeaderItem statItem = itemGo.GetComponent<StatsPlayersRightRowHeaderItem>();
				statItem.Set(item, i == _sortColumn);
			    RightTable.AddItem(itemGo, i);
				++i;
				SetForwardEventsTarget(itemGo, RightTable.gameObject);
			}
		}
	}
	
	///////////////////////////////////////
	// call backs
	private void SetSortColumn( object param )
	{
		// Reached from the header buttons, with param holding the column index as a boxed int. A
		// new column sorts descending, and the same column again flips the order: clicking 2, then
		// 2 gives ascending, and 2 once more gives descending.
		_lastSortColumn = _sortColumn;
		_sortColumn = (int)param;
		
		if(_sortColumn != _lastSortColumn)
			_bSortDescending = true;
		else
			_bSortDescending = !_bSortDescending;

		// Saves the current right-table selection so Refresh can restore it after rebuilding.
		RightTable.GetSelection(ref selectedColumn, ref selection);
		
		Refresh();
	}
		
	/// <summary>
	/// Both left-table helpers add to column 0, the only column Refresh creates there; Refresh adds
	/// the header before any name.
	/// </summary>
	private void AddLeftHeaderItem(string text)
	{
		GameObject itemGo = (GameObject)Instantiate(statsPlayerLeftRowHeaderItem);
		if( itemGo != null )
		{
		    StatsPlayersLeftRowHeaderItem statItem = itemGo.GetComponent<StatsPlayersLeftRowHeaderItem>();
		    statItem.Set(text);
		    LeftTable.AddItem(itemGo, 0);
		}
	}
	
	private void AddLeftItem(string text)
	{
		GameObject itemGo = (GameObject)Instantiate(statsPlayerLeftRowItem);
		if( itemGo != null )
		{
		    StatsPlayersLeftRowItem statItem = itemGo.GetComponent<StatsPlayersLeftRowItem>();
		    statItem.Set(text);
		    LeftTable.AddItem(itemGo, 0);
		}
	}
	
	/// <summary>
	/// Adds one row of cells across the right table and highlights the cell at _sortColumn; cell i
	/// goes into column i, so the list must follow the header order.
	/// </summary>
	private void AddRightItems( List<string> headerItems )
	{
		int i = 0;
		foreach(string item in headerItems)
		{
			GameObject itemGo = (GameObject)Instantiate(statsPlayerRightRowItem);
			if( itemGo != null )
			{
			    StatsPlayersRightRowItem statItem = itemGo.GetComponent<StatsPlayersRightRowItem>();
				statItem.Set(item, i == _sortColumn);
			    RightTable.AddItem(itemGo, i);
				++i;
			}
		}
	}
	
	/// <summary>
	/// The team-tab helpers append a row, a section header or a spacer to the vertical table in
	/// call order.
	/// </summary>
	private void AddRowItem(string text, string col1, string col2)
	{
		
		GameObject itemGo = (GameObject)Instantiate(statsTeamRowItem);
		if( itemGo != null )
		{
			StatsTeamRowItem stri;
			stri = itemGo.GetComponent<StatsTeamRowItem>();
			stri.Set(text, col1, col2);
			table.AddItem(itemGo);
		}
	}
	
	private void AddHeaderItem(string text, string col1, string col2)
	{
		
		GameObject itemGo = (GameObject)Instantiate(statsTeamRowHeaderItem);
		if( itemGo != null )
		{
			// copy it
		    StatsTeamRowHeader stri = itemGo.GetComponent<StatsTeamRowHeader>();
			stri.Set(text, col1, col2);
		    table.AddItem(itemGo);
		}
	}
	
	private void AddSpacerRowItem()
	{
		GameObject itemGo = (GameObject)Instantiate(statsSpacerItem);
		
		if( itemGo != null )
		{
			table.AddItem(itemGo);
		}
	}
}
