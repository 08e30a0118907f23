/*
 * Fills a dialog table that describes a tiered spending event. The table gets an optional
 * countdown row, a progress header, then one row per tier from the highest index down to 0. Init
 * looks up the event configuration by the user data's event ID. Each tier row is chosen as locked,
 * current or collected by comparing the tier with the user's highest unlocked and collected
 * thresholds. Before each row is added, player rewards in that tier get a free agent ID, taken
 * from the reward history when that tier has an entry. Collecting leads to CollectPressed, and its
 * finish handler shows the rewards and rebuilds the table through Init.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogTieredSpenderInfo : UIDialog
{
    public UIVTable table;
    public GameObject LockedTierPrefab;
    public GameObject TimerItemPrefab;
    public GameObject LockedTierTwoPrefab;
    public GameObject CurrentTierPrefab;
    public GameObject CurrentTierTwoPrefab;
    public GameObject CollectedTierPrefab;
    public GameObject CollectedTierTwoPrefab;
    public GameObject HeaderItemPrefab;

    /// <summary>
    /// Configuration is looked up only while this is null, so after the first successful lookup
    /// later Init calls keep the cached configuration.
    /// </summary>
    private UserTieredSpendingEventData eventUserData;
    private TieredSpenderEvent eventConfData;
    /// <summary>
    /// Rewards of the last non-null tier processed; the Add*Tier methods read its Length to pick
    /// the two-reward layout.
    /// </summary>
    private RewardData[] rewards;
    private UILabel TimerLabel = null;

    /// <summary>
    /// Also called after each collection, so it clears and rebuilds every row. It returns before
    /// touching the table when the user data or its configuration is missing.
    /// </summary>
    public void Init(UserTieredSpendingEventData eventUserData)
    {
        this.eventUserData = eventUserData;
        if (eventUserData != null && this.eventConfData == null)
        {
            this.eventConfData = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }

        if (eventUserData == null || eventConfData == null)
        {
            return;
        }

        table.Clear();


        if(TimerItemPrefab != null)
        {
            GameObject timerGO = (GameObject)GameObject.Instantiate(TimerItemPrefab);
            TimerLabel = timerGO.GetComponentInChildren<UILabel>();
            // The label is set before the row is added, and Update refreshes it every frame after
            // that.
            UpdateTimerLabel();
            table.AddItem(timerGO, null);
        }

        GameObject header = (GameObject)GameObject.Instantiate(HeaderItemPrefab);
        table.AddItem(header, null);
        PrimeProgressRewardsItem progressRewardItem = header.GetComponent<PrimeProgressRewardsItem>();
        if (progressRewardItem != null)
        {
            progressRewardItem.Set(this.eventUserData, PrimeProgressRewardsItem.CreationSource.DialogTieredSpenderInfo);
        }
        SetForwardEventsTarget(header, table.gameObject);

        // Wires the header's collect control by method name to CollectPressed on this dialog.
        UIDialog.SetButtonMessageWithParamTarget(progressRewardItem.CollectRoot, this.gameObject, null, "CollectPressed");

        TieredSpenderTier tierData = null;
        // Tiers are added from the highest index down, so with 3 tiers the rows run 2, 1, 0 below
        // the header.
        for (int i = eventConfData.GetTotalTiers() - 1; i >= 0; i--)
        {
            tierData = eventConfData.GetTierByIndex(i);

            if (tierData != null)
            {
                this.rewards = tierData.Rewards;

                //everytime we open this must replace any freeagents that the player owns
                //to increment exp on the player so that the tooltip would work
                RewardData[] collectedTierRewards = null;
                if (this.eventUserData.UserRewardHistory != null)
                {//per tier reward replacement, we need to pull the free agent out from the history
                    // History is keyed by tier index; a tier with no entry leaves
                    // collectedTierRewards null.
                    this.eventUserData.UserRewardHistory.TryGetValue(i, out collectedTierRewards);
                }
                for(int j = 0; j < this.rewards.Length; j++)
                {
                    if (this.rewards[j].IsPlayer)
                    {
                        if (collectedTierRewards != null)
                        {
                            // A collected tier reuses the free agent recorded when it was
                            // collected, matched by reward position j.
                            this.rewards[j].FreeAgentIDAwardedToLocalUser = collectedTierRewards[j].FreeAgentIDAwardedToLocalUser;
                        }
                        else
                        {
                            // An uncollected tier picks a free agent who is not on the user's
                            // roster when this Init runs.
                            this.rewards[j].FreeAgentIDAwardedToLocalUser = this.rewards[j].GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
                        }
                    }
                }
            }

            AddTier(i);
        }
    }

    /// <summary>
    /// Example: with iHighestThresholdUnlocked 1 and iHighestThresholdCollected 0, tier 0 is
    /// collected and tier 1 is current. Tier 2 is current only if the spent currency maps to index
    /// 2; otherwise it is locked.
    /// </summary>
    private void AddTier(int tier)
    {
        if (eventUserData.iHighestThresholdUnlocked < tier)
        {
            if(tier == this.eventConfData.GetTierIndexBasedOnSpentCurrency(this.eventUserData.CurrencySpent))
            {
                AddCurrentTier(tier);
            }
            else
            {
                AddLockedTier(tier);
            }
        }
        else 
        {
            if(eventUserData.iHighestThresholdCollected >= tier)
            {
                AddCollectedTier(tier);
            }
            else
            {
                AddCurrentTier(tier);
            }
        }
    }

    /// <summary>
    /// Two-reward tiers use the alternate prefab, and any other count uses the standard one. No
    /// collect callback is passed.
    /// </summary>
    private void AddLockedTier(int tier)
    {
        GameObject reward = null;
        if (rewards.Length == 2)
        {
            reward = LockedTierTwoPrefab;
        }
        else
        {
            reward = LockedTierPrefab;
        }

        if (reward != null)
        {
            GameObject itemObject = (GameObject)GameObject.Instantiate(reward);
            if (itemObject != null)
            {
                table.AddItem(itemObject, null);
                TieredSpenderTierItem rewardItem = itemObject.GetComponent<TieredSpenderTierItem>();
                if (rewardItem != null)
                {
                    rewardItem.Init(eventUserData, tier, null);
                }
                SetForwardEventsTarget(itemObject, table.gameObject);
            }
        }
    }

    /// <summary>
    /// Same prefab choice as AddLockedTier; collected rows also get no collect callback.
    /// </summary>
    private void AddCollectedTier(int tier)
    {
        GameObject reward = null;
        if (rewards.Length == 2)
        {
            reward = CollectedTierTwoPrefab;
        }
        else
        {
            reward = CollectedTierPrefab;
        }

        if (reward != null)
        {
            GameObject itemObject = (GameObject)GameObject.Instantiate(reward);
            if (itemObject != null)
            {
                table.AddItem(itemObject, null);
                TieredSpenderTierItem rewardItem = itemObject.GetComponent<TieredSpenderTierItem>();
                if (rewardItem != null)
                {
                    rewardItem.Init(eventUserData, tier, null);
                }
                SetForwardEventsTarget(itemObject, table.gameObject);
            }
        }
    }

    /// <summary>
    /// When the event ID matches the user's personal tiered spender event, the end time comes from
    /// the user's misc data; otherwise it comes from the configured end date. Zero or negative
    /// remaining time shows COMPLETE.
    /// </summary>
    private void UpdateTimerLabel()
    {
        if (TimerLabel != null)
        {
            TimeSpan TimeRemaining;
            if (eventConfData.ID == AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventID)
            {
                TimeRemaining = AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.CurrentDateTime();
            }
            else
            {
                TimeRemaining = eventConfData.EventEndDate - AppManager.Instance.CurrentDateTime();
            }

            if (TimeRemaining > TimeSpan.Zero)
            {
                TimerLabel.text = string.Format(Strings.GetString("{0} REMAINING"), Helpers.StringUtils.GetTimeRemainingLabel(TimeRemaining));
            }
            else
            {
                TimerLabel.text = Strings.GetString("COMPLETE");
            }
        }
    }

    /// <summary>
    /// Only current-tier rows receive CollectPressed as their callback.
    /// </summary>
    private void AddCurrentTier(int tier)
    {
        GameObject reward = null;
        if (rewards.Length == 2)
        {
            reward = CurrentTierTwoPrefab;
        }
        else
        {
            reward = CurrentTierPrefab;
        }

        if (reward != null)
        {
            GameObject itemObject = (GameObject)GameObject.Instantiate(reward);
            if (itemObject != null)
            {
                table.AddItem(itemObject, null);
                TieredSpenderTierItem rewardItem = itemObject.GetComponent<TieredSpenderTierItem>();
                if (rewardItem != null)
                {
                    rewardItem.Init(eventUserData, tier, CollectPressed);
                }
                SetForwardEventsTarget(itemObject, table.gameObject);
            }
        }
    }

    void Update()
    {
        UpdateTimerLabel();
    }

    /// <summary>
    /// Asks the user event data to collect, and CollectRewardsFinished is called with the outcome.
    /// </summary>
    private void CollectPressed()
    {
        this.eventUserData.CollectRewards(this.CollectRewardsFinished);
    }

    /// <summary>
    /// Rebuilds through Init whether or not collection succeeded, so the rows reflect whatever
    /// thresholds the user data now holds.
    /// </summary>
    private void CollectRewardsFinished(bool success, RewardData[] rewards)
    {
        if (success)
        {
            ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards, false, null, null, null);
            ShellManager.Instance.RefreshMenusAfterRewardAwarded();
        }

        Init(this.eventUserData);
    }
}
