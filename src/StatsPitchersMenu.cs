/*
 * Builds a sortable player stats screen for one of five categories chosen by the shared
 * currentSubheader: defense, punts, kickoffs, kickoff returns and punt returns. Each Refresh
 * discards both tables and rebuilds them. It writes headers from the category's stat list, then
 * lists every player with games played and stats in that category, ordered on the sort column,
 * with names on the left and values on the right. A header click reaches SetSortColumn, which sets
 * the direction, saves the right table's selection and refreshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public class StatsPitchersMenu : ShellMenu
{
	public UIXTable LeftTable;
	public UIXTable RightTable;
	public GameObject statsPlayerLeftRowHeaderItem;
	public GameObject statsPlayerRightRowHeaderItem;
	public GameObject statsPlayerLeftRowItem;
	public GameObject statsPlayerRightRowItem;

	/// <summary>
	/// Static and shared across instances; read on each Refresh, with values outside 0-4 falling
	/// back to the defense category.
	/// </summary>
	public static int currentSubheader = 0;
	
	/// <summary>
	/// Column of the current stat list used as the sort key and tinted in the table.
	/// </summary>
	private int _sortColumn = 0;
	/// <summary>
	/// Previous sort column, used only by SetSortColumn to detect a repeat click.
	/// </summary>
	private int _lastSortColumn = -1;
	private bool _bSortDescending = true;
	/// <summary>
	/// Selection captured before a rebuild; -1 means nothing to restore.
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
		
		// Rebuilt from nothing each time, so any selection has to be saved beforehand.
		LeftTable.Clear();
		// One name column on the left; the right table gets a column per stat below.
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
		
		// Switching to a category with fewer stats can leave the sort index out of range, so it
		// falls back to column 0.
		if ( _sortColumn >= aStats.Length )
		{
			_sortColumn = 0;
			selectedColumn = 0;
		}
		// Puts back the selection that SetSortColumn read before calling here.
		if ( selectedColumn != -1 && selection != -1 )
		{
			RightTable.SetSelection(selectedColumn, selection, false);
		}

		EStats sortStat = EStats.GamesPlayed;
		// With no sort column (-1), games played becomes the key.
		if ( _sortColumn != -1 )
		{
			sortStat = aStats[_sortColumn];
		}
		
		// The category title is passed through localization.
		AddLeftHeaderItem( Strings.GetString( GetHeaderName() ) );
		AddRightHeaderItems(headerItems);
		
		DictionaryOfStats playerData = AppManager.Instance.UserData.PlayerStats;
		PlayerData playerStatsData;
		List<string> aIDs = new List<string>();
		List<float> aStatsValueFloats = new List<float>();
		
		// Players need at least one game and stats in this category; each kept ID gets a sort
		// value at the same index.
		foreach(string ID in playerData.Items.Keys)
		{
			int gamesPlayed = playerData.Get(ID, EStats.GamesPlayed);
			if ( gamesPlayed > 0 && DoesPlayerHaveRequiredStats(ID, playerData) )
			{
				aIDs.Add(ID);
				
				// Parsed in the culture the stat was formatted in; a non-numeric formatted value
				// sorts as 0.
				float aStatsValueFloat;
				if ( !float.TryParse( FootballStatFormat.GetFormattedPlayerStat(ID, sortStat, playerData), out aStatsValueFloat ) )
				{
					aStatsValueFloat = 0f;
				}
				// Added on every path, which keeps the value list aligned with aIDs.
				aStatsValueFloats.Add(aStatsValueFloat);
			}
		}
		
		// Exchange sort: for each i, any later j that beats it is swapped in. Ascending with 2, 1,
		// 3: i=0 swaps in 1, giving 1, 2, 3; no later swap is needed. Equal values are never
		// swapped.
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

				// IDs and values are swapped as a pair so each ID keeps its value.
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
			// Name data comes from the player list, keyed by the same ID as the stats.
			playerStatsData = AppManager.Instance.PlayerDataList.getByID(aIDs[i]);

			// First initial, a period and the last name, using a localizable format string.
			string sPlayer = String.Format(Strings.GetString("{0}. {1}"), playerStatsData.Firstname[0], playerStatsData.Lastname);
			AddLeftItem( sPlayer );
			
			List<string> dataItems = new List<string>();
			int dataCount = aStats.Length;
			// Cells are formatted from the stats, not from the parsed sort value.
			for(int j = 0; j < dataCount; j++)
			{
				sPlayer = FootballStatFormat.GetFormattedPlayerStat(aIDs[i], aStats[j], playerData);
				dataItems.Add(sPlayer);
			}
			AddRightItems(dataItems);
		}
	}

	/// <summary>
	/// Maps the subheader index to a stat list: 0 defense, 1 punts, 2 kickoffs, 3 kickoff returns,
	/// 4 punt returns, otherwise defense. GetHeaderName and DoesPlayerHaveRequiredStats follow the
	/// same mapping.
	/// </summary>
	private EStats[] GetaStats()
	{
		EStats[] aStats = FootballStatFormat.aStatsDefensePlayer;
		switch( currentSubheader )
		{
			case 0:
				aStats = FootballStatFormat.aStatsDefensePlayer;
				break;
			case 1:
				aStats = FootballStatFormat.aStatsPuntsPlayer;
				break;
			case 2:
				aStats = FootballStatFormat.aStatsKickoffsPlayer;
				break;
			case 3:
				aStats = FootballStatFormat.aStatsKickoffReturnsPlayer;
				break;
			case 4:
				aStats = FootballStatFormat.aStatsPuntReturnsPlayer;
				break;
			default:
				aStats = FootballStatFormat.aStatsDefensePlayer;
				break; 
		}
		return aStats;
	}

	private string GetHeaderName()
	{
		string sHeaderName = "DEFENSE";
		switch( currentSubheader )
		{
			case 0:
				sHeaderName = "DEFENSE";
				break;
			case 1:
				sHeaderName = "PUNTS";
				break;
			case 2:
				sHeaderName = "KICKOFFS";
				break;
			case 3:
				sHeaderName = "KICKOFF RET";
				break;
			case 4:
				sHeaderName = "PUNT RETURNS";
				break;
			default:
				sHeaderName = "DEFENSE";
				break; 
		}
		return sHeaderName;
	}

	/// <summary>
	/// Uses the category's own presence check, so players appear only where they have stats.
	/// </summary>
	private bool DoesPlayerHaveRequiredStats(string ID, DictionaryOfStats playerData)
	{
		bool bHasStats = FootballStatFormat.DoesPlayerHaveDefenseStats(ID, playerData);
		switch( currentSubheader )
		{
			case 0:
				bHasStats = FootballStatFormat.DoesPlayerHaveDefenseStats(ID, playerData);
				break;
			case 1:
				bHasStats = FootballStatFormat.DoesPlayerHavePuntStats(ID, playerData);
				break;
			case 2:
				bHasStats = FootballStatFormat.DoesPlayerHaveKickoffStats(ID, playerData);
				break;
			case 3:
				bHasStats = FootballStatFormat.DoesPlayerHaveKickoffReturnStats(ID, playerData);
				break;
			case 4:
				bHasStats = FootballStatFormat.DoesPlayerHavePuntReturnStats(ID, playerData);
				break;
			default:
				bHasStats = FootballStatFormat.DoesPlayerHaveDefenseStats(ID, playerData);
				break; 
		}
		return bHasStats;
	}

	/// <summary>
	/// One clickable header per stat, each carrying its column index as the button parameter.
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
					// Named by string; this must match SetSortColumn for header clicks to sort.
					button.functionName = "SetSortColumn";
					button.userParam = colIndex;
				}
				StatsPlayersRightRowHeaderItem itemHeader = item.GetComponent<StatsPlayersRightRowHeaderItem>();
				itemHeader.Set(itemText, (colIndex == _sortColumn));
				RightTable.AddItem(item, colIndex, null);
				colIndex++;
				
				// Added for iPhone "interacting through" fix.
				SetForwardEventsTarget(item, RightTable.gameObject);
			}
		}
	}
	
	/// <summary>
	/// A new column starts descending and a repeat click toggles the direction; column 1 clicked
	/// twice from column 0 ends ascending on column 1.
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
		// Read before Refresh clears the table, so the selection survives the rebuild.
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
	/// Adds one row's value cells in column order and tints the sort column's cell.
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
