/*
 * Drives one event card for a tiered gold-spending event. Init stores the user's event record,
 * finds its configuration and fills the reward slots once; Update then refreshes the countdown,
 * tier label, progress bar, spent count and the collect or spend panels on every frame. The
 * current tier is always derived as the highest collected threshold plus one, so collecting a tier
 * moves the whole card forward. prevTier and prevProgress cache the last drawn values, so the tier
 * label and the bar are rewritten only when they change. Both button handlers open the same info
 * screen for this event.
 */
using UnityEngine;
using System;
using Helpers;
using System.Timers;

public class TieredSpenderItem : MonoBehaviour
{
    public UILabel TimeLeftLabel;
    public UILabel TierLabel;
    public UISprite ProgressSprite;
	public bool AbsoluteProgress;
    public UILabel TitleLabel;
    public GameObject InactiveEventRoot;
    public UILabel InactiveEventLabel;
    public GameObject ActiveEventRoot;
    public GameObject CollectRoot;
    public GameObject SpendInfoRoot;
    public UILabel SpentCountLabel;
    public RewardItem[] RewardItems;
    public Transform ProgressBarLeft;
    public Transform ProgressBarRight;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    UserTieredSpendingEventData eventUserData;
    TieredSpenderEvent eventConfData;
    RewardData[] rewards;
    /// <summary>
    /// Starting values that make the first Update redraw: -2 differs from any tier derived from a
    /// collected threshold of -2 or more, and -1 differs from any progress of zero or more.
    /// </summary>
    int prevTier = -2;
    float prevProgress = -1;

    bool inactiveEventLabelSet = false;

    /// <summary>
    /// Horizontal gap between the two marker transforms' local positions. With the left marker at
    /// x=-100 and the right at x=100 this gives 200, and a progress of 0.25 then scales the sprite
    /// to 50.
    /// </summary>
    float ProgressBarWidth
    {
        get
        {
            Vector3 rightPos = ProgressBarRight.localPosition;
            Vector3 leftPos = ProgressBarLeft.localPosition;
            return (rightPos.x - leftPos.x);
        }
    }

    /// <summary>
    /// The configuration lookup runs only for a non-null record. An unknown event ID leaves
    /// eventConfData null, so the slots are not filled and every later Update returns early.
    /// </summary>
    public void Init(UserTieredSpendingEventData eventUserData)
    {
        this.eventUserData = eventUserData;
        if (eventUserData != null)
        {
            eventConfData = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }
        if(eventConfData == null)
        {
            return;
        }
        
        UpdateItemLaunch();
    }

    /// <summary>
    /// Runs every frame; until Init has found a known event it only logs and returns.
    /// </summary>
    void Update()
    {
        UpdateItemDynamic();
    }

