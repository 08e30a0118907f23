/*
 * Builds a sortable player stats screen for one of five offensive categories chosen by the shared
 * currentSubheader. Refresh rebuilds both tables from scratch. It picks the category's stat list
 * and writes the column headers. It then keeps players with games played and stats in that
 * category, sorts them on the selected column, and fills a name row on the left and value cells on
 * the right. Clicking a header reaches SetSortColumn, which flips or resets the sort direction,
 * remembers the table selection and calls Refresh again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public class StatsBattersMenu : ShellMenu
{
	public UIXTable LeftTable;
	public UIXTable RightTable;
	public GameObject statsPlayerLeftRowHeaderItem;
	public GameObject statsPlayerRightRowHeaderItem;
	public GameObject statsPlayerLeftRowItem;
	public GameObject statsPlayerRightRowItem;
	
	/// <summary>
	/// Static, so it is shared by every instance and kept between visits; each Refresh reads it,
	/// and values outside 0-4 fall back to the passing category.
	/// </summary>
	public static int currentSubheader = 0;
	
	/// <summary>
	/// Index into the current category's stat list; the header and value cells at this index are
	/// tinted.
	/// </summary>
	private int _sortColumn = 0;
	/// <summary>
	/// Holds the previous sort column only so SetSortColumn can tell a repeat click from a new one.
	/// </summary>
	private int _lastSortColumn = -1;
	private bool _bSortDescending = true;
	/// <summary>
	/// Selection saved from RightTable before a rebuild; -1 means there is nothing to restore.
	/// </summary>
	private int selectedColumn = -1;
	private int selection = -1;
	
	public override void Init()
	{
	}
	
	public override void OnEnter()
	{
		Refresh();
	}

	public override void OnExit()
	{
	}

	public override void Refresh()
	{
		EStats[] aStats = GetaStats();
		int i;
		int count = aStats.Length;
		
		// Both tables are emptied on every refresh, so SetSortColumn must capture any selection
		// before calling here.
		LeftTable.Clear();
		// The left table has a single name column; the right table gets one column per stat.
		LeftTable.AddColumn();
		RightTable.Clear();
		
		List<string> headerItems = new List<string>();
		for (i = 0; i < count; i++)
		{
			headerItems.Add( FootballStatFormat.GetStatAbbreviation(aStats[i]) );
		}
		for (i = 0; i < headerItems.Count; i++)
		{
			RightTable.AddColumn();
		}
		
		// A category with fewer stats can leave the sort index past the end of the new list, so
		// sorting falls back to the first column.
		if ( _sortColumn >= aStats.Length )
		{
			_sortColumn = 0;
			selectedColumn = 0;
		}
		// Reapplies the selection saved by SetSortColumn to the freshly rebuilt right table.
		if ( selectedColumn != -1 && selection != -1 )
		{
			RightTable.SetSelection(selectedColumn, selection, false);
		}

		EStats sortStat = EStats.GamesPlayed;
		// A _sortColumn of -1 would mean no chosen column, and games played is then the sort key.
		if ( _sortColumn != -1 )
		{
			sortStat = aStats[_sortColumn];
		}
		
		// The category title is a localization key looked up through Strings.
		AddLeftHeaderItem( Strings.GetString( GetHeaderName() ) );
		AddRightHeaderItems(headerItems);
		
		DictionaryOfStats playerData = AppManager.Instance.UserData.PlayerStats;
		PlayerData playerStatsData;
		List<string> aIDs = new List<string>();
		List<float> aStatsValueFloats = new List<float>();
		
		// Only players with at least one game and stats in this category are listed; aIDs and
		// aStatsValueFloats are parallel lists with matching indexes.
		foreach(string ID in playerData.Items.Keys)
		{
			int gamesPlayed = playerData.Get(ID, EStats.GamesPlayed);
			if ( gamesPlayed > 0 && DoesPlayerHaveRequiredStats(ID, playerData) )
			{
				aIDs.Add(ID);
				
				string aStatsValueString = FootballStatFormat.GetFormattedPlayerStat(ID, sortStat, playerData);
				// A formatted value containing a dash sorts as 0; any other string is parsed as a
				// number.
				if ( !aStatsValueString.Contains( "-" ) )
				{
					float aStatsValueFloat = float.Parse(aStatsValueString);
					aStatsValueFloats.Add(aStatsValueFloat);
				}
				else
				{
					aStatsValueFloats.Add(0f);
				}
			}
		}
		
		// Exchange sort: each position i takes the best remaining value by swapping with any later
		// j that beats it. Descending with values 3, 5, 4: i=0 swaps in 5, giving 5, 3, 4; i=1
		// swaps in 4, giving 5, 4, 3. Equal values never trigger a swap.
		count = aIDs.Count;
		for(i = 0; i < count-1; i++)
		{
			for(int j = (i+1); j < count; j++)
			{
				bool swap = false;
				if ( _bSortDescending )
				{
					if ( aStatsValueFloats[j] > aStatsValueFloats[i] )
					{
						swap = true;
					}
				}
				else
				{
					if ( aStatsValueFloats[j] < aStatsValueFloats[i] )
					{
						swap = true;
					}
				}

				// Both parallel lists are swapped together, or IDs would drift away from their
				// sort values.
				if ( swap )
				{
					string tmpID = aIDs[j];
					aIDs[j] = aIDs[i]; 
					aIDs[i] = tmpID;
					float tmpF = aStatsValueFloats[j];
					aStatsValueFloats[j] = aStatsValueFloats[i]; 
					aStatsValueFloats[i] = tmpF;
				}
			}
		}
			
		for(i = 0; i < count; i++)
		{
			// Name data comes from a separate player list, looked up by the same ID as the stats.
			playerStatsData = AppManager.Instance.PlayerDataList.getByID(aIDs[i]);

			// Shows the first letter of the first name, a period and the last name; the format
			// string itself goes through localization.
			string sPlayer = String.Format(Strings.GetString("{0}. {1}"), playerStatsData.Firstname[0], playerStatsData.Lastname);
			AddLeftItem( sPlayer );
			
			List<string> dataItems = new List<string>();
			int dataCount = aStats.Length;
			// Each cell is formatted again from the stats rather than taken from the parsed sort
			// value, so the displayed text keeps its own format.
			for(int j = 0; j < dataCount; j++)
			{
				sPlayer = FootballStatFormat.GetFormattedPlayerStat(aIDs[i], aStats[j], playerData);
				dataItems.Add(sPlayer);
			}
			AddRightItems(dataItems);
		}
	}

	/// <summary>
	/// Maps the subheader index to a stat list: 0 passing, 1 rushing, 2 receiving, 3 field goals, 4
	/// scoring, anything else passing. GetHeaderName and DoesPlayerHaveRequiredStats use the same
	/// mapping and must change with it.
	/// </summary>
	private EStats[] GetaStats()
	{
		EStats[] aStats = FootballStatFormat.aStatsPassingPlayer;
		switch( currentSubheader )
		{
			case 0:
				aStats = FootballStatFormat.aStatsPassingPlayer;
				break;
			case 1:
				aStats = FootballStatFormat.aStatsRushingPlayer;
				break;
			case 2:
				aStats = FootballStatFormat.aStatsReceivingPlayer;
				break;
			case 3:
				aStats = FootballStatFormat.aStatsFieldGoalsPlayer;
				break;
			case 4:
				aStats = FootballStatFormat.aStatsScoringPlayer;
				break;
			default:
				aStats = FootballStatFormat.aStatsPassingPlayer;
				break; 
		}
		return aStats;
	}

	/// <summary>
	/// Returns the untranslated title key; Refresh localizes it.
	/// </summary>
	private string GetHeaderName()
	{
		string sHeaderName = "PASSING";
		switch( currentSubheader )
		{
			case 0:
				sHeaderName = "PASSING";
				break;
			case 1:
				sHeaderName = "RUSHING";
				break;
			case 2:
				sHeaderName = "RECEIVING";
				break;
			case 3:
				sHeaderName = "FIELD GOALS";
				break;
			case 4:
				sHeaderName = "SCORING";
				break;
			default:
				sHeaderName = "PASSING";
				break; 
		}
		return sHeaderName;
	}

	/// <summary>
	/// Picks the category's own presence check, so a player is listed only in categories where they
	/// have stats.
	/// </summary>
	private bool DoesPlayerHaveRequiredStats(string ID, DictionaryOfStats playerData)
	{
		bool bHasStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
		switch( currentSubheader )
		{
			case 0:
				bHasStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
				break;
			case 1:
				bHasStats = FootballStatFormat.DoesPlayerHaveRushingStats(ID, playerData);
				break;
			case 2:
				bHasStats = FootballStatFormat.DoesPlayerHaveReceivingStats(ID, playerData);
				break;
			case 3:
				bHasStats = FootballStatFormat.DoesPlayerHaveFieldGoalStats(ID, playerData);
				break;
			case 4:
				bHasStats = FootballStatFormat.DoesPlayerHaveScoringStats(ID, playerData);
				break;
			default:
				bHasStats = FootballStatFormat.DoesPlayerHavePassingStats(ID, playerData);
				break; 
		}
		return bHasStats;
	}

	/// <summary>
	/// Creates one clickable header per stat and tags each with its column index as the button
	/// parameter.
	/// </summary>
	private void AddRightHeaderItems(List<string> headerItems)
	{
		int colIndex = 0;
		foreach(string itemText in headerItems)
		{
			GameObject item = (GameObject)Instantiate(statsPlayerRightRowHeaderItem);
			if (item != null)
			{
				UIButtonMessageWithParam button = item.GetComponent<UIButtonMessageWithParam>();
				if(button != null)
				{
					button.target  =  gameObject;
					// The target method is named by string, so this must match SetSortColumn below
					// for header clicks to sort.
					button.functionName = "SetSortColumn";
					button.userParam = colIndex;
				}
				StatsPlayersRightRowHeaderItem itemHeader = item.GetComponent<StatsPlayersRightRowHeaderItem>();
				// Only the header of the current sort column is tinted.
				itemHeader.Set(itemText, (colIndex == _sortColumn));
				RightTable.AddItem(item, colIndex, null);
				colIndex++;
				
				// Added for iPhone "interacting through" fix.
				SetForwardEventsTarget(item, RightTable.gameObject);
			}
		}
	}
	
	/// <summary>
	/// A new column starts descending; the same column again toggles the direction. From column 0
	/// descending, a click on column 2 gives column 2 descending, and a second click on 2 gives
	/// ascending.
	/// </summary>
	private void SetSortColumn(object param)
	{
		_lastSortColumn = _sortColumn;
		_sortColumn = (int)param;
		if (_sortColumn != _lastSortColumn)
		{
			_bSortDescending = true;
		}
		else
		{
			_bSortDescending = !_bSortDescending;
		}
		// Captured before Refresh clears the tables, so Refresh can restore it.
		RightTable.GetSelection(ref selectedColumn, ref selection);
		Refresh();
	}

	private void AddLeftHeaderItem(string text)
	{
		GameObject item = (GameObject)Instantiate(statsPlayerLeftRowHeaderItem);
		if (item != null)
		{
			StatsPlayersLeftRowHeaderItem itemHeader = item.GetComponent<StatsPlayersLeftRowHeaderItem>();
			itemHeader.Set(text);
			LeftTable.AddItem(item);
		}
	}

	private void AddLeftItem(string text)
	{
		GameObject item = (GameObject)Instantiate(statsPlayerLeftRowItem);
		if (item != null)
		{
			StatsPlayersLeftRowItem itemHeader = item.GetComponent<StatsPlayersLeftRowItem>();
			itemHeader.Set(text);
			LeftTable.AddItem(item);
		}
	}

	/// <summary>
	/// Adds one row's value cells in column order and tints the cell under the sort column.
	/// </summary>
	private void AddRightItems(List<string> headerItems)
	{
		int colIndex = 0;
		foreach(string itemText in headerItems)
		{
			GameObject item = (GameObject)Instantiate(statsPlayerRightRowItem);
			if (item != null)
			{
				StatsPlayersRightRowItem itemHeader = item.GetComponent<StatsPlayersRightRowItem>();
				itemHeader.Set(itemText, (colIndex == _sortColumn));
				RightTable.AddItem(item, colIndex, null);
				colIndex++;
			}
		}
	}
}
