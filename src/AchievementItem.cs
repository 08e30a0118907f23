/*
 * Draws one achievement row and lets the user collect the reward for a tier they have unlocked but
 * not yet claimed. Set reads the unlocked and collected levels from the user's achievement data
 * and picks one of two layouts. If the two levels differ, it shows the pending tier with a collect
 * button. If they match, it shows the next tier to reach with its needed count and reward.
 * CollectAction moves the collected level up one tier, saves it locally and to the server, and
 * asks for the currency grant. The currency callback OnApplyCurrencyDelta then reports analytics,
 * redraws the row through UpdateItem and opens the reward dialog, whose close handler refreshes
 * the whole menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementItem : MonoBehaviour
{
    public UILabel          name;
    public UILabel          yourTitle;
    public UILabel          nextTitle;
    public UILabel          nextRewardTitle;
    public UILabel          nextRewardAmount;

    public GameObject       yourAchievement;
    public GameObject       nextAchievement;

    /// <summary>
    /// Medal objects for the user's own progress. They light up cumulatively, so Silver shows both
    /// the bronze and silver medals.
    /// </summary>
    public GameObject       youGold;
    public GameObject       youSilver;
    public GameObject       youBronze;
    /// <summary>
    /// The next-tier medal objects are only ever deactivated in this class, in the uncollected
    /// layout.
    /// </summary>
    public GameObject       nextGold;
    public GameObject       nextSilver;
    public GameObject       nextBronze;

    /// <summary>
    /// At most one of these icons is active at a time, and it marks which currency nextRewardAmount
    /// is counting.
    /// </summary>
    public GameObject       softCurrencyIcon;
    public GameObject       hardCurrencyIcon;

    public GameObject       collectButton;
    public UILabel          neededAmountForNext;

    public UILabel          collectButtonLabel;

    public Transform        HelpCollectLocation;

    /// <summary>
    /// The achievement last passed to Set. CollectAction, OnApplyCurrencyDelta and UpdateItem all
    /// read it, so Set must have run before any of them.
    /// </summary>
    private Achievement     _ach;
    /// <summary>
    /// Amounts granted by the latest collect. Set resets both to 0 and CollectAction sets at most
    /// one of them. OnApplyCurrencyDelta reads them to decide which currency and amount to report.
    /// </summary>
    private int             _softRewardCollectedAmount;
    private int             _hardRewardCollectedAmount;

    /// <summary>
    /// Returns true only when the user has an unlocked tier that is not yet collected. The menu
    /// calls this once per row, and UpdateItem calls it again to redraw after a collect.
    /// </summary>
    public bool Set(Achievement ach)
    {
        bool bResult = false;

        _ach = ach;
        _softRewardCollectedAmount = 0;
        _hardRewardCollectedAmount = 0;

        // Both levels are read fresh on every call, so a redraw always reflects the latest local
        // collected state.
        UserAchievementData uAD = AppManager.Instance.UserData.UserAchievementData;

        EUserAchievementLevel unlocked = uAD.GetLevelUnlocked(ach.ID);
        EUserAchievementLevel collected = uAD.GetLevelCollected(ach.ID);

        EUserAchievementLevel displayThis = EUserAchievementLevel.None;
        EUserAchievementLevel displayNext = EUserAchievementLevel.None;
        AchievementReward nextReward = null;

        bool bHasUncollected = false;

        // A mismatch means a tier is waiting to be claimed, and the one shown is the tier right
        // after the collected one. For example, unlocked Gold with collected Bronze gives
        // displayNext Silver: tiers are claimed one at a time.
        if(unlocked != collected)
        {
            bHasUncollected = true;
            // special case - display the rewards for the unlocked NOT collected achievement in the next display location
            if(collected == EUserAchievementLevel.None)
            {
                displayNext = EUserAchievementLevel.Bronze;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Bronze);
            }
            else if(collected == EUserAchievementLevel.Bronze)
            {
                displayNext = EUserAchievementLevel.Silver;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Silver);
            }
            else if(collected == EUserAchievementLevel.Silver)
            {
                displayNext = EUserAchievementLevel.Gold;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Gold);
            }

            bResult = true;
        }
        else
        {
            // Here the next tier after the unlocked one becomes the target. For example, unlocked
            // Bronze gives displayThis Silver. When Gold is unlocked and collected, no branch
            // matches, so displayThis stays None and nextReward stays null, which later hides the
            // next section.
            if(unlocked == EUserAchievementLevel.None)
            {
                displayThis = EUserAchievementLevel.Bronze;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Bronze);
            }
            else if(unlocked == EUserAchievementLevel.Bronze)
            {
                displayThis = EUserAchievementLevel.Silver;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Silver);
            }
            else if(unlocked == EUserAchievementLevel.Silver)
            {
                displayThis = EUserAchievementLevel.Gold;
                nextReward = AppManager.Instance.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Gold);
            }


            // Cleared here so a stale count never survives. It is filled again below only when
            // displayThis names a tier.
            if(neededAmountForNext != null)
            {
                neededAmountForNext.text = string.Empty;
            }
        }

        if(name != null)
        {
            name.text = Zenmetor.Localization.Strings.GetString(ach.NameID);
        }
        if(yourTitle != null)
        {
            // The title depends on progress: nothing unlocked, something unlocked but unclaimed,
            // or everything unlocked already claimed.
            if(unlocked == EUserAchievementLevel.None)
            {
                yourTitle.text = Zenmetor.Localization.Strings.GetString("Not Achieved Yet");
            }
            else if(bHasUncollected == true)
            {
                yourTitle.text = Zenmetor.Localization.Strings.GetString("You've Unlocked:");
            }
            else
            {
                yourTitle.text = Zenmetor.Localization.Strings.GetString("You've Acheived:");
            }

        }
        if(yourAchievement != null)
        {
            // With nothing unlocked, the container stays visible but every medal is hidden.
            if(unlocked == EUserAchievementLevel.None)
            {
                yourAchievement.SetActive(true);
                youBronze.SetActive(false);
                youSilver.SetActive(false);
                youGold.SetActive(false);
            }
            else
            {
                yourAchievement.SetActive(true);
                // Medals are cumulative. Any unlocked level other than Bronze or Silver lights all
                // three.
                if(unlocked == EUserAchievementLevel.Bronze)
                {
                    if(youBronze != null)
                    {
                        youBronze.SetActive(true);
                    }
                    if(youSilver != null)
                    {
                        youSilver.SetActive(false);
                    }
                    if(youGold != null)
                    {
                        youGold.SetActive(false);
                    }
                }
                else if(unlocked == EUserAchievementLevel.Silver)
                {
                    if(youBronze != null)
                    {
                        youBronze.SetActive(true);
                    }
                    if(youSilver != null)
                    {
                        youSilver.SetActive(true);
                    }
                    if(youGold != null)
                    {
                        youGold.SetActive(false);
                    }
                }
                else
                {
                    if(youBronze != null)
                    {
                        youBronze.SetActive(true);
                    }
                    if(youSilver != null)
                    {
                        youSilver.SetActive(true);
                    }
                    if(youGold != null)
                    {
                        youGold.SetActive(true);
                    }
                }
            }
        }


        // Uncollected layout: shows the tier waiting to be claimed instead of a future target.
        if(bHasUncollected == true)
        {
            if(neededAmountForNext != null)
            {
                // In this layout the raw target count of the tier being claimed is shown, without
                // the "Needed" template.
                if(displayNext == EUserAchievementLevel.Bronze)
                {
                    neededAmountForNext.text = ach.iNeededForBronze.ToString();
                }
                else if(displayNext == EUserAchievementLevel.Silver)
                {
                    neededAmountForNext.text = ach.iNeededForSilver.ToString();
                }
                else if(displayNext == EUserAchievementLevel.Gold)
                {
                    neededAmountForNext.text = ach.iNeededForGold.ToString();
                }
                else
                {
                    neededAmountForNext.text = string.Empty;
                }
            }


            if(nextRewardTitle != null)
            {
                nextRewardTitle.text = Zenmetor.Localization.Strings.GetString("Your Reward:");
            }

            // Soft currency is checked first, so a reward with both amounts shows only the soft
            // one here.
            if(nextReward != null)
            {
                if(nextReward.SoftAmount > 0)
                {
                    if(nextRewardAmount != null)
                    {
                        nextRewardAmount.text = nextReward.SoftAmount.ToString();
                    }

                    if(softCurrencyIcon != null)
                    {
                        softCurrencyIcon.SetActive(true);
                    }
                    if(hardCurrencyIcon != null)
                    {
                        hardCurrencyIcon.SetActive(false);
                    }
                }
                else if(nextReward.HardAmount > 0)
                {
                    if(nextRewardAmount != null)
                    {
                        nextRewardAmount.text = nextReward.HardAmount.ToString();
                    }

                    if(softCurrencyIcon != null)
                    {
                        softCurrencyIcon.SetActive(false);
                    }
                    if(hardCurrencyIcon != null)
                    {
                        hardCurrencyIcon.SetActive(true);
                    }
                }
                else
                {
                    if(nextRewardAmount != null)
                    {
                        nextRewardAmount.text = string.Empty;
                    }

                    if(softCurrencyIcon != null)
                    {
                        softCurrencyIcon.SetActive(false);
                    }
                    if(hardCurrencyIcon != null)
                    {
                        hardCurrencyIcon.SetActive(false);
                    }
                }
            }

            // When a collect button exists, the reward amount and icons set just above are cleared
            // again, so the button takes the place of the reward preview.
            if(collectButton != null)
            {
                collectButton.SetActive(true);

                softCurrencyIcon.SetActive(false);
                hardCurrencyIcon.SetActive(false);
                nextRewardAmount.text = string.Empty;

                if(collectButtonLabel != null)
                {
                    collectButtonLabel.text = Zenmetor.Localization.Strings.GetString("Collect!");
                }
            }

            // The next-tier medals stay hidden while a claim is pending.
            if(nextBronze != null)
            {
                nextBronze.SetActive(false);
            }
            if(nextSilver != null)
            {
                nextSilver.SetActive(false);
            }
            if(nextGold != null)
            {
                nextGold.SetActive(false);
            }
        }
        else
        {
            // Nothing is pending in this layout, so there is nothing to collect.
            if(collectButton != null)
            {
                collectButton.SetActive(false);
            }

            if(nextTitle != null)
            {
                // displayThis is None when no next tier exists, for example once Gold is unlocked
                // and collected.
                if(displayThis == EUserAchievementLevel.None)
                {
                    nextTitle.text = string.Empty;
                }
                else
                {
                    nextTitle.text = Zenmetor.Localization.Strings.GetString("Next:");
                }
            }

            if(nextAchievement != null)
            {
                if(displayThis == EUserAchievementLevel.None)
                {
                    nextAchievement.SetActive(false);
                }
                else
                {
                    nextAchievement.SetActive(true);

                    // The target count is placed into the localized "{0} Needed" template. For
                    // example, iNeededForSilver 50 becomes "50 Needed" with the English template.
                    if(displayThis == EUserAchievementLevel.Bronze)
                    {
                        if(neededAmountForNext != null)
                        {
                            neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForBronze);
                        }
                    }
                    else if(displayThis == EUserAchievementLevel.Silver)
                    {
                        if(neededAmountForNext != null)
                        {
                            neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForSilver);
                        }
                    }
                    else
                    {
                        if(neededAmountForNext != null)
                        {
                            neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForGold);
                        }
                    }

                    // The reward widgets are cleared first. The block below then fills them again
                    // from nextReward, so their final state depends only on nextReward.
                    if(nextRewardTitle != null)
                    {
                        nextRewardTitle.text = string.Empty;
                    }
                    if(nextRewardAmount != null)
                    {
                        nextRewardAmount.text = string.Empty;
                    }
                    if(softCurrencyIcon != null)
                    {
                        softCurrencyIcon.SetActive(false);
                    }
                    if(hardCurrencyIcon != null)
                    {
                        hardCurrencyIcon.SetActive(false);
                    }
                }

                // This also runs when the next section is hidden. In that case nextReward is null,
                // so the reward widgets end up cleared.
                if(nextReward == null)
                {
                    if(nextRewardTitle != null)
                    {
                        nextRewardTitle.text = string.Empty;
                    }
                    if(nextRewardAmount != null)
                    {
                        nextRewardAmount.text = string.Empty;
                    }
                    if(softCurrencyIcon != null)
                    {
                        softCurrencyIcon.SetActive(false);
                    }
                    if(hardCurrencyIcon != null)
                    {
                        hardCurrencyIcon.SetActive(false);
                    }
                }
                else
                {
                    if(nextRewardTitle != null)
                    {
                        nextRewardTitle.text = Zenmetor.Localization.Strings.GetString("Rewards:");
                    }

                    if(nextReward != null)
                    {
                        // Same priority as the uncollected layout: the soft amount wins over the
                        // hard one.
                        if(nextReward.SoftAmount > 0)
                        {
                            if(nextRewardAmount != null)
                            {
                                nextRewardAmount.text = nextReward.SoftAmount.ToString();
                            }
                            if(softCurrencyIcon != null)
                            {
                                softCurrencyIcon.SetActive(true);
                            }
                            if(hardCurrencyIcon != null)
                            {
                                hardCurrencyIcon.SetActive(false);
                            }
                        }
                        else if(nextReward.HardAmount > 0)
                        {
                            if(nextRewardAmount != null)
                            {
                                nextRewardAmount.text = nextReward.HardAmount.ToString();
                            }
                            if(softCurrencyIcon != null)
                            {
                                softCurrencyIcon.SetActive(false);
                            }
                            if(hardCurrencyIcon != null)
                            {
                                hardCurrencyIcon.SetActive(true);
                            }
                        }
                        else
                        {
                            if(nextRewardAmount != null)
                            {
                                nextRewardAmount.text = string.Empty;
                            }
                            if(softCurrencyIcon != null)
                            {
                                softCurrencyIcon.SetActive(false);
                            }
                            if(hardCurrencyIcon != null)
                            {
                                hardCurrencyIcon.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        // True tells the caller this row has a claim pending.
        return bResult;
    }

    /// <summary>
    /// Click handler for the collect button. It does nothing when ShellManager.ProposeClick returns
    /// false. The levels are read again here rather than reused from Set, so the claim acts on the
    /// current data.
    /// </summary>
    public void CollectAction()
    {
        if(!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        if(_ach != null)
        {
            UserAchievementData uAD = AppManager.Instance.UserData.UserAchievementData;

            EUserAchievementLevel unlocked = uAD.GetLevelUnlocked(_ach.ID);
            EUserAchievementLevel collected = uAD.GetLevelCollected(_ach.ID);

            EUserAchievementLevel newCollected = EUserAchievementLevel.None;

            AchievementReward reward = null;

            // Sanity Check - they don't match then there is a new collect

            if(unlocked != collected)
            {
                // The collected level moves up exactly one tier. For example, collected None with
                // unlocked Silver claims Bronze now, and Silver needs another collect.
                if(collected == EUserAchievementLevel.None)
                {
                    newCollected = EUserAchievementLevel.Bronze;
                    reward = AppManager.Instance.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Bronze);
                }
                else if(collected == EUserAchievementLevel.Bronze)
                {
                    newCollected = EUserAchievementLevel.Silver;
                    reward = AppManager.Instance.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Silver);
                }
                else if(collected == EUserAchievementLevel.Silver)
                {
                    newCollected = EUserAchievementLevel.Gold;
                    reward = AppManager.Instance.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Gold);
                }

                if(newCollected != EUserAchievementLevel.None)
                {
                    // The progress popup shown here is hidden in OnApplyCurrencyDelta, which runs
                    // from the currency update callback.
                    NetworkPopupsManager.Instance.ShowNetworkProgress();

                    // update the local data
                    uAD.SetLevelCollected(_ach.ID, newCollected);

                    // update on the server
                    Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> { "UserAchievementData" }, (GameServer.ResponseStatus status) =>
                    {
                        // The result of the achievement save is only logged. The flow continues
                        // without waiting for it.
                        Debug.Log("UserAchievementData is saved: " + status);
                    });

                    // Hard currency is checked first here, while Set's preview checks soft first.
                    // Only one currency is granted per collect.
                    if(reward.HardAmount > 0)
                    {
                        // The amount is stored in a field because the asynchronous callback reads
                        // it in OnApplyCurrencyDelta.
                        _hardRewardCollectedAmount = reward.HardAmount;

                        Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.HARD, reward.HardAmount,
                                                                (GameServer.ResponseStatus status) =>
                                                                {
                                                                    // The server status is reduced to a success flag
                                                                    // before the shared handler runs.
                                                                    OnApplyCurrencyDelta(status == GameServer.ResponseStatus.NO_ERROR);
                                                                } );
                    }
                    else if(reward.SoftAmount > 0)
                    {
                        _softRewardCollectedAmount = reward.SoftAmount;

                        Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.SOFT, reward.SoftAmount,
                                                                (GameServer.ResponseStatus status) =>
                                                                {
                                                                    OnApplyCurrencyDelta(status == GameServer.ResponseStatus.NO_ERROR);
                                                                } );
                    }
                    // The sound plays right away, before the server has answered.
                    AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
                }
            }
        }
    }

    /// <summary>
    /// Runs when the currency update responds. It works out the currency and amount from the
    /// fields, and hard currency wins when it is positive.
    /// </summary>
    public void OnApplyCurrencyDelta(bool success)
    {
        bool bHardCurrency = false;
        int rewardCollectedAmount = 0;
        if(_hardRewardCollectedAmount > 0)
        {
            bHardCurrency = true;
            rewardCollectedAmount = _hardRewardCollectedAmount;
        }
        else if(_softRewardCollectedAmount > 0)
        {
            bHardCurrency = false;
            rewardCollectedAmount = _softRewardCollectedAmount;
        }

        // Category name for analytics. Any sortCategory other than Advanced or Expert, including
        // Insane, is reported as "Beginner".
        string sCategory = "Beginner";
        string sTier = "Bronze";
        if(_ach.sortCategory == EAchSortCategory.Advanced)
        {
            sCategory = "Advanced";
        }
        else if(_ach.sortCategory == EAchSortCategory.Expert)
        {
            sCategory = "Expert";
        }

        UserAchievementData uAD = AppManager.Instance.UserData.UserAchievementData;
        // CollectAction has already advanced the collected level, so this is the tier just
        // claimed. Silver gives "Silver" and level 2, Gold gives "Gold" and level 3, and anything
        // else gives "Bronze" and level 1.
        EUserAchievementLevel collected = uAD.GetLevelCollected(_ach.ID);

        int iLevel = 1;

        if(collected == EUserAchievementLevel.Silver)
        {
            sTier = "Silver";
            iLevel = 2;
        }
        else if(collected == EUserAchievementLevel.Gold)
        {
            sTier = "Gold";
            iLevel = 3;
        }


        GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(rewardCollectedAmount, _hardRewardCollectedAmount > 0 ? ECurrencyType.HARD : ECurrencyType.SOFT, sCategory, sTier);

        // refresh this
        UpdateItem();

        NetworkPopupsManager.Instance.HideNetworkProgress();
        // The dialog closes through OnNotificationClose, which rebuilds the whole menu.
        ShellManager.Instance.ShowAchievementRewardCollectedDialog(rewardCollectedAmount, bHardCurrency, iLevel, OnNotificationClose);
    }

    /// <summary>
    /// The whole menu is rebuilt, not just this row, so the collect-all row and its count are drawn
    /// again too.
    /// </summary>
    public void OnNotificationClose(bool success)
    {
        ShellManager.Instance.RefreshStatsAchievementsMenu();
    }

    /// <summary>
    /// Redraws from the stored achievement. This also resets both collected-amount fields to 0.
    /// </summary>
    public void UpdateItem()
    {
        Set(_ach);
    }
}
