/*
 * Displays one league card, either for a league type the user has not joined (Set with a type id)
 * or for a league the user is in (Set with LeagueData). Both paths fill the shared title and info
 * labels from the league's config. They then show the state root that matches the league's
 * situation, hide the other roots, and pick a colored highlight. While the stored league is in
 * progress or waiting for remaining results, Update recomputes the countdown every frame, which
 * also switches the highlight between blue and red. Chat indicators follow the league's unread
 * message count when the card is enabled or set.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;
using Helpers;

public class LeagueItem : MonoBehaviour 
{
	
	public UILabel  TitleLabel;
	public UILabel 	PriceSoftLabel;
	public UILabel 	PriceHardLabel;
	public GameObject 	PriceHardRoot;
	public GameObject 	PriceSoftRoot;
	
	public UILabel 	Info1Label;
	public UILabel	Info2Label;
	public UILabel	Info3Label;
	
	public RewardItem[] RewardItems;
	
	public GameLeagueItem 		GameItem;
	
	public UILabel PlacedLabel;
	public UILabel TiebreakerLabel;
	public LeagueStandingItem 	StandingItem;
	
	public UILabel WaitingLabel;
	
	public GameObject 			JoinRoot;
	public GameObject 			WaitingRoot;
	public GameObject 			NextGameRoot;
	public GameObject 			WaitingForResultsRoot;
	public GameObject 			CollectRoot;
	public GameObject 			CompletedRoot;
	
	public GameObject[] ChatMessageIndicators;
	
	public GameObject WithdrawRoot;

	public UILabel StatusLabel;
	
	public GameObject RedHighlightRoot;
	public GameObject BlueHightlightRoot;
	public GameObject GreenHightlightRoot;
	public GameObject GreyHightlightRoot;
	
	/// <summary>
	/// Null for a league type the user has not joined; Update and RefreshChatIndicators do nothing
	/// while it is null.
	/// </summary>
	LeagueData leagueData;
	
	/// -------------------------------------------------------
	/// Public member functions 
	/// -------------------------------------------------------
	
	public LeagueData LeagueData { get{ return leagueData; } }

	/// <summary>
	/// Syncs the chat indicators to the unread count each time the card becomes active.
	/// </summary>
	public void OnEnable()
	{
		RefreshChatIndicators();
	}
	
	public void Update()
	{
		if(leagueData != null)
		{
			// Only these two statuses show a live countdown; other statuses keep whatever status
			// text Set wrote.
			if(leagueData.GetStatus() == ELeagueStatus.InProgress || leagueData.GetStatus() == ELeagueStatus.WaitingForRemainingResults)
			{
				UpdateTimeLeft(leagueData);
			}
		}
	}
	
	// Join League that hasn't started
	public void Set(string leagueTypeId)
	{
		// Clearing leagueData stops Update's countdown for this card.
		leagueData = null;
		LeagueConfig leagueConfig = AppManager.Instance.Configuration.LeagueConfigs.GetByID(leagueTypeId);
		LeagueList leagueList = AppManager.Instance.UserData.LeagueList;
		if(leagueConfig != null)
		{
			SetCommonInfo(leagueConfig);
			// A league that has not been joined always uses the grey highlight.
			SetGreyHighlight();

			if(PriceSoftRoot != null)
			{
				// Each currency's price block is shown only for a positive fee; for example, soft
				// 500 and hard 0 shows only the soft price. Both labels are filled either way.
				if(leagueConfig.EntryFeeSoftCurrency > 0)
				{
					PriceSoftRoot.SetActive(true);
				}
				else
				{
					PriceSoftRoot.SetActive(false);
				}
			}

			if(PriceHardRoot!=null)
			{
				if(leagueConfig.EntryFeeHardCurrency > 0)
				{
					PriceHardRoot.SetActive(true);
				}
				else
				{
					PriceHardRoot.SetActive(false);
				}
			}
			if(PriceSoftLabel != null)
			{
				PriceSoftLabel.text = leagueConfig.EntryFeeSoftCurrency.ToString();
			}
			if(PriceHardLabel != null)
			{
				PriceHardLabel.text = leagueConfig.EntryFeeHardCurrency.ToString();
			}
			if(StatusLabel != null)
			{
				StatusLabel.text = string.Format(Strings.GetString("TIME LIMIT: {0} HOURS"), leagueConfig.TimeLimitInHours);
			}
			
			if(RewardItems != null)
			{
				for(int i = 0; i < RewardItems.Length; i++)
				{
					// Reward slots beyond the config's reward count are hidden, and so are all
					// slots when Rewards is null.
					if(leagueConfig.Rewards != null && leagueConfig.Rewards.Length > i)
					{
						RewardItems[i].gameObject.SetActive(true);
						RewardItems[i].Set(leagueConfig.Rewards[i]);
					}
					else
					{
						RewardItems[i].gameObject.SetActive(false);
					}
				}
			}

			// None of the in-league roots apply to a league that has not been joined.
			if(NextGameRoot != null)
			{
				NextGameRoot.SetActive(false);
			}
			
			if(WaitingForResultsRoot != null)
			{
				WaitingForResultsRoot.SetActive(false);
			}
			if(CompletedRoot != null)
			{
				CompletedRoot.SetActive(false);
			}
			if(CollectRoot != null)
			{
				CollectRoot.SetActive(false);
			}

			if(WithdrawRoot != null)
			{
				WithdrawRoot.SetActive(false);
			}

			// If the user is already queued for a league of this type, the waiting root and text
			// replace the join button.
			if (leagueList.IsWaitingForLeagueWithTypeToStart(leagueTypeId))
			{
				if(JoinRoot != null)
				{
					JoinRoot.SetActive(false);
				}

				if(WaitingRoot != null)
				{
					WaitingRoot.SetActive(true);
				}
				
				if(WaitingLabel != null)
				{
					WaitingLabel.text = GetWaitingForOthersText();
				}
			}
			else
			{
				if(JoinRoot != null)
				{
					JoinRoot.SetActive(true);
				}

				if(WaitingRoot != null)
				{
					WaitingRoot.SetActive(false);
				}
			}

		}
		else
		{
			// With no config, nothing on the card is changed.
			Debug.Log("LeagueConfig is null! LeagueType Id = " + leagueTypeId.ToString());
		}
	}
	
	public void Set(LeagueData leagueData)
	{
		// A null argument is stored, which leaves the visible state as it was but stops Update's
		// countdown.
		this.leagueData = leagueData;
		
		if (leagueData != null) 
		{
			RefreshChatIndicators();
			
			LeagueConfig leagueConfig = AppManager.Instance.Configuration.LeagueConfigs.GetByID(leagueData.LeagueTypeId);
			if(leagueConfig != null)
			{
				SetCommonInfo(leagueConfig);

				// A joined league never shows Join. Withdraw is hidden here and only re-enabled in
				// the waiting case below.
				if(JoinRoot != null)
				{
					JoinRoot.SetActive(false);
				}
				
				if(WithdrawRoot != null)
				{
					WithdrawRoot.SetActive(false);
				}

				switch(leagueData.GetStatus())
				{
				// Waiting for others: grey highlight, waiting text, and the withdraw option when
				// IsWithdrawAllowed returns true.
				case ELeagueStatus.WaitingForOthersToJoin:
					SetGreyHighlight();
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(true);
					}
					
					
					if(WaitingLabel != null)
					{
						WaitingLabel.text = GetWaitingForOthersText();
					}
					
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}
					
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}
					if(WithdrawRoot != null)
					{
						if(leagueData.IsWithdrawAllowed())
						{
							WithdrawRoot.SetActive(true);
						}
						else
						{
							WithdrawRoot.SetActive(false);
						}
					}

					if(StatusLabel != null)
					{
						StatusLabel.text = Strings.GetString("PENDING...");
					}
					break;
				// In progress: there is no explicit highlight call here because UpdateTimeLeft
				// picks blue or red from the time left.
				case ELeagueStatus.InProgress:
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(true);
					}
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}
					if(GameItem != null)
					{
						GameItem.Set(leagueData.LeagueId, false);
					}
					if(PlacedLabel != null)
					{
						// The displayed place is GetUserStanding() plus one, so a standing of 0
						// reads #1. The standing row is only filled when PlacedLabel exists.
						PlacedLabel.text = string.Format(Strings.GetString("YOU ARE IN #{0} PLACE"), leagueData.GetUserStanding() + 1);
						if(StandingItem != null)
						{
							StandingItem.Set(leagueData.GetScoreboardForCurrentUser(), false);
						}
					}

					UpdateTimeLeft(leagueData);

					break;
				// Waiting for remaining results also gets its highlight and status text from
				// UpdateTimeLeft.
				case ELeagueStatus.WaitingForRemainingResults:
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(true);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}

					UpdateTimeLeft(leagueData);
					break;
				// Waiting to collect: green highlight and the collect button.
				case ELeagueStatus.WaitingToCollectReward:
					SetGreenHighlight();
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(true);
					}

					if(StatusLabel != null)
					{
						StatusLabel.text = Strings.GetString("COMPLETE");
					}
					break;
				case ELeagueStatus.Done:
					SetBlueHighlight();
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(true);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}
					
					if(PlacedLabel != null)
					{
						// Shows standing plus one out of GetUsersInStartedLeague; for example,
						// standing 2 with 8 users reads #3 of 8.
						PlacedLabel.text = string.Format(Strings.GetString("YOU PLACED #{0} OF {1}"), leagueData.GetUserStanding() + 1, leagueData.GetUsersInStartedLeague());
					}
					
					if (TiebreakerLabel != null)
					{
						// Show tiebreaker label if we need to.
						if (leagueData.ShouldShowTiebreakerMessage() == true)
						{
							TiebreakerLabel.text = Strings.GetString("(TIEBREAKER: POINT DIFFERENTIAL)");
						}
						else
						{
							// Make sure it gets hidden.
							TiebreakerLabel.text = string.Empty;
						}
					}
					
					
					if(StandingItem != null)
					{
						StandingItem.Set(leagueData.GetScoreboardForCurrentUser(), false);
					}
					if(StatusLabel != null)
					{
						StatusLabel.text = Strings.GetString("COMPLETE");
					}
					break;
				}
				
				
			}
		}
	}
	
	public void ShowChatIndicators(bool bEnable)
    {
		// Null entries in the array are skipped.
		for (int i = 0; i < ChatMessageIndicators.Length; i++)
		{
			if (ChatMessageIndicators[i] != null)
			{
            	ChatMessageIndicators[i].SetActive(bEnable);
			}
        }
    }
	
    public void RefreshChatIndicators()
    {
        // With no league data, the indicators keep their previous state.
        if (this.leagueData != null)
        {
            if (this.leagueData.UnreadMessageCount > 0)
            {
				ShowChatIndicators(true);
            }
            else
            {
				ShowChatIndicators(false);
            }
        }
    }
	/// -------------------------------------------------------
	/// Private member functions 
	/// -------------------------------------------------------
	 
	/// -------------------------------------------------------
	///  Set all of the text fields that are common to all league views
	/// -------------------------------------------------------
	private void SetCommonInfo(LeagueConfig leagueConfig)
	{
		if(TitleLabel != null)
		{
			TitleLabel.text = Strings.GetString(leagueConfig.Name);
		}

		// From TotalUsers N the card shows N players, 2(N-1) games and N-1 home games; for
		// example, 8 users gives 14 games and 7 home games.
		if(Info1Label != null)
		{
			Info1Label.text = string.Format(Strings.GetString("{0} Player League"), leagueConfig.TotalUsers);
		}

		if(Info2Label != null)
		{
			Info2Label.text = string.Format(Strings.GetString("{0} Games"), (leagueConfig.TotalUsers - 1) * 2);
		}

		if(Info3Label != null)
		{
			Info3Label.text = string.Format(Strings.GetString("{0} Home Games"), leagueConfig.TotalUsers - 1);
		}
	}
	
	/// <summary>
	/// Called from Set and every frame from Update, so it decides the highlight color for the two
	/// countdown statuses.
	/// </summary>
	private void UpdateTimeLeft(LeagueData leagueData)
	{
		string timeString = string.Empty;
		
		// Time left is the expiry minus AppManager's current time. At zero or below, the status
		// text is blanked.
		TimeSpan ts = leagueData.ExpirationDateTime - AppManager.Instance.CurrentDateTime( );
		if ( ts > TimeSpan.Zero ) 
		{
			timeString = string.Format( Strings.GetString("LEAGUE ENDS IN: {0}"), Helpers.StringUtils.GetTimeRemainingLabel(ts) );
		}
		
		if(StatusLabel != null)
		{
			StatusLabel.text = timeString;
		}

		// TimeSpan.Days counts whole days, so 30 hours left gives blue, while 23 hours or an
		// expired league gives red.
		if(ts.Days >= 1)
		{
			SetBlueHighlight();
		}
		else
		{
			SetRedHighlight();
		}
	}
	
	/// <summary>
	/// Each of the four highlight methods turns on one highlight root and turns off the other
	/// three, skipping unassigned roots.
	/// </summary>
	private void SetGreenHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(true);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}
	private void SetGreyHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(true);
		}
	}
	private void SetRedHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(true);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}
	private void SetBlueHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(true);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}
	
	private string GetWaitingForOthersText()
	{
		string waitTimeText = "";
		
		// Converts the configured withdraw time to whole days, hours and minutes by integer
		// division; for example, 5400 seconds gives 0 days, 1 hour and 90 minutes.
		int oneDaySeconds = 1 * (24 * 60 * 60);
		int oneHourSeconds = 1 * (60 * 60);
		int oneMinuteSeconds = 1 * 60;
		int WithdrawTimeSeconds = AppManager.Instance.Configuration.LeagueConfigs.WithdrawTimeSec;
		int DaysToWithdrawLeague = WithdrawTimeSeconds / oneDaySeconds;
		int HoursToWithdrawLeague = WithdrawTimeSeconds / oneHourSeconds;
		int MinutesToWithdrawLeague = WithdrawTimeSeconds / oneMinuteSeconds;
		
		// The first matching branch wins: 2 or more days, exactly 1 day, 2 or more hours, then "1
		// Hour" only when minutes is exactly 60 (3600 to 3659 seconds). So 5400 seconds reads "90
		// Minutes", and anything under 120 seconds, including 0, reads "1 Minute".
		if (DaysToWithdrawLeague > 1)
		{
			waitTimeText = string.Format( Strings.GetString("{0} Days"), DaysToWithdrawLeague );
		}
		else if (DaysToWithdrawLeague == 1)
		{
			waitTimeText = Strings.GetString("1 Day");
		}
		else if (HoursToWithdrawLeague > 1)
		{
			waitTimeText = string.Format(Strings.GetString("{0} Hours"), HoursToWithdrawLeague );
		}
		else if (MinutesToWithdrawLeague == 60)
		{
			waitTimeText = Strings.GetString("1 Hour");
		}
		else if (MinutesToWithdrawLeague > 1)
		{
			waitTimeText = string.Format( Strings.GetString("{0} Minutes"), MinutesToWithdrawLeague );
		}
		else
		{
			waitTimeText = Strings.GetString("1 Minute");
		}
		
		// The chosen duration is placed into the localized waiting message.
		return (string.Format(Strings.GetString("Waiting for opponents to join your league.  This could take up to {0}.  A push notification will be sent once the league is full and your first game is ready to play."), waitTimeText));
	}
}
