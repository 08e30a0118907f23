using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlType("UserTieredSpendingData")]
public class UserTieredSpendingData : Serializable<UserTieredSpendingData>
{
	[XmlElement("UserTieredSpendingEventData")]
	public List<UserTieredSpendingEventData> Items = new List<UserTieredSpendingEventData>();
	
	public UserTieredSpendingData()
	{
	}

	public UserTieredSpendingEventData GetByID(string strID)
	{
		if (Items != null)
		{
			foreach (UserTieredSpendingEventData o in Items)
			{
				if (o.EventID == strID)
				{
					return o;
				}
			}
		}

		return null;
	}

	public UserTieredSpendingEventData GetActiveForRightNow()
	{
		// SPECIAL CASE
		// If we have a PersonalEventActive for the user... then that is the event of choice, are we within the allowed timeframe for it?
		if (AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventID != null 
		    && AppManager.Instance.CurrentDateTime() < AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventEndTime)
		{
			foreach (UserTieredSpendingEventData o in Items)
			{
				if (o.EventID == AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventID)
				{
					return o;
				}
			}
		}

		return GetActiveForDate(AppManager.Instance.CurrentDateTime());
	}
	
	public UserTieredSpendingEventData GetActiveForDate(System.DateTime dt)
	{
		TieredSpenderEvent tseActive = AppManager.Instance.Configuration.TieredSpenderEvents.GetActiveForDate(dt);
		if (tseActive != null)
		{
			if (Items != null)
			{
				foreach (UserTieredSpendingEventData o in Items)
				{
					if (o.EventID == tseActive.ID)
					{
						return o;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Prefers an active, incomplete event; otherwise a completed one with unlocked rewards still
	/// uncollected. Returns null when neither exists.
	/// </summary>
	public UserTieredSpendingEventData GetVisibleForRightNow()
	{
		UserTieredSpendingEventData ret = null;

		if (Items != null)
		{
			// First check for an active event that is visible
			foreach (UserTieredSpendingEventData o in Items)
			{
				if (o.Active && !o.Complete)
				{
					ret = o;
					break;
				}
			}
		}
		
		// If we couldn't find an active one, check if we had one that had completed but not had all rewards collected
		if (ret == null)
		{
			if (Items != null)
			{
				foreach (UserTieredSpendingEventData o in Items)
				{
					if (o.Complete)
					{
						if (o.iHighestThresholdCollected < o.iHighestThresholdUnlocked)
						{
							ret = o;
							break;
						}
					}
				}
			}
		}
		
		return ret;
	}
	
	public bool UpdateActiveEventForHardCurrencySpent(int iCurrencySpent)
	{
		UserTieredSpendingEventData currentActiveEvent = null;
		bool bMadeChange = false;
		TieredSpenderEvent relatedConfigurationEvent = AppManager.Instance.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		if (relatedConfigurationEvent != null)
		{
			// First see if the active event exists in our UserData
			currentActiveEvent = GetActiveForRightNow();
			// No user entry for the configured active event yet, so one is created active on the
			// first spend.
			if (currentActiveEvent == null)
			{
				currentActiveEvent = CreateNewUserTieredSpendingEventDataItem(true, relatedConfigurationEvent.ID);
				Items.Add(currentActiveEvent);
			}
		
			if (currentActiveEvent != null)			
			{
				// A negative amount is treated as spending, so the total only ever grows.
				if (iCurrencySpent < 0)
				{
					iCurrencySpent = -iCurrencySpent;
				}
				int iTotalSpentCurrency = currentActiveEvent.CurrencySpent + iCurrencySpent;
				
				// Starting from the highest unlocked index (not 0) means a tier is never
				// re-reported; a tier already passed fails the CurrencySpent check below anyway.
				// Example: unlocked 2, tiers 0..4 → only tiers 2..4 are examined.
				int startingPoint = currentActiveEvent.iHighestThresholdUnlocked;
				if (startingPoint < 0)
				{
					startingPoint = 0; // Don't want to accidentally missing the -1 and the going through loop... because then we would re-analytics the NoneUnlocked badge
				}
				for (int i = startingPoint; i < relatedConfigurationEvent.GetTotalTiers(); i++)
				{
					TieredSpenderTier tst = relatedConfigurationEvent.GetTierByIndex(i);
					if (tst != null)
					{
						// A tier is unlocked only when this spend crosses its threshold: old total
						// below it, new total at or above it. Example: thresholds 100/250/500,
						// spent 90, spend 200 → total 290 crosses 100 and 250, so tiers 0 and 1
						// each report once and iHighestThresholdUnlocked ends at 1.
						if (currentActiveEvent.CurrencySpent < tst.GoldNeededForReward)
						{
							if (iTotalSpentCurrency >= tst.GoldNeededForReward)
							{
								currentActiveEvent.iHighestThresholdUnlocked = i; // This is the point where we update iHighestThresholdUnlocked... And update analytics
								GameAnalytics.ReportTieredSpenderThresholdEarned(relatedConfigurationEvent, i); // The analytics call to let them know the event just unlocked the new highest reward...
							}
						}
					}
				}

				if (NotificationsManager.Instance != null)
				{
					int iTier = relatedConfigurationEvent.GetTierIndexBasedOnSpentCurrency(iTotalSpentCurrency);
					// A total below the first tier gives a negative index; the notification gets
					// tier 0 instead.
					if (iTier < 0)
					{
						NotificationsManager.Instance.ShowTieredSpenderNotification(currentActiveEvent.CurrencySpent, iTotalSpentCurrency, 0);
					}
					else
					{
						NotificationsManager.Instance.ShowTieredSpenderNotification(currentActiveEvent.CurrencySpent, iTotalSpentCurrency, iTier);
					}
				}

				// CurrencySpent must stay at the old total until here, because the tier loop and
				// the notification both compare old against new.
				currentActiveEvent.CurrencySpent = iTotalSpentCurrency;
				bMadeChange = true;
			}
		}

		return bMadeChange;
	}
	
	public void UpdateActiveEvents()
	{
		bool bUpdatedUserData = false;

		if (Items != null)
		{
			// Entries whose configuration event no longer exists are dropped first, so the passes
			// below only see events that can be looked up.
			bUpdatedUserData = RemoveAnyUserTieredSpendingEventsThatHaveNoCorrespondingTieredSpenderEvent();

			// See what events we want to delete now... Well really, we don't want to delete any... 
			// We just want to see if the active one is to be marked complete...
			// and if that active one is complete, is it okay to be deleted...
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				UserTieredSpendingEventData o = Items[i];

				// An active entry is marked complete, not removed, when it is no longer the
				// configured active event, so its uncollected rewards can still be shown. Only
				// entries that are not active-and-incomplete can be deleted.
				if (o.Active && !o.Complete)
				{
					// See if this Active Event is still legit...
					TieredSpenderEvent tse = AppManager.Instance.Configuration.TieredSpenderEvents.GetActiveForRightNow();
					bool bMarkAsCompleteOrDelete = false;
					if (tse == null)
					{
						bMarkAsCompleteOrDelete = true;
					}
					else if (tse.ID != o.EventID)
					{
						bMarkAsCompleteOrDelete = true;
					}
					
					if (bMarkAsCompleteOrDelete)
					{
						o.Active = false;
						o.Complete = true;
						bUpdatedUserData = true;
					}
				}
				else if (o.CanBeDeleted())
				{
					Items.RemoveAt(i);
					bUpdatedUserData = true;
				}
			}
		}

		// Check for new
		TieredSpenderEvent tseNew = AppManager.Instance.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		if (tseNew != null)
		{
			bool bAlreadyHaveEvent = false;
			// Check and see if already have...
			if (Items != null)
			{
				foreach (UserTieredSpendingEventData o in Items)
				{
					if (o.EventID == tseNew.ID)
					{
						bAlreadyHaveEvent = true;
						// An entry may exist inactive, created when its upcoming popup was shown;
						// it becomes active here without reset.
						if (!o.Active)
						{
							o.Active = true;
							bUpdatedUserData = true;
						}
						break;
					}
				}
			}


			// Add if needed
			if (!bAlreadyHaveEvent)
			{
				// Standard events need standard qualification and personal events need personal
				// qualification; otherwise no entry is created.
				if ((AppManager.Instance.UserData.IsQualifiedForStandardTieredSpenderEvents() && !tseNew.PersonalEvent)
				    || (AppManager.Instance.UserData.IsQualifiedForPersonalTieredSpenderEvents() && tseNew.PersonalEvent))
				{
					UserTieredSpendingEventData utsed = CreateNewUserTieredSpendingEventDataItem(true, tseNew.ID);
					Items.Add(utsed);
					if (tseNew.PersonalEvent)
					{
						GameAnalytics.ReportPersonalTieredSpenderEventStarted(tseNew);
					}
					bUpdatedUserData = true;
				}
			}
		}

		if (bUpdatedUserData)
		{
			Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> { "UserTieredSpendingData" });
		}
	}
	
	public bool ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out string eventID)
	{
		eventID = null;
		if (Items != null)
		{
			foreach (UserTieredSpendingEventData o in Items)
			{
				if (o.Complete)
				{
					// Returns the first completed event with rewards left to collect or no
					// completion alert yet. The alert flag is saved, but uncollected rewards keep
					// this true on later calls.
					if (o.iHighestThresholdUnlocked > o.iHighestThresholdCollected 
					    || !o.UserAlertedThatEventComplete)
					{
						eventID = o.EventID;
						o.UserAlertedThatEventComplete = true;
						Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> { "UserTieredSpendingData" });
						return true;
					}
				}
			}
		}

		return false;
	}
	
	public bool ShouldShowTieredSpenderPopupNowForActiveEvent(out string eventID)
	{
		// All the checks for Tiered Spender ...
		bool bRet = false;
		eventID = null;
		bool bUpdatedUserData = false;

		if (Items != null)
		{
			foreach (UserTieredSpendingEventData o in Items)
			{
				if (o.Active && !o.Complete)
				{
					// We need to know if:
					//	A: We haven't shown the Popup during this stage and should
					//  -- UserAlertedThatEventHasBegun
					//	B: We have shown the Popup during the first Stage, but we want to show it again...
					//  -- UserAlertedThatEventAlmostComplete
					
					if (!o.UserAlertedThatEventHasBegun)
					{
						bRet = true;
						eventID = o.EventID;
						o.UserAlertedThatEventHasBegun = true;
						bUpdatedUserData = true;
						break; // Don't show more than one now...
					}
					else
					{
						TieredSpenderEvent tse = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(o.EventID);
						if (tse != null)
						{
							if (AppManagerUtils.IsTodayTheLastDay(tse.EventStartDate, tse.EventEndDate))
							{
								if (!o.UserAlertedThatEventAlmostComplete)
								{
									bRet = true;
									eventID = o.EventID;
									o.UserAlertedThatEventAlmostComplete = true;
									bUpdatedUserData = true;
									break; // Don't show more than one now...
								}
							}
						}
					}
				}
			}
		}
		
		if (bUpdatedUserData)
		{
			Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> { "UserTieredSpendingData" });
		}
		
		return bRet;
	}
	
