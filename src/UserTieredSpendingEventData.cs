/*
 * Holds one user's progress in a tiered spending event, serialized as XML, and awards rewards one
 * tier per CollectRewards call. CollectRewards looks up the event's configuration, records the
 * next uncollected tier in UserRewardHistory and hands its rewards to AwardActions. The award
 * callback advances iHighestThresholdCollected, rolls the event into a new cycle once the last
 * tier is taken, and saves through StoreActions; that save callback finally calls the caller's
 * callback. The private fields carry state between these asynchronous steps, so each call resets
 * them. A second call before the chain finishes replaces the pending callback and rewards.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using GameActions;

[System.Serializable]
[XmlType("UserTieredSpendingEventData")]
public class UserTieredSpendingEventData : Serializable<UserTieredSpendingEventData>
{
    #region Properties

    [XmlAttribute("EventID")]
    public string EventID { get; set; }

	[XmlAttribute("Active")]
	public bool Active { get; set; }
	
	[XmlAttribute("Complete")]
	public bool Complete { get; set; }

	[XmlAttribute("CurrencySpent")]
	public int CurrencySpent { get; set; }

    [XmlAttribute("iHighestThresholdUnlocked")]
    public int iHighestThresholdUnlocked { get; set; }

    [XmlAttribute("iHighestThresholdCollected")]
    public int iHighestThresholdCollected { get; set; }

    [XmlAttribute("UserAlertedThatEventHasBegun")]
    public bool UserAlertedThatEventHasBegun { get; set; }

    [XmlAttribute("UserAlertedThatEventAlmostComplete")]
    public bool UserAlertedThatEventAlmostComplete { get; set; }

    [XmlAttribute("UserAlertedThatEventComplete")]
    public bool UserAlertedThatEventComplete;

    [XmlElement("UserRewardHistory")]
    public SerializableDictionary<int, RewardData[]> UserRewardHistory;
    
	#endregion Properties

    #region Private Members
    
    private System.Action<bool, RewardData[]> _callback;
    private RewardData[] _tieredSpenderRewardsToDisplay;
    private bool _setRewardsSuccessToFalse;
    private bool _awardListOfRewardsSuccess;

    private int maxTiers;
    
    #endregion Private Members

    #region Public Functions
    
    /// <summary>
    /// Collects at most the single next tier, iHighestThresholdCollected + 1, even when several are
    /// unlocked. Example: with unlocked 2 and collected 0, tier 1 is collected, and the caller must
    /// call again for tier 2.
    /// </summary>
    public void CollectRewards(System.Action<bool, RewardData[]> callbackFunc)
    {
        // These are reset so that an early callback reports false with no rewards, not values left
        // from an earlier call.
        _tieredSpenderRewardsToDisplay = null;
        _setRewardsSuccessToFalse = false;
        _awardListOfRewardsSuccess = false;
        maxTiers = 0;

        _callback = callbackFunc;
        
        bool bCallbackWithoutCollecting = false;
        
        TieredSpenderEvent pConfigForThisEvent = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(EventID);
        
        if (pConfigForThisEvent != null)
        {
            // There is nothing to collect once collected has caught up with unlocked, so the
            // callback is invoked at once with false.
            if (iHighestThresholdUnlocked > iHighestThresholdCollected)
            {
                maxTiers = pConfigForThisEvent.GetTotalTiers();
                
                _tieredSpenderRewardsToDisplay = pConfigForThisEvent.GetRewardsForTier(iHighestThresholdCollected + 1);
                
                if (UserRewardHistory == null)
                {
                    UserRewardHistory = new SerializableDictionary<int, RewardData[]>();
                }
                
                // The tier is written to history before the award completes. An existing entry for
                // this tier index is overwritten.
                UserRewardHistory[iHighestThresholdCollected + 1] = _tieredSpenderRewardsToDisplay;
                
                if (_tieredSpenderRewardsToDisplay != null)
                {
                    // The progress popup shown here is hidden only in
                    // OnTieredSpenderRewardsCollectedAndUserDataSaved, so the early-callback paths
                    // never show it.
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AwardActions.AwardRewardsWithoutSave(new List<RewardData>(_tieredSpenderRewardsToDisplay), OnTieredSpenderRewardsCollected);
                }
                else
                {
                    Debug.LogError("UserTieredSpendingEventData - CollectRewards | Trying to collect tiered spender rewards for EventID: " + EventID + ", but the rewards are null! Check the configuration data for errors.");
                    // The history entry written above stays in place with a null value.
                    bCallbackWithoutCollecting = true;
                }
            }
            else
            {
                bCallbackWithoutCollecting = true;
            }
        }
        else
        {
            bCallbackWithoutCollecting = true;
        }
        
        // The immediate callback always passes success false, since the flag was reset above and
        // is set only by the award callback.
        if (bCallbackWithoutCollecting)
        {
            if (_callback != null)
                _callback(_awardListOfRewardsSuccess, _tieredSpenderRewardsToDisplay);
        }
    }

    private void OnTieredSpenderRewardsCollected(Dictionary<ECurrencyType, long> currencies, List<string> attributes)
    {
        if (_setRewardsSuccessToFalse)
        {
            _awardListOfRewardsSuccess = false;
        }
        else
        {
            _awardListOfRewardsSuccess = true;
        }

        // Advances to the tier just awarded. With 3 tiers, maxTiers - 1 is 2, so collecting tier 2
        // triggers the reset below.
        iHighestThresholdCollected += 1;
        
        if (iHighestThresholdCollected >= maxTiers - 1)
        {
            //We reached the last Tier. let's prepare for a new event cycle!
            ResetTieredSpenderDataDueToMaxTierReached();
        }

        // Keeps the attribute name in the list passed to SaveAttributes exactly once.
        if (!attributes.Contains("UserTieredSpendingData"))
            attributes.Add("UserTieredSpendingData");

        StoreActions.SaveAttributes(currencies, attributes, OnTieredSpenderRewardsCollectedAndUserDataSaved);
    }

    private void OnTieredSpenderRewardsCollectedAndUserDataSaved()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        
        if (_callback != null)
            _callback(_awardListOfRewardsSuccess, _tieredSpenderRewardsToDisplay);
    }

    /// <summary>
    /// Order matters here. The overflow is computed while iHighestThresholdCollected still marks
    /// the final tier, because GetOverFlowGoldSpent returns 0 otherwise. The unlocked tier is then
    /// recomputed from that overflow, and collected is set to -1 last.
    /// </summary>
    private void ResetTieredSpenderDataDueToMaxTierReached()
    {
        //First reset the History
        if(UserRewardHistory != null)
        {
            UserRewardHistory.Clear();
        }

        //Calculate overflow amounts
        CurrencySpent = GetOverFlowGoldSpent();

        //Next set recalculate the HighestTierUnlocked
        CalculateHighestThresholdUnlocked();

        //Lastly set the HighestTierCollected to -1
        iHighestThresholdCollected = -1;
    }

	/// <summary>
	/// Walks tiers from index 0 and stops at the first one CurrencySpent does not reach, so the
	/// result is the end of an unbroken run of reached tiers. It stays -1 when tier 0 is not
	/// reached or no config exists.
	/// </summary>
	private void CalculateHighestThresholdUnlocked()
	{
        iHighestThresholdUnlocked = -1;

        TieredSpenderEvent pConfigForThisEvent = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(EventID);
        if (pConfigForThisEvent != null)
        {
            for (int iCurrTier = 0; iCurrTier < pConfigForThisEvent.GetTotalTiers(); ++iCurrTier)
            {
                TieredSpenderTier pCurrTier = pConfigForThisEvent.GetTierByIndex(iCurrTier);
                if (pCurrTier != null)
                {
                    if (pCurrTier.HasSpentEnoughGoldForRewards (CurrencySpent) == true)
                    {
                        iHighestThresholdUnlocked = iCurrTier;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the spending beyond the final tier's threshold, which is carried into the next
    /// cycle. Example: if the final tier needs 1000 and CurrencySpent is 1300, the result is 300; a
    /// negative difference gives 0.
    /// </summary>
    private int GetOverFlowGoldSpent()
    {
        int iOverFlow = 0;

        // GetMaxTiers returns 0 without a config, which makes iMaxTier -1.
        int iMaxTier = GetMaxTiers() - 1;
        if(iHighestThresholdCollected >= iMaxTier)
        {
            TieredSpenderEvent pConfigForThisEvent = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(EventID);
            if (pConfigForThisEvent != null)
            {
                TieredSpenderTier pFinalTier = pConfigForThisEvent.GetTierByIndex(iMaxTier);
                if (pFinalTier != null)
                {
                    iOverFlow = CurrencySpent - pFinalTier.GoldNeededForReward;
                    if(iOverFlow < 0)
                    {
                        iOverFlow = 0;
                    }
                }
            }
        }

        return iOverFlow;
    }

    private int GetMaxTiers()
    {
        int iMaxTiers = 0;

        TieredSpenderEvent pConfigForThisEvent = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(EventID);
        if (pConfigForThisEvent != null)
        {
            iMaxTiers = pConfigForThisEvent.GetTotalTiers();
        }

        return iMaxTiers;
    }

    /// <summary>
    /// Returns true only when the event is complete, every unlocked tier is collected, and the user
    /// has been alerted of completion.
    /// </summary>
    public bool CanBeDeleted()
    {
        bool bCanBeDeleted = false;

        if (Complete == true && iHighestThresholdUnlocked <= iHighestThresholdCollected && UserAlertedThatEventComplete == true)
            bCanBeDeleted = true;

        return bCanBeDeleted;
    }

    #endregion Public Functions
}