    //Things that need to be used one time
    void UpdateItemLaunch()
    {
        if (eventUserData == null || eventConfData == null)
        {
            Debug.Log("NULL");
            return;
        }

        // Tier index the user is working toward: with threshold 2 collected, tier is 3.
        int tier = eventUserData.iHighestThresholdCollected + 1;
        rewards = eventConfData.GetRewardsForTier(tier);
        // A null reward list leaves every slot as it already is in the scene.
        if (rewards != null)
        {
            // Slots past maxIndex are hidden, and rewards past the number of slots are never
            // shown.
            int maxIndex = rewards.Length - 1;
            for (int i = 0; i < RewardItems.Length; i++)
            {
                RewardItem item = RewardItems[i];
                if (i <= maxIndex)
                {
                    //Player Reward Display
                    if (maxIndex == 0 && rewards[i].IsPlayer)
                    {
                        item.FreeAgentRoot = this.SingleRewardPlayerItemRoot;
                        item.FreeAgent = this.SingleRewardPlayerItem;
                    }
                    else if (maxIndex > 0 && i == 0)
                    {
                        item.FreeAgentRoot = this.SingleRewardPlayerItemRootSmall;
                        item.FreeAgent = this.SingleRewardPlayerItemSmall;
                    }
                    item.Set(rewards[i]);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    //Things that can be updated as often as is needed
    void UpdateItemDynamic()
    {
        if (eventUserData == null || eventConfData == null)
        {
            Debug.Log("NULL");
            return;
        }

        int tier = eventUserData.iHighestThresholdCollected + 1;
        // The card stays active after the event stops running as long as the next tier is already
        // unlocked. For example, with 1 collected and 3 unlocked, tier 2 is at most 3, so the card
        // is active.
        bool activeEvent = eventUserData.Active || tier <= eventUserData.iHighestThresholdUnlocked;
        if (activeEvent)
        {
            if (InactiveEventRoot != null)
            {
                InactiveEventRoot.SetActive(false);
            }
            if (ActiveEventRoot != null)
            {
                ActiveEventRoot.SetActive(true);
            }
        }
        else
        {
            if (InactiveEventRoot != null)
            {
                InactiveEventRoot.SetActive(true);
                // inactiveEventLabelSet makes the localised inactive text get written only once
                // per component.
                if(InactiveEventLabel != null && !inactiveEventLabelSet)
                {
                    InactiveEventLabel.text = Zenmetor.Localization.Strings.GetString("Spend Gold during the Event to Earn Great Rewards...");
                    inactiveEventLabelSet = true;
                }
            }
            if (ActiveEventRoot != null)
            {
                ActiveEventRoot.SetActive(false);
            }
        }

        //TimeLeft
        if (TimeLeftLabel != null)
        {
			TimeSpan remaining;
			// For the user's personal event, the countdown runs to the stored per-user end time
			// instead of the configured end date.
			if(eventConfData.ID == AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventID)
			{
				remaining = AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.CurrentDateTime();
			}
			else
			{
            	remaining = eventConfData.EventEndDate - AppManager.Instance.CurrentDateTime();
			}
            // Zero or negative remaining time shows the completed text instead of a countdown.
            if (remaining > TimeSpan.Zero)
            {
                TimeLeftLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} REMAINING"), remaining.GetTimeRemainingLabel());
            }
            else
            {
                TimeLeftLabel.text = Zenmetor.Localization.Strings.GetString("COMPLETE");
            }
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = Zenmetor.Localization.Strings.GetString("FAN REWARDS");
        }

        //Tier - Flag with prevTier
        if (TierLabel != null && prevTier != tier)
        {
			// Tiers of zero or below all read Tier 1, and the others are shown one-based, so tier
			// 2 reads Tier 3.
			if(tier <= 0)
			{
				TierLabel.text = String.Format (Zenmetor.Localization.Strings.GetString("Tier {0}"), 1);
			}
			else
			{
            	TierLabel.text = String.Format (Zenmetor.Localization.Strings.GetString("Tier {0}"), tier + 1);
			}
            prevTier = tier;
        }

        //Progress - Flag with prevProgress
        float newProgress = eventConfData.GetPercentProgressForTier(tier, eventUserData.CurrencySpent);
        if (ProgressSprite != null && prevProgress != newProgress)
        {
			float currentPercent = 0.0f;
			if(AbsoluteProgress)
			{
				currentPercent = eventConfData.GetAbsoluteProgress(eventUserData.CurrencySpent, tier);
			}
			else
			{
            	currentPercent = eventConfData.GetPercentProgressForTier(tier, eventUserData.CurrencySpent);
			}
            SetProgressBarGraphic(currentPercent);

            prevProgress = newProgress;
        }

        TieredSpenderTier eventTier = null;
        // A negative tier falls back to the first tier's gold threshold for the spent count.
        if (tier < 0)
        {
            eventTier = eventConfData.GetTierByIndex(0);
        }
        else
        {
            eventTier = eventConfData.GetTierByIndex(tier);
        }
        if (SpentCountLabel != null && eventTier != null)
        {
            SpentCountLabel.text = String.Format(Zenmetor.Localization.Strings.GetString("{0} / {1} Spent"), eventUserData.CurrencySpent, eventTier.GoldNeededForReward);
        }
        // Once the current tier is unlocked, the collect panel replaces the spending info; tier 2
        // with 2 unlocked shows collect.
        if (tier <= eventUserData.iHighestThresholdUnlocked)
        {
            //Show Collect
            if (CollectRoot != null)
            {
                CollectRoot.SetActive(true);
            }
            if (SpendInfoRoot != null)
            {
                SpendInfoRoot.SetActive(false);
            }
        }
        else
        {
            //Show Progress Info
            if (CollectRoot != null)
            {
                CollectRoot.SetActive(false);
            }
            if (SpendInfoRoot != null)
            {
                SpendInfoRoot.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Scales only the sprite's X to width times the fraction and keeps Y and Z. A fraction of 1
    /// spans the full marker gap and 0 collapses the bar.
    /// </summary>
    void SetProgressBarGraphic(float currentPercent)
    {
        if (ProgressSprite != null)
        {
            Vector3 newScale = ProgressSprite.transform.localScale;
            newScale.x = ProgressBarWidth * currentPercent;
            ProgressSprite.transform.localScale = newScale;
        }
    }

    /// <summary>
    /// Both handlers pass the user's event record to the shell's tiered spender info screen. No
    /// collection happens here.
    /// </summary>
    void CollectPressed()
    {
        ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
    }

    void InfoPressed()
    {
        ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
    }
}