	/// <summary>
	/// Returns true only when no entry has this event's ID and no entry is active. Showing creates
	/// an inactive entry, so the same upcoming event is not offered twice.
	/// </summary>
	public bool ShouldShowTieredSpenderPopupNowForUpcomingEvent(TieredSpenderEvent tse)
	{
		bool bRet = false;

		bool bCanShowUpcomingEvent = true;
		if (Items != null)
		{
			foreach (UserTieredSpendingEventData o in Items)
			{
				// Either match ends the scan with "don't show".
				if (o.EventID == tse.ID)
				{
					bCanShowUpcomingEvent = false;
					break;
				}
				if (o.Active)
				{
					bCanShowUpcomingEvent = false;
					break;
				}
			}
		}

		if (bCanShowUpcomingEvent)
		{
			if ((AppManager.Instance.UserData.IsQualifiedForStandardTieredSpenderEvents() && !tse.PersonalEvent) 
			    || (AppManager.Instance.UserData.IsQualifiedForPersonalTieredSpenderEvents() && tse.PersonalEvent))
			{
				bRet = true;

				UserTieredSpendingEventData utsed = CreateNewUserTieredSpendingEventDataItem(false, tse.ID);
				Items.Add(utsed);
				
				Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> { "UserTieredSpendingData" });
			}
		}


		return bRet;
	}

	public UserTieredSpendingEventData CreateNewUserTieredSpendingEventDataItem(bool bActive, string strID)
	{
		UserTieredSpendingEventData utse = new UserTieredSpendingEventData();
		utse.Active = bActive;
		utse.EventID = strID;
		utse.Complete = false;
		utse.CurrencySpent = 0;
		// -1 means no tier unlocked or collected yet; tier indices start at 0.
		utse.iHighestThresholdUnlocked = -1;
		utse.iHighestThresholdCollected = -1;
		utse.UserAlertedThatEventHasBegun = false;
		utse.UserAlertedThatEventAlmostComplete = false;
		utse.UserAlertedThatEventComplete = false;

		return utse;
	}

	private bool RemoveAnyUserTieredSpendingEventsThatHaveNoCorrespondingTieredSpenderEvent()
	{
		bool bRemovedEvents = false;
		if (Items != null)
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				UserTieredSpendingEventData utse = Items[i];
				TieredSpenderEvent tse = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(utse.EventID);
				if (tse == null)
				{
					Items.RemoveAt(i);
					bRemovedEvents = true;
				}
			}
		}

		return bRemovedEvents;
	} 


}
