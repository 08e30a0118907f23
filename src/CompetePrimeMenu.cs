/*
 * Builds the prime event screen in one table: the event summary row, a tab header, then the
 * content of the selected tab. Pressing a tab sets currentTab and calls Refresh, which clears and
 * rebuilds the whole table. The Rewards tab adds tier progress and one row per final-standing
 * reward; the Rankings tab asks the server for the leaderboard and adds rows in the DoFillRankings
 * callback; the Training tab adds nothing. rankingStartIndex marks the last row above the
 * leaderboard, so a reload removes only leaderboard rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameServer;
using Object = UnityEngine.Object;


public class CompetePrimeMenu : ShellMenu
{
	[SerializeField] public UIVTable	Table = null;
	[SerializeField] public GameObject	HeaderPrefab = null;

	[SerializeField] public GameObject	PrimeItemPrefab = null;

	[SerializeField] public GameObject	RewardTiersPrefab = null;
	[SerializeField] public GameObject	RewardRankPrefab = null;
	[SerializeField] public GameObject	RewardRankTwoItemPrefab = null;

	[SerializeField] public GameObject  LeaderboardItemPrefab = null;
	[SerializeField] public GameObject  LeaderboardItemDividerPrefab = null;
	[SerializeField] public GameObject	LeaderboardPriorRankingHeaderPrefab = null;

	[SerializeField] public GameObject	NoPrimeEventsRoot = null;

	private PrimeEventItem				eventItem = null;
	private ShellHeader                 midHeader = null;

	private UserPrimeEventData			primeEventData = null;

	/// <summary>
	/// Index of the last table row that sits above the leaderboard; it stays -1 until FillRankings
	/// sets it.
	/// </summary>
	private int							rankingStartIndex = -1;

	/// <summary>
	/// The order matters: Refresh casts the value to the header's tab index, so Rewards, Rankings
	/// and Training are tabs 0, 1 and 2.
	/// </summary>
	private enum CurrentTab
	{
		Rewards,
		Rankings,
		Training
	}

	private CurrentTab currentTab = CurrentTab.Rewards;

	public override void Init()
	{
		base.Init();
		
		Table.Init();
		
		UserData userData = AppManager.Instance.UserData;
		primeEventData = userData.PrimeEventData;

        // Both branches open the Rewards tab, which also runs the first Refresh; with no event
        // data, Init builds no rows.
        if (primeEventData != null)
        {
            if (primeEventData.State == PrimeEventState.SpringTraining)
            {
                RewardsPressed();
            }
            else
            {
                RewardsPressed();
            }
        }
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	private void CollectPrimeTierRewardPressed()
	{
		ShellManager.Instance.CollectPrimeEventThresholdRewardIfEarned(primeEventData);
	}

	private void PrimeProgressInfoPressed()
	{
		//  Player clicked on info about prime progress
		// prevent double click
		if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
			return;
		
		ShellManager.Instance.ShowPrimeProgressDialog(primeEventData);
	}

	public override void Refresh()
	{
		base.Refresh();

		Table.Clear();

		UserData userData = AppManager.Instance.UserData;
		primeEventData = userData.PrimeEventData;

		// && binds tighter than ||, so the empty state shows when there is no event data, no event
		// list, or the event is None or finished with a score under 1 and no next event is active.
		// Example: finished with score 0 and no upcoming event shows the empty state; finished
		// with score 3 builds the screen.
		if(null == primeEventData || null == AppManager.Instance.Configuration.PrimeEventsList || ((AppManager.Instance.UserData.PrimeEventData.State == PrimeEventState.Finished && AppManager.Instance.UserData.PrimeEventData.Score < 1) || AppManager.Instance.UserData.PrimeEventData.State == PrimeEventState.None) && AppManager.Instance.Configuration.PrimeEventsList.GetNextActive() == null)
		{
			if(null != NoPrimeEventsRoot)
				NoPrimeEventsRoot.SetActive(true);
			
			return;
		}
		else
		{
			if(null != NoPrimeEventsRoot)
				NoPrimeEventsRoot.SetActive(false);
		}

		GameObject newItem = (GameObject)Object.Instantiate(PrimeItemPrefab);
		if(newItem != null)
		{
			Table.AddItem(newItem, "Main");
			eventItem = newItem.GetComponent<PrimeEventItem>();
			if(eventItem != null)
			{
				eventItem.Set(userData.PrimeEventData);
			}
			SetForwardEventsTarget(newItem, Table.gameObject);
		}

		newItem = (GameObject)Object.Instantiate(HeaderPrefab);
		if(newItem != null)
		{
			Table.AddItem(newItem, "Header");
			// The header's button messages go to this menu object, and its tab is set from
			// currentTab so the rebuilt header matches the content shown.
			SetButtonMessageTarget(newItem,gameObject);
			SetForwardEventsTarget(newItem, Table.gameObject);
			midHeader = newItem.GetComponent<ShellHeader>();
            if (midHeader != null)
            {
                midHeader.SetActiveTabIndex((int)currentTab);
            }
		}

		switch (currentTab)
		{
			case CurrentTab.Rewards:
			{
				FillRewards();
				break;
			}
			case CurrentTab.Rankings:
			{
				FillRankings();
				break;
			}
			case CurrentTab.Training:
			{
				FillTraining();
				break;
			}
		}
	}

	private void RewardsPressed()
	{
        if(midHeader != null)
        {
            // The header is updated before Refresh, which then replaces it with a new header whose
            // tab is set again from currentTab.
            midHeader.SetActiveTabIndex(0);
        }

		currentTab = CurrentTab.Rewards;
		Refresh();
	}

	private void RankingsPressed()
	{
        if (midHeader != null)
        {
            midHeader.SetActiveTabIndex(1);
        }

		currentTab = CurrentTab.Rankings;
		Refresh();
	}

	private void TrainingPressed()
	{
        if (midHeader != null)
        {
            midHeader.SetActiveTabIndex(2);
        }

		currentTab = CurrentTab.Training;
		Refresh();
	}

	private void FillRewards()
	{
		if(RewardTiersPrefab != null)
		{
			GameObject newItem = (GameObject)Object.Instantiate(RewardTiersPrefab);
			if(newItem != null)
			{
				Table.AddItem(newItem, "RewardTiers");
				
				PrimeProgressRewardsItem item = newItem.GetComponent<PrimeProgressRewardsItem>();
				if(item != null)
				{
					item.Set(
						primeEventData, 
						PrimeProgressRewardsItem.CreationSource.CompetePrimeMenu
					);
				}

				SetForwardEventsTarget(newItem,Table.gameObject);
				// These handlers are named by string, so renaming CollectPrimeTierRewardPressed or
				// PrimeProgressInfoPressed means changing these strings too.
				SetButtonMessageWithParamTarget(item.CollectRoot, this.gameObject, null, "CollectPrimeTierRewardPressed");
				SetButtonMessageWithParamTarget(item.InfoButtonRoot, this.gameObject, null, "PrimeProgressInfoPressed");
			}
		}

		PrimeEventConfig primeEventConfig = AppManager.Instance.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);
		
		// Without the config only the tier row is shown and no rank rewards are added.
		if(null == primeEventConfig)
		{
			Debug.LogError("CompetePrimeMenu::FillRewards - PrimeEvent Could not be found by ID");
			return;
		}
		
		for (int i = 0; i < primeEventConfig.FinalStandingsRewards.FinalStandings.Count; i++)
		{
			AddRankRewardItem(primeEventConfig.FinalStandingsRewards.FinalStandings[i]);
		}
	}

	private void FillRankings()
	{
		// Called from Refresh after the summary and header rows, this normally gives 1, the
		// header's index.
		rankingStartIndex = Table.GetItemsCount() - 1;
		
		// The progress popup is hidden in DoFillRankings on both success and failure.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		GameActions.EventActions.GetEventLeaderboard(primeEventData, DoFillRankings);
	}

	private void DoFillRankings(UserPrimeEventData eventData, LeaderboardDataResponse data)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();

		// A null response shows a retry prompt that calls FillRankings again, which recomputes
		// rankingStartIndex and repeats the request.
		if(null != data)
		{
			WipeLeaderboards();
			Table.ScrollToTop();

			AddLeaderboardPriorRankingHeader(eventData);

			LeaderboardEntry myRecord = data.Me;

			// A local record with position -1 marks the player as unranked, which below means the
			// full top list and no around-me section.
			if (null == myRecord)
			{
				myRecord = new LeaderboardEntry();
				myRecord.Nickname = AppManager.Instance.UserData.Name;
				myRecord.UserId = AppManager.Instance.UserData.ID;
				myRecord.Position = -1;
				myRecord.Points = -1;
			}
			
			List<LeaderboardEntry> topEntries = data.Top;

			if(null == topEntries)
            {
                topEntries = new List<LeaderboardEntry>();
            }

			List<LeaderboardEntry> aroundMeEntries = data.AroundMe;

			if(null == aroundMeEntries)
            {
                aroundMeEntries = new List<LeaderboardEntry>();
            }

			bool isMeInTop = topEntries.Exists(delegate(LeaderboardEntry i){ return i.UserId == AppManager.Instance.UserData.ID;} );
			
			int itemsAdded = 0;
			
			foreach(LeaderboardEntry topEntry in topEntries)
			{
				AddLeaderboardItem(topEntry);
				
				itemsAdded++;
				
				// When the player is ranked but outside the top list, only the first 3 top entries
				// are shown so the divider and around-me rows follow; otherwise every top entry is
				// shown.
				if(!isMeInTop && myRecord.Position != -1 && itemsAdded >= 3)
                    break;
			}
			
			if(!isMeInTop && myRecord.Position != -1)
			{
				AddLeaderboardDivider();

				LeaderboardEntry myAroundMeEntry = aroundMeEntries.Find(delegate(LeaderboardEntry i){ return i.UserId == AppManager.Instance.UserData.ID;} );
				
				// If the player is missing from the around-me list the position stays -1, so for a
				// rank of 120 the offset becomes 121.
				long myAroundMePosition = -1;

				if (null != myAroundMeEntry)
				{
					myAroundMePosition = myAroundMeEntry.Position;
				} 

				// Shifts the around-me positions to match the player's true rank. For example, if
				// Me is 120 and the around-me entry says 5, the offset is 115. The offset is
				// passed to AddLeaderboardItem, which adds it to the rank shown.
				long offset = myRecord.Position - myAroundMePosition;
								
				foreach(LeaderboardEntry aroundMeEntry in aroundMeEntries)
                {
					AddLeaderboardItem(aroundMeEntry,offset);
                }
			}
		}
		else
		{
            Debug.Log("GetEventLeaderboardEntries FAIL");
			NetworkPopupsManager.Instance.ShowNetworkRetry(FillRankings);
		}
	}

	private void FillTraining()
	{

	}

	private void AddLeaderboardPriorRankingHeader(UserPrimeEventData eventData)
	{
		string previousEventID = eventData.GetPreviousEventID();
		// The prior ranking header is added only during spring training and when a previous event
		// ID exists.
		if (eventData.State == PrimeEventState.SpringTraining && !String.IsNullOrEmpty(previousEventID))
		{
			GameObject newItem = (GameObject)Object.Instantiate(LeaderboardPriorRankingHeaderPrefab);
			if (newItem != null)
			{
				Table.AddItem(newItem);
				PriorRankingHeaderItem item = newItem.GetComponent<PriorRankingHeaderItem>();
				string startDate = String.Empty;
				string endDate = String.Empty;
				
				PrimeEventsList list = AppManager.Instance.Configuration.PrimeEventsList;
				PrimeEventConfig priorEvent = list.GetByID(previousEventID);
				// Invalid dates leave both strings empty; if the prior event is not found, the row
				// stays in the table without being set.
				if (priorEvent != null)
				{
					if (priorEvent.DatesAreValid)
					{
						DateTime start = priorEvent.EventStartDate;
						startDate = start.ToShortDateString();
						endDate = priorEvent.EventEndDate.ToShortDateString();
					}
					item.Set(startDate, endDate);
					SetForwardEventsTarget(newItem, Table.gameObject);
				}
			}
		}
	}

	private void AddLeaderboardItem(GameServer.LeaderboardEntry entry, long rankOffset = 0)
	{
		GameObject newItem = (GameObject)Object.Instantiate(LeaderboardItemPrefab);
		if(newItem != null)
		{
			Table.AddItem(newItem);
			
			LeadersItemMinimum item = newItem.GetComponent<LeadersItemMinimum>();

			// rankOffset is 0 for top entries, so their server position is shown as it is.
			long rank = entry.Position + rankOffset;

			// The player's own row is flagged by comparing user IDs.
			item.Set(
				"#" + rank,
				entry.Nickname,
				entry.Points.ToString(),
				(entry.UserId == AppManager.Instance.UserData.ID)
			);
			
			SetForwardEventsTarget(newItem, Table.gameObject);
		}
	}

	private void AddLeaderboardDivider()
	{
		GameObject newItem = (GameObject)Object.Instantiate(LeaderboardItemDividerPrefab);
		if(newItem != null)
		{
			Table.AddItem(newItem);

			SetForwardEventsTarget(newItem, Table.gameObject);
		}
	}

	private void WipeLeaderboards()
	{
		// Removes rows from the end down to rankingStartIndex + 1 so earlier indices don't shift;
		// with 6 rows and a start of 1, rows 5, 4, 3 and 2 go.
		for(int i = Table.GetItemsCount() -1; i > rankingStartIndex; i--)
		{
			Table.RemoveItem(i);
		}
	}

	private void AddRankRewardItem(PrimeEventFinalStandings standing)
	{
		GameObject prefab = RewardRankPrefab;

		// The two-item layout is used only when that prefab is assigned and the standing has
		// exactly 2 items; if the chosen prefab is not assigned, nothing is added.
		if (null != RewardRankTwoItemPrefab && standing.Items.Length == 2)
		{
			prefab = RewardRankTwoItemPrefab;
		}
		
		if(prefab != null)
		{
			GameObject newItem = (GameObject)Object.Instantiate(prefab);
			if(newItem != null)
			{
				Table.AddItem(newItem);
				PrimeRankedRewardItem item = newItem.GetComponent<PrimeRankedRewardItem>();
                if(item != null)
					item.Set(
						standing,
						PrimeRankedRewardItem.CreationSource.CompetePrimeMenu
					);

				SetForwardEventsTarget(newItem, Table.gameObject);
			}
		}
	}
}
