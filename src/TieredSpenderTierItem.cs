/*
 * Shows one fixed tier of a tiered spending event in a tier list. Init receives the user's event
 * record, the tier index and a callback, and in one pass fills the tier name, gold price, progress
 * bar, spent label and reward slots. Nothing refreshes afterwards, so Init must be called again to
 * show new spending. The collect panel appears only for the tier that is both unlocked and next in
 * line to collect, and pressing collect just forwards to the stored callback.
 */
using UnityEngine;
using System;
using Helpers;
using System.Timers;

public class TieredSpenderTierItem : MonoBehaviour
{
    public GameObject CollectRoot;
    public GameObject ProgressRoot;
    public UILabel TierNameLabel;
    public UILabel PriceLabel;
    public UISprite ProgressSprite;
	public bool AbsoluteProgress;
    public UILabel ProgressLabel;
    public Transform ProgressBarLeft;
    public Transform ProgressBarRight;
    public RewardItem[] RewardItems;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    TieredSpenderEvent eventConfData;
    RewardData[] rewards;

    /// <summary>
    /// Set by Init and called on collect; it may be null, in which case a press does nothing.
    /// </summary>
    System.Action collectPressedEvent;

    float ProgressBarWidth
    {
        get
        {
            Vector3 rightPos = ProgressBarRight.localPosition;
            Vector3 leftPos = ProgressBarLeft.localPosition;
            return (rightPos.x - leftPos.x);
        }
    }

    #region Public
    public void Init(UserTieredSpendingEventData eventUserData, int tier, System.Action collectPressed)
    {
        collectPressedEvent = collectPressed;
        // The configuration is looked up only on the first Init that has a record, and later calls
        // reuse it.
        if (eventConfData == null && eventUserData != null)
        {
            eventConfData = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }

        if (eventUserData == null || eventConfData == null)
        {
            return;
        }

        // rewards must be assigned before BuildRewardUI, which reads it.
        rewards = eventConfData.GetRewardsForTier(tier);

        BuildRewardUI();

        if (TierNameLabel != null)
        {
			// Both branches format tier + 1, so tier 0 reads Tier 1 and tier 4 reads Tier 5.
			if(tier <= 0)
			{
				TierNameLabel.text = String.Format (Zenmetor.Localization.Strings.GetString("Tier {0}"), tier + 1);
			}
			else
			{
            	TierNameLabel.text = String.Format (Zenmetor.Localization.Strings.GetString("Tier {0}"), tier + 1);
			}
        }
        if (PriceLabel != null)
        {
            // The price is the tier's gold threshold, shown as a plain number.
            PriceLabel.text = eventConfData.GetTierByIndex(tier).GoldNeededForReward.ToString();
        }
        if (ProgressSprite != null)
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
        }
        if (ProgressLabel != null)
        {
            ProgressLabel.text = String.Format(Zenmetor.Localization.Strings.GetString("{0} / {1} Spent"), eventUserData.CurrencySpent, eventConfData.GetTierByIndex(tier).GoldNeededForReward);
        }
        // For example, with 0 collected and 2 unlocked, tier 1 shows collect, tier 2 shows
        // progress even though it is unlocked, and tier 0 also shows progress.
        if (tier <= eventUserData.iHighestThresholdUnlocked && tier == eventUserData.iHighestThresholdCollected + 1)
        {
            //Show Collect
            if (CollectRoot != null)
            {
                CollectRoot.SetActive(true);
            }
            if (ProgressRoot != null)
            {
                ProgressRoot.SetActive(false);
            }
        }
        else
        {
            //Show Progress Info
            if (CollectRoot != null)
            {
                CollectRoot.SetActive(false);
            }
            if (ProgressRoot != null)
            {
                ProgressRoot.SetActive(true);
            }
        }
    }
    #endregion
    #region Private
    void BuildRewardUI()
    {
        if (rewards != null)
        {
            int maxIndex = rewards.Length - 1;
            // With three or more rewards the first two swap slots, so rewards A, B, C display as
            // B, A, C.
            bool changeOrder = false;
            if (rewards.Length > 2)
            {
                changeOrder = true;
            }
            for (int i = 0; i < RewardItems.Length; i++)
            {
                RewardItem item = RewardItems[i];
                if (i <= maxIndex)
                {
                    // Player displays are assigned by slot position before the swap, so with three
                    // rewards the small player display goes to slot 0, which then shows
                    // rewards[1].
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
                    RewardData thisReward = rewards[i];

                    if (changeOrder)
                    {
                        if (i == 0)
                        {
                            thisReward = rewards[1];
                        }
                        else if (i == 1)
                        {
                            thisReward = rewards[0];
                        }
                    }
                    item.Set(thisReward);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Scales only the sprite's X to the marker gap times the fraction; a fraction of 1 fills the
    /// whole gap.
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

    void CollectPressed()
    {
        if (collectPressedEvent != null)
        {
            collectPressedEvent();
        }
    }
    #endregion
}
