using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogLoginStreak : UIDialog 
{
	#region Public Members

	public UILabel HeaderLabel;
	public UILabel DescriptionLabel;
	public UILabel TitleLabel;
	public UILabel PlayLabel;
	public UILabel RewardTextLabel;
	public UILabel okButtonLabel;
	public DailyBonusItem dailyBonusItem1;
	public DailyBonusItem dailyBonusItem2;
	public DailyBonusItem dailyBonusItem3;
	public DailyBonusItem dailyBonusItem4;
	public DailyBonusItem dailyBonusItem5;
	public GameObject arrowFromDay1ToDay2;
	public GameObject arrowFromDay2ToDay3;
	public GameObject dotdotdotAfterDay3;
	public GameObject arrowsFromShortTermGoalToLongTermGoal;

	#endregion
	
	#region Public Methods

	/// <summary>
	/// Each call adds _okChoiceAction to OnClose again, so calling Setup twice on the same dialog
	/// runs the action twice on close.
	/// </summary>
	public void Setup (int iDaysInARow, string strRewardText, Action _okChoiceAction)
	{
		OnClose += _okChoiceAction;

		if (HeaderLabel != null)
		{
			HeaderLabel.text = Strings.GetString("Daily Bonus");
		}

		if (DescriptionLabel != null)
		{
			DescriptionLabel.text = Strings.GetString("Get a great bonus each consecutive day you play!");
		}
		
		if (TitleLabel != null)
		{
			TitleLabel.text = Strings.GetString("Today's Bonus");
		}
		
		if (PlayLabel != null)
		{
			if (iDaysInARow == 1)
			{
				PlayLabel.text = string.Format (Strings.GetString("You've returned {0} day!"), iDaysInARow);
			}
			else
			{
				PlayLabel.text = string.Format (Strings.GetString("You've returned {0} days in a row!"), iDaysInARow);
			}
		}

		if (RewardTextLabel != null)
		{
			RewardTextLabel.text = string.Format (Strings.GetString("You Won {0}"), strRewardText);
		}
		
		if (okButtonLabel != null)
		{
			okButtonLabel.text = Strings.GetString("Collect!");
		}

		DailyBonusItem v_DailyBonusItem;
		LoginStreakDay streakDay;

		// Set Day Number and Day Bonus Amount for each of the five Daily Bonus Items (display day numbers NEXT to the items, 1-7 days in a row)
		// note that there is a special case for the 8th day. when a user has 7 days in a row and logs in on the 8th (final) day, we want to show three days in a row - 7, 8, and the "repeat 8th day" so the don't go backwards
		int v_iDayForDailyBonusItem = iDaysInARow;
		// This upper bound decides whether items 2 and 3 get shown. Item 5 is shown only when item
		// 4's day is below it.
		int v_iFinalDayOfLoginStreak = AppManager.Instance.Configuration.LoginStreakDays.FinalDay();


		// FIRST DAILY BONUS ITEM // set day and gold amount based on how many days user has returned in a row
		RewardType v_rewardType;
		if (dailyBonusItem1 != null)
		{
			v_DailyBonusItem = dailyBonusItem1;
			// Item 1 is always the current streak day. It is hidden when the configuration has no
			// entry for that day.
			streakDay = AppManager.Instance.Configuration.LoginStreakDays.GetByDay(v_iDayForDailyBonusItem);
			if (streakDay != null)
			{
				v_rewardType = streakDay.GetRewardTypeFromReward();
				v_DailyBonusItem.Set(v_iDayForDailyBonusItem, streakDay.Quantity, v_rewardType, true, false);
				dailyBonusItem1.gameObject.SetActive(true);
			}
			else
			{
				dailyBonusItem1.gameObject.SetActive(false);
			}
		}
		
		// The arrow is hidden first and switched back on only if item 2 is actually shown, so it
		// never points at nothing.
		if (arrowFromDay1ToDay2 != null)
		{
			arrowFromDay1ToDay2.SetActive(false);
		}



		// SECOND DAILY BONUS ITEM // set day and gold amount based on how many days user has returned in a row
		if (dailyBonusItem2 != null)
		{
			// increment day by 1
			v_iDayForDailyBonusItem++;
			// Near the end of the streak this hides items. For example, with 8 days in a row and a
			// final day of 8, day 9 is out of range, so items 2 and 3 are hidden.
			if (v_iDayForDailyBonusItem <= v_iFinalDayOfLoginStreak)
			{
				v_DailyBonusItem = dailyBonusItem2;
				streakDay = AppManager.Instance.Configuration.LoginStreakDays.GetByDay(v_iDayForDailyBonusItem);
				if (streakDay != null)
				{
					v_rewardType = streakDay.GetRewardTypeFromReward();
					v_DailyBonusItem.Set(v_iDayForDailyBonusItem, streakDay.Quantity, v_rewardType, false, true);
					dailyBonusItem2.gameObject.SetActive(true);
					if (arrowFromDay1ToDay2 != null)
					{
						arrowFromDay1ToDay2.SetActive(true);
					}
				}
				else
				{
					dailyBonusItem2.gameObject.SetActive(false);
				}
			}
			else
			{
				dailyBonusItem2.gameObject.SetActive(false);
			}
		}
		
		// The arrow is reset to hidden each call and turned on only when item 3 is set below.
		if (arrowFromDay2ToDay3 != null)
		{
			arrowFromDay2ToDay3.SetActive(false);
		}


		
		// THIRD DAILY BONUS ITEM // set day and gold amount based on how many days user has returned in a row
		if (dailyBonusItem3 != null)
		{
			// increment day by 1
			v_iDayForDailyBonusItem++;
			// if the new day is within range of total login streak = set it up

			if (v_iDayForDailyBonusItem <= v_iFinalDayOfLoginStreak)
			{
				v_DailyBonusItem = dailyBonusItem3;
				streakDay = AppManager.Instance.Configuration.LoginStreakDays.GetByDay(v_iDayForDailyBonusItem);
				if (streakDay != null)
				{
					v_rewardType = streakDay.GetRewardTypeFromReward();
					v_DailyBonusItem.Set(v_iDayForDailyBonusItem, streakDay.Quantity, v_rewardType, false, false);
					dailyBonusItem3.gameObject.SetActive(true);
					if (arrowFromDay2ToDay3 != null)
					{
						arrowFromDay2ToDay3.SetActive(true);
					}
				}
				else
				{
					dailyBonusItem3.gameObject.SetActive(false);
				}
			}
			else
			{
				dailyBonusItem3.gameObject.SetActive(false);
			}
		}
		
		// The "..." shows only when a short-term goal exists for item 4.
		if (dotdotdotAfterDay3 != null)
		{
			dotdotdotAfterDay3.SetActive(false);
		}



		// FOURTH DAILY BONUS ITEM (THE SHORT-TERM GOAL, THE ITEM BEFORE THE "..." - it is NOT dependent on how many days the user has returned in a row)
		if (dailyBonusItem4 != null)
		{
			v_DailyBonusItem = dailyBonusItem4;

			// get the short term goal, the item before the "..."
			streakDay = AppManager.Instance.Configuration.LoginStreakDays.GetNextPossibleShortTermGoalAfterDay(v_iDayForDailyBonusItem);
			if (streakDay != null)
			{
				// update the v_iDayForDailyBonusItem to = short term goal - it should be 4 or 7
				v_iDayForDailyBonusItem = streakDay.Day;
				v_rewardType = streakDay.GetRewardTypeFromReward();
				v_DailyBonusItem.Set(v_iDayForDailyBonusItem, streakDay.Quantity, v_rewardType, false, false);
				dailyBonusItem4.gameObject.SetActive(true);
				if (dotdotdotAfterDay3 != null)
				{
					dotdotdotAfterDay3.SetActive(true);
				}
			}
			else
			{
				dailyBonusItem4.gameObject.SetActive(false);
			}
		}
		
		if (arrowsFromShortTermGoalToLongTermGoal != null)
		{
			arrowsFromShortTermGoalToLongTermGoal.SetActive(false);
		}



		// FIFTH DAILY BONUS ITEM (THE FINAL DAY THAT COUNTS TOWARD THE LOGIN STREAK)
		// only set the fifth daily bonus item if it's not a duplicate with the "4th" daily bonus item (the first "not counting towards login streak" goal)
		if (dailyBonusItem5 != null)
		{
			// This keeps item 5 from repeating the final day when item 4 already reached it. For
			// example, a goal of day 8 with a final day of 8 hides item 5.
			if (v_iDayForDailyBonusItem < v_iFinalDayOfLoginStreak)
			{
				v_DailyBonusItem = dailyBonusItem5;

				// get/set the final day that counts towards login streak - this should be day 8
				streakDay = AppManager.Instance.Configuration.LoginStreakDays.GetByDay(v_iFinalDayOfLoginStreak);
				if (streakDay != null)
				{
					v_iDayForDailyBonusItem = streakDay.Day;
					v_rewardType = streakDay.GetRewardTypeFromReward();
					v_DailyBonusItem.Set(v_iDayForDailyBonusItem, streakDay.Quantity, v_rewardType, false, false);
					dailyBonusItem5.gameObject.SetActive(true);
					if (arrowsFromShortTermGoalToLongTermGoal != null)
					{
						arrowsFromShortTermGoalToLongTermGoal.SetActive(true);
					}
				}
				else
				{
					dailyBonusItem5.gameObject.SetActive(false);
				}
			}
			else
			{
				dailyBonusItem5.gameObject.SetActive(false);
			}
		}
	}
	
	public void OKChoiceAction ()
	{
		AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();

		// check time for current player in first few days, to notify them if they don't play again
		UserData userData = AppManager.Instance.UserData;
		
		// A reminder is scheduled only for players in division rank 2 or lower who have had fewer
		// than 8 bonus days so far.
		if (userData.UserProgressionData.DivisionRank <= 2 && userData.MiscUserData.LoginBonusDaysSoFar < 8)
		{
			// The reminder falls one day after the last counted bonus day. For example, with 3
			// days so far it is due 4 days after LoginBonusStartTime.
			DateTime v_dtTimeOfLocalNotification = userData.MiscUserData.LoginBonusStartTime.AddDays(userData.MiscUserData.LoginBonusDaysSoFar + 1);
			AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType.NewUserEngagement, v_dtTimeOfLocalNotification, null);
		}

		// Close fires OnClose, which runs the action passed to Setup.
		Close();
	}

	#endregion
}
