/*
 * Shows the user's win and loss record. It starts with an all-time row, then lists one row per
 * opponent ordered by games played, with the Others entry kept for last. Refresh clears the table
 * and rebuilds it on each entry, adding header, row and spacer prefabs in display order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Zenmetor.Localization;

public class StatsGamesMenu : ShellMenu
{
	public UIVTable table;
	public GameObject statsRowItem;
	public GameObject statsRowHeaderItem;
	public GameObject statsSpacerItem;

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
		table.Clear();
		
		UserStatData userStatData = AppManager.Instance.UserData.UserStatData;
		// create the OVERALL and ALL-TIME row
		AddOverallHeaderItem(Strings.GetString("OVERALL"), Strings.GetString("WON"), Strings.GetString("LOST"), Strings.GetString("PCT"), Strings.GetString("STRK"));
		// Overall totals are wrapped in a head-to-head record so the same row builder formats
		// them.
		HeadToHeadStat overallItem = new HeadToHeadStat();
		overallItem.OpponentName = Strings.GetString("All-Time");
		overallItem.Wins = userStatData.OverallWins;
		overallItem.Losses = userStatData.OverallLosses;
		overallItem.Streak = userStatData.OverallStreak;
		AddRowItem(overallItem);
		AddSpacerRowItem();

		AddOverallHeaderItem(Strings.GetString("OPPONENTS"), Strings.GetString("WON"), Strings.GetString("LOST"), Strings.GetString("PCT"), Strings.GetString("STRK"));
		
		if(userStatData.HeadToHeadStats != null)
		{
			int i;
			int count = userStatData.HeadToHeadStats.Count;

			int entries;
			int maxEntries = 0;
			bool foundOthers = false;
			HeadToHeadStat othersItem = new HeadToHeadStat();

			// determine max gamesPlayed
			List<int> aEntries = new List<int>();
			// Games per opponent are stored in aEntries at the same index as in HeadToHeadStats.
			for(i = 0; i < count; i++)
			{
				HeadToHeadStat item = userStatData.HeadToHeadStats[i];
				entries = item.Wins + item.Losses;
				aEntries.Add(entries);
				if ( entries > maxEntries )
				{
					maxEntries = entries;
				}
			}

			// add rows based on gamesPlayed
			for(entries = maxEntries; entries > 0; entries--)
			{
				// Counts down from the highest game count and scans the whole list each time, so
				// ties keep list order and opponents with zero games never appear. Counts 3, 0, 5,
				// 3 give rows for index 2, then 0, then 3.
				for(i = 0; i < count; i++)
				{
					if ( aEntries[i] == entries )
					{
						HeadToHeadStat item = userStatData.HeadToHeadStats[i];
						// The entry is recognized by matching the localized Others text and is
						// held back until all named opponents are added; if several match, the one
						// reached last is kept.
						if ( item.OpponentName == Strings.GetString("Others") )
						{
							foundOthers = true;
							othersItem = item;
						} 
						else
						{
							AddRowItem(item);
						}
					}
				}
			}
			// add "Others" if needed
			if ( foundOthers && othersItem != null )
			{
				AddRowItem(othersItem);
			}
		}		
	}

	private void AddRowItem(HeadToHeadStat headToHeadStat)
	{
		// Win percentage and streak text come from FootballStatFormat.
		string opponentName = String.Format( Strings.GetString("vs. {0}"), headToHeadStat.OpponentName );
		int wins = headToHeadStat.Wins;
		int losses = headToHeadStat.Losses;
		int streak = headToHeadStat.Streak;

		string sWins = wins.ToString();
		string sLosses = losses.ToString();
		string sPct = FootballStatFormat.GetWinningPercentage(wins, losses);
		string sStreak = FootballStatFormat.GetStreak(streak);

		GameObject item = (GameObject)Instantiate(statsRowItem);
		if (item != null)
		{
			StatsRowItem itemHeader = item.GetComponent<StatsRowItem>();
			itemHeader.Set(opponentName, sWins, sLosses, sPct, sStreak);
			table.AddItem(item);
		}
	}

	private void AddOverallHeaderItem(string text, string col1, string col2, string col3, string col4)
	{
		GameObject item = (GameObject)Instantiate(statsRowHeaderItem);
		if (item != null)
		{
			StatsRowHeader itemHeader = item.GetComponent<StatsRowHeader>();
			itemHeader.Set(text, col1, col2, col3, col4);
			table.AddItem(item);
		}
	}

	private void AddSpacerRowItem()
	{
		GameObject item = (GameObject)Instantiate(statsSpacerItem);
		if (item != null)
		{
			table.AddItem(item);
		}
	}
}
