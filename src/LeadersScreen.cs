/*
 * Drives the leaderboard screen: tab handlers set which stat (leaderboardType) and which period
 * (leaderboardScope) to show, then request that board with RefreshScreen as the callback, which
 * rebuilds the scrolling table. The rebuilt list holds a prizes row, the top entries and, when the
 * player is ranked but not among them, a divider plus the entries around the player with ranks
 * shifted to overall positions. Tapping the prizes row opens the previous period's standings in a
 * dialog, and Update keeps a countdown to the end of the day or week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GameServer;
using UnityEngine;
using Persistence;

public class LeadersScreen : ShellMenu
{
	// Vars
	#region Public Vars
	
	public UIVTable table;
	public UILabel Rank;
	public UILabel Score;
	public UILabel TimeLeft;
	public UILabel StandingsTitleLabel;
	public UILabel TitleLabel;
	
	public GameObject LeaderboardItemPrefab;
	public GameObject LeaderboardItemDividerPrefab;
	public GameObject LeaderboardPriorItemsPrefab;
	
	/// <summary>
	/// Each ActiveBG and InactiveBG pair is the highlighted and plain look of one tab;
	/// SetActiveInactive shows one and hides the other.
	/// </summary>
	public GameObject DivisionActiveBG;
	public GameObject DivisionInactiveBG;
	public GameObject GlobalActiveBG;
	public GameObject GlobalInactiveBG;
	
	public GameObject DailyActiveBG;
	public GameObject DailyInactiveBG;
	public GameObject WeeklyActiveBG;
	public GameObject WeeklyInactiveBG;
	public GameObject AllTimeActiveBG;
	public GameObject AllTimeInactiveBG;
	
	/// <summary>
	/// The Hits, Runs and Wins tabs select the YARDS, POINTS and WINS stats respectively.
	/// </summary>
	public GameObject HitsActiveBG;
	public GameObject HitsInactiveBG;
	public GameObject RunsActiveBG;
	public GameObject RunsInactiveBG;
	public GameObject WinsActiveBG;
	public GameObject WinsInactiveBG;

	public GameObject LeadersPrizesItem;
	
	public LeadersSubheader leadersSubheader;
	
	public UILabel YardsActiveLabel;	
	public UILabel YardsInactiveLabel;
	public UILabel PointsActiveLabel;
	public UILabel PointsInactiveLabel;
	public UILabel WinsActiveLabel;
	public UILabel WinsInactiveLabel;
	
	#endregion
	
	#region Private Vars
	
	/// <summary>
	/// Stat key sent in requests and also used as a localization key for score units; one of
	/// "YARDS", "POINTS" or "WINS".
	/// </summary>
	private string leaderboardType;
	/// <summary>
	/// Period of the board; also picks the prizes header and the countdown style in Update.
	/// </summary>
	private ELeaderboardScope leaderboardScope;
	
	#endregion


    public override void Init()
    {
        base.Init();

        // Update localized strings which cannot currently be set in the NGUI hierarchy.
        if (YardsActiveLabel != null)
        {
            YardsActiveLabel.text = Zenmetor.Localization.Strings.GetString("Yards");
        }
        if (YardsInactiveLabel != null)
        {
            YardsInactiveLabel.text = Zenmetor.Localization.Strings.GetString("Yards");
        }
        if (PointsActiveLabel != null)
        {
            PointsActiveLabel.text = Zenmetor.Localization.Strings.GetString("Points");
        }
        if (PointsInactiveLabel != null)
        {
            PointsInactiveLabel.text = Zenmetor.Localization.Strings.GetString("Points");
        }
        if (WinsActiveLabel != null)
        {
            WinsActiveLabel.text = Zenmetor.Localization.Strings.GetString("Wins");
        }
        if (WinsInactiveLabel != null)
        {
            WinsInactiveLabel.text = Zenmetor.Localization.Strings.GetString("Wins");
        }
    }


    /// <summary>
    /// On every entry the mask is turned off, the stat reset to YARDS, the division and hits tab
    /// looks restored, and the period chosen by headerIndex triggers the first request.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();

        ShellManager.Instance.TurnOffMask();

        // Set to the statisics that can be viewed.
        leaderboardType = "YARDS";
        leaderboardScope = ELeaderboardScope.DAILY;		
        
        // Reset to default.
        SetActiveInactive(DivisionActiveBG, DivisionInactiveBG);
        SetActiveInactive(GlobalInactiveBG, GlobalActiveBG);
        SetActiveInactive(HitsActiveBG, HitsInactiveBG);
        SetActiveInactive(RunsInactiveBG, RunsActiveBG);
        SetActiveInactive(WinsInactiveBG, WinsActiveBG);
		// headerIndex 3 opens the daily board; 4 goes through the subheader so its tab look
		// changes before it calls ShowWeekly, and with no subheader assigned no request is sent;
		// any other value opens all-time.
		switch (headerIndex)
		{
			case 3:
				ShowDaily();
				break;
			case 4:
             	if (leadersSubheader != null)
				{
                	leadersSubheader.WeeklyAction();
        		}
				break;
			default:
				ShowAllTime();
				break;
		}
    }

	
	//*******************************************************************//
	// Private leaderboard data functions
	//*******************************************************************//
	private void GetLeaderboard()
	{
        // Shows the network spinner and asks for the current period of the selected stat and
        // scope; RefreshScreen runs when the answer comes back and hides the spinner.
        NetworkPopupsManager.Instance.ShowNetworkProgress();

		Leaderboard.GetLeaderboardData(leaderboardType, leaderboardScope, ELeaderboardRecency.CURRENT, RefreshScreen);
	}
	
	/// <summary>
	/// Adds the prizes row; it forwards drag events to the table so the list still scrolls, and its
	/// button message calls ShowPriorStandings on this screen.
	/// </summary>
	private void AddPrizesItem(string title, List<LeaderboardReward> Items)
	{
		GameObject instance = (GameObject)Instantiate(LeadersPrizesItem);
		
        if (instance != null)
        {
            table.AddItem(instance, null);
			
			LeadersPrizesItem item = instance.GetComponent<LeadersPrizesItem>();
			
			item.Set(title, Items);
			
            // In order to have items scrollable they can't eat up all the drag event.
            UIButtonMessageWithParam msg = instance.GetComponent<UIButtonMessageWithParam>();
            if (msg != null)
            {
                msg.target = base.gameObject;
				msg.functionName = "ShowPriorStandings";
            }
            SetForwardEventsTarget(instance, table.gameObject);
        }
	}


   /// <summary>
   /// Clears and rebuilds the table from a response; a null response leaves the table empty but
   /// still hides the spinner.
   /// </summary>
   private void RefreshScreen(LeaderboardDataResponse data)
    {
        table.Clear();

        // We got the data!
        if (data != null)
        {
            LeaderboardEntry Me = data.Me;

            // Needed fallback if you have no data

            if (Me == null)
            {
                // With no own entry, a placeholder with Position and Points of -1 makes Rank and
                // Score show " - " and skips the around-me section.
                Me = new LeaderboardEntry();
                Me.Nickname = AppManager.Instance.UserData.Name;
                Me.UserId = AppManager.Instance.UserData.ID;
                Me.Points = -1;
                Me.Position = -1;
            }

            // Missing lists are replaced with empty ones so the loops below need no null checks.
            List<LeaderboardEntry> Top = data.Top;
            if (Top == null)
            {
                Top = new List<LeaderboardEntry>();

            }

            List<LeaderboardEntry> AroundMe = data.AroundMe;
            if (AroundMe == null)
            {
                AroundMe = new List<LeaderboardEntry>();
            }

            // Set all our text stuff
            // Standings
            if (StandingsTitleLabel != null)
            {
                // Builds a key such as "GLOBAL DAILY YARDS" and looks it up as one localized
                // string; a scope outside the three listed adds no period word.
                string strStandings = "GLOBAL ";
                if (leaderboardScope == ELeaderboardScope.DAILY)
                {
                    strStandings += "DAILY ";
                }
                else if (leaderboardScope == ELeaderboardScope.WEEKLY)
                {
                    strStandings += "WEEKLY ";
                }
                else if (leaderboardScope == ELeaderboardScope.ALL_TIME)
                {
                    strStandings += "OVERALL ";
                }
                strStandings += leaderboardType.ToString().ToUpper();
                StandingsTitleLabel.text = Zenmetor.Localization.Strings.GetString(strStandings);
            }

            if( Rank != null )
            {
                // A player with zero points is shown unranked even when a position is given.
                if( Me.Position == -1 || Me.Points == 0 )
                {
                    Rank.text = " - ";
                }
                else
                {
                    Rank.text = "#"+Me.Position;
                }
            }
            if (Score != null)
            {
                // Example: 1200 points on the YARDS board reads "1200 " followed by the localized
                // "YARDS"; zero or the -1 placeholder shows " - ".
                if (Me.Points > 0)
                {
                    Score.text = Me.Points.ToString() + " " + Zenmetor.Localization.Strings.GetString(leaderboardType.ToString());
                }
                else
                {
                    Score.text = " - ";
                }
            }


            // Build the prizes menue item
            List<LeaderboardReward> Prizes = AppManager.Instance.Configuration.LeaderboardRewards.GetForLeaderboard(leaderboardType, leaderboardScope);
            // The prizes row is added only when the configuration has rewards for this stat and
            // scope, and it goes in before any ranking rows.
            if (Prizes != null && Prizes.Count() > 0)
            {
                string header = "";

                if (leaderboardScope == ELeaderboardScope.DAILY)
                {
                    header = Zenmetor.Localization.Strings.GetString("End Of Day Rewards");
                }
                else if (leaderboardScope == ELeaderboardScope.WEEKLY)
                {
                    header = Zenmetor.Localization.Strings.GetString("End Of Week Rewards");
                }
                else
                {
                    header = Zenmetor.Localization.Strings.GetString("All Time Rewards");
                }
                AddPrizesItem(header, Prizes);
            }

            // Is me already shown in the top list?
            bool bMeShown = Top.Exists(i => i.UserId == AppManager.Instance.UserData.ID);

            // Add the rankings, top list, and then for me
            int nTopShown = 0;

            // Add the top rankings to the scroll view.
            for (int i = 0; i < Top.Count; i++)
            {
                // Top entries are added in list order; when the player has a position but is not
                // among them, the loop stops after three so only three top rows precede the
                // divider.
                var topEntry = Top[i];
                AddLeaderboardItem(topEntry);
                ++nTopShown;

                // Only show the first few top entries when I am ranked but not among them
                if (!bMeShown && Me.Position != -1 && nTopShown >= 3)
                {
                    break;
                }
            }
            // If the local player was not in the top list then we need to figure out their real rank.
            if (!bMeShown && Me.Position != -1)
            {
                AddLeaderboardDivider();

                // Get myself out of the around me list
                var MyRank = AroundMe.Find(i => i.UserId == AppManager.Instance.UserData.ID);
                // Seed these values with a safe value
                long myPosition = -1;
                long offset = 0;

                if (MyRank != null)
                {
                    // Get the rank, which is the position in the list, with the start offset
                    myPosition = (long)MyRank.Position;
                }

                // Example: Me.Position 120 and the player's AroundMe entry at Position 3 give an
                // offset of 117, so a neighbour at Position 1 shows as #118. If the player is
                // missing from AroundMe, myPosition stays -1 and the offset becomes Me.Position +
                // 1.
                offset = Me.Position - myPosition;

                foreach (var aroundEntry in AroundMe)
                {
                    // AddLeaderboardItem adds the offset to the rank shown.
                    AddLeaderboardItem(aroundEntry, offset);
                }
            }


        }
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }


	/// <summary>
	/// Runs every frame to refresh the countdown for the daily or weekly board; all-time shows "-".
	/// </summary>
	private void Update()
	{
		if( TimeLeft != null )
		{
			if( leaderboardScope == ELeaderboardScope.DAILY )
			{		
                DateTime dtCurrentUtcTime = AppManager.Instance.CurrentDateTime();
				// Time until the last tick of the current day. Example: at 22:30:15 this is
				// 1:29:44.9999999, shown as "01:29:44".
				TimeSpan timeLeft = (dtCurrentUtcTime.Date.AddDays(1).AddTicks(-1)) - dtCurrentUtcTime;
				// The span is zero only at that final tick itself, and then "Final" is shown.
				if(timeLeft > System.TimeSpan.Zero) // check to see if we are at the zero hour.
				{
					TimeLeft.text = String.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
				}
				else
				{
					TimeLeft.text = Zenmetor.Localization.Strings.GetString("Final");
				}
			}
			else if( leaderboardScope == ELeaderboardScope.WEEKLY )
			{
                DateTime dtCurrentUtcTime = AppManager.Instance.CurrentDateTime();		
				// For each DayOfWeek from Sunday (0) to Saturday (6) this gives 7 minus the day
				// number, so the deadline is the last tick of the coming Saturday; on a Sunday it
				// is the Saturday six days later.
				int daysToAdd = (0 - (int)dtCurrentUtcTime.DayOfWeek + 7) % 8;				
				var timeLeft = dtCurrentUtcTime.Date.AddDays(daysToAdd).AddTicks(-1) - dtCurrentUtcTime;
				
				if(timeLeft > System.TimeSpan.Zero) // check to see if we are at the zero hour.
				{
					TimeLeft.text = Helpers.StringUtils.GetTimeRemainingLabel(timeLeft);
				}
				else
				{
					TimeLeft.text = Zenmetor.Localization.Strings.GetString("Final");
				}	
			}
			else
			{
				TimeLeft.text = "-";
			}
		}
	}
	
	/// <summary>
	/// Adds one ranking row; rankOffset is added to the entry's position for the displayed rank,
	/// and the last argument flags the local player's own row.
	/// </summary>
	private void AddLeaderboardItem(LeaderboardEntry entry, long rankOffset = 0)
	{
		GameObject instance = (GameObject)Instantiate(LeaderboardItemPrefab);
		
        if (instance != null)
        {
			table.AddItem(instance, null);			

			LeadersItemMinimum item = instance.GetComponent<LeadersItemMinimum>();
			// Example: Position 2, offset 0 and 350 points on POINTS give "#2" and "350 " plus the
			// localized "POINTS".
			item.Set("#"+(entry.Position + rankOffset), entry.Nickname, entry.Points+" "+Zenmetor.Localization.Strings.GetString(leaderboardType),
				(entry.UserId==AppManager.Instance.UserData.ID) );
					
            // In order to have items scrollable they can't eat up all the drag event.
            SetForwardEventsTarget(instance, table.gameObject);
        }
	}
	
	/// <summary>
	/// Button target of the prizes row: fetches the previous period of the same stat and scope, and
	/// OnGetPriorRankings opens the result in a dialog.
	/// </summary>
	public void ShowPriorStandings()
	{
        NetworkPopupsManager.Instance.ShowNetworkProgress();

		Leaderboard.GetLeaderboardData(leaderboardType, leaderboardScope, ELeaderboardRecency.PREVIOUS, OnGetPriorRankings );
	}
	
	private void OnGetPriorRankings(LeaderboardDataResponse data)
	{
		ShellManager.Instance.ShowPriorStandingsDialog(data, leaderboardType, leaderboardScope);

        NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	private void AddLeaderboardDivider()
	{
		GameObject instance = (GameObject)Instantiate(LeaderboardItemDividerPrefab);
		
        if (instance != null)
        {
			table.AddItem(instance, null);			
					
            // In order to have items scrollable they can't eat up all the drag event.
            SetForwardEventsTarget(instance, table.gameObject);
        }
	}
	
	public void ShowGlobal()
	{
        // Tab handlers return early when ShellManager rejects the click proposal for this screen's
        // collider.
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
            return;

		table.ScrollToTop();
		
		// Switches the tab look to global and refetches with the current stat and scope unchanged.
		SetActiveInactive(GlobalActiveBG, GlobalInactiveBG);
		SetActiveInactive(DivisionInactiveBG, DivisionActiveBG);
		
		GetLeaderboard();
	}
	
	public void ShowHits()
	{
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
            return;

		// The click sound plays only when switching from another stat, not when the YARDS tab is
		// tapped again.
		if (leaderboardType != "YARDS")
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}

		table.ScrollToTop();
		
		SetActiveInactive(HitsActiveBG, HitsInactiveBG);
		SetActiveInactive(RunsInactiveBG, RunsActiveBG);
		SetActiveInactive(WinsInactiveBG, WinsActiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardType = "YARDS";
		
		GetLeaderboard();
	}
	
	public void ShowRuns()
	{
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
            return;

		if (leaderboardType != "POINTS")
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}

		table.ScrollToTop();
		
		SetActiveInactive(HitsInactiveBG, HitsActiveBG);
		SetActiveInactive(RunsActiveBG, RunsInactiveBG);
		SetActiveInactive(WinsInactiveBG, WinsActiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardType = "POINTS";

		GetLeaderboard();
	}
	
	public void ShowWins()
	{
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
            return;

		if (leaderboardType != "WINS")
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}

		table.ScrollToTop();
		
		SetActiveInactive(HitsInactiveBG, HitsActiveBG);
		SetActiveInactive(RunsInactiveBG, RunsActiveBG);
		SetActiveInactive(WinsActiveBG, WinsInactiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardType = "WINS";
		
		GetLeaderboard();
	}
	
	/// <summary>
	/// Period tabs skip the click proposal and sound; each marks its tab active, hides the other
	/// two, stores the scope and refetches.
	/// </summary>
	public void ShowDaily()
	{
		table.ScrollToTop();
		
		SetActiveInactive(DailyActiveBG, DailyInactiveBG);
		SetActiveInactive(WeeklyInactiveBG, WeeklyActiveBG);
		SetActiveInactive(AllTimeInactiveBG, AllTimeActiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardScope = ELeaderboardScope.DAILY;
		
		GetLeaderboard();
	}

	public void ShowWeekly()
	{
		table.ScrollToTop();
		
		SetActiveInactive(DailyInactiveBG, DailyActiveBG);
		SetActiveInactive(WeeklyActiveBG, WeeklyInactiveBG);
		SetActiveInactive(AllTimeInactiveBG, AllTimeActiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardScope = ELeaderboardScope.WEEKLY;
		
		GetLeaderboard();
	}
	
	public void ShowAllTime()
	{
		table.ScrollToTop();
		
		SetActiveInactive(DailyInactiveBG, DailyActiveBG);
		SetActiveInactive(WeeklyInactiveBG, WeeklyActiveBG);
		SetActiveInactive(AllTimeActiveBG, AllTimeInactiveBG);
		
		// Set to the statisics that can be viewed
		leaderboardScope = ELeaderboardScope.ALL_TIME;
		
		GetLeaderboard();
	}
	
	/// <summary>
	/// Either argument may be null; the other is still updated.
	/// </summary>
	private void SetActiveInactive( GameObject makeActive, GameObject makeInactive )
	{
        if (makeActive != null) makeActive.SetActive(true);
        if (makeInactive != null) makeInactive.SetActive(false);
	}
}
