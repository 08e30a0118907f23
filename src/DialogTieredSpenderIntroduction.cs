/*
 * Builds an introduction popup for one tiered spending event. Set looks up the user's progress and
 * the configured event by the same ID, decides whether the event is coming, started, almost done
 * or complete, and fills the title, countdown, up to three tier reward rows and a bottom action
 * area from that state. Tier rows are chosen by walking tiers from highest to lowest, preferring
 * tiers whose rewards include a player, and SetupTier and SetupRewards fill the matching two- or
 * three-item layout. Set must run before Update, which redraws the countdown each frame from the
 * stored event. The press handlers run the callbacks given to Set and then close the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;
using System.Collections.Generic;
using Helpers;

public class DialogTieredSpenderIntroduction : UIDialog {

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    public UILabel OverallTitleLabel;
    public UILabel FanRewardsLabel;
    public UILabel OverallTimeframeLabel;

    public GameObject TimeRemainingArea;
    public UILabel TimeRemainingLabel;

    public GameObject ComingSoonTopSection;

    public GameObject CancelButton;

    /// <summary>
    /// Each display slot has a two-reward and a three-reward layout, and SetupTier turns on one of
    /// the pair. The Tier1 pair is filled by rewardIndex 3 and the Tier3 pair by rewardIndex 1, so
    /// the first tier picked in Set lands in the Tier3 widgets.
    /// </summary>
    public GameObject Tier1ThreeRewardRoot;
    public GameObject Tier1TwoRewardRoot;
    public GameObject Tier2ThreeRewardRoot;
    public GameObject Tier2TwoRewardRoot;
    public GameObject Tier3ThreeRewardRoot;
    public GameObject Tier3TwoRewardRoot;

    /// <summary>
    /// These labels get the event's real tier number (tierIndex + 1), not the slot number, so any
    /// slot can show any tier number.
    /// </summary>
    public UILabel TierOneLabel;
    public UILabel TierOneThresholdLabel;
    public UILabel TierTwoLabel;
    public UILabel TierTwoThresholdLabel;
    public UILabel TierThreeLabel;
    public UILabel TierThreeThresholdLabel;

    public GameObject BuyGoldNowButton;
    public UILabel GetGold1Label;
    public UILabel GetGold2Label;

    public GameObject SeeEventStatusButton;
    public UILabel SeeEventStatusLabel;

    public GameObject CollectButton;

    public GameObject ShowDetailsInformation;
    public UILabel ShowDetailsLabel;

    /// <summary>
    /// Set stores these values, and the press handlers and Update read them later, so they stay
    /// null until Set has run. _strEventID is the value SeeEventPressed hands back to its callback.
    /// </summary>
    private Action _getGoldAction;
    private Action _onClosedAction;
    private Action<string> _seeEventAction;
    private TieredSpenderEvent _tse;
    private string _strEventID;

    /// <summary>
    /// Set the values of how this dialog should appear
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    public void Set(string strEventID, 
        Action getGoldAction, Action<string> seeEventAction, Action onClosedAction) {

        // The fields below are stored even when either lookup returns null. In that case no widget
        // is changed, but the handlers can still fire the stored callbacks.
        UserTieredSpendingEventData utse = AppManager.Instance.UserData.UserTieredSpendingData.GetByID(strEventID);
        TieredSpenderEvent tse = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(strEventID);

        _strEventID = strEventID;
        _tse = tse;
        _getGoldAction = getGoldAction;
        _seeEventAction = seeEventAction;
        _onClosedAction = onClosedAction;

        // if any shared data needed is null, nothing will work correctly
        if (utse != null && tse != null) {

            // determine what "state" this Tiered Spender Event is in
            bool bComingSoon = false;
            bool bComplete = false;
            bool bAlmostComplete = false;
            bool bCollectRewardsVisible = false;

            // States are checked in a fixed order. An inactive event is complete if flagged
            // Complete and coming soon otherwise. An active event is almost complete only after
            // the user was alerted. If none of these apply, the event counts as started.
            if (!utse.Active) {

                // may actually be complete or about to start
                if (utse.Complete) {
                    bComplete = true;
                }
                else {
                    bComingSoon = true;
                }
            }
            else if (utse.UserAlertedThatEventAlmostComplete) {
                bAlmostComplete = true;
            }

            // determine if we need the extra button to reveal previous rewards
            if (utse.iHighestThresholdUnlocked > utse.iHighestThresholdCollected) {
                // Collect is offered when an unlocked threshold is above the highest one
                // collected, e.g. unlocked 3 and collected 2.
                bCollectRewardsVisible = true;
            }
            else {
                bCollectRewardsVisible = false;
            }

            if (OverallTitleLabel != null) {
                if (bComingSoon) {
                    OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS COMING!"), tse.Name);
                }
                else if (bComplete) {
                    OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS COMPLETE!"), tse.Name);
                }
                else if (bAlmostComplete) {
                    OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS ALMOST DONE!"), tse.Name);
                }
                else {
                    OverallTitleLabel.text = string.Format(Strings.GetString("{0} HAS STARTED!"), tse.Name);
                }
            }

            if (FanRewardsLabel != null) {
                FanRewardsLabel.text = Strings.GetString("TAP SPORTS FOOTBALL FAN REWARDS");
            }

            // overall timeframe leader
            if (OverallTimeframeLabel != null) {
                // Personal events show no start–end range. Their timing comes from the user's own
                // end time in GetTimeRemainingText.
                if (!tse.PersonalEvent) {
                    OverallTimeframeLabel.text = string.Format("{0} - {1}", tse.EventStartDateProxy, tse.EventEndDateProxy);
                }
                else {
                    OverallTimeframeLabel.text = string.Empty;
                }
            }

            // countdown time remaining
            if (TimeRemainingArea != null) {
                // The countdown is shown only for a started or almost-done event, and Update keeps
                // refreshing it while the area stays active.
                if (bComplete || bComingSoon) {
                    TimeRemainingArea.SetActive(false);
                }
                else {
                    TimeRemainingArea.SetActive(true);
                    if (TimeRemainingLabel != null) {
                        TimeRemainingLabel.text = GetTimeRemainingText(tse);
                    }
                }
            }

            // for "Coming Soon" - information at top
            if (ComingSoonTopSection != null) {
                ComingSoonTopSection.SetActive(bComingSoon);
            }

            // setup rewards per tier- ASSUME: will always have a max of 3 tiers to display
            int rewardIndex = 0;
            // Tiers are walked from the highest index down. A tier whose rewards include a player
            // takes the next slot at once; other tiers are queued in playerless, which keeps at
            // most three entries, and the newest entry is dropped to make room for a fourth.
            // Example with tiers 0–4 where only 4 and 2 hold players: 4 takes slot 1, 2 takes slot
            // 2, playerless ends as [3, 1, 0], and the fill below gives slot 3 to tier 0.
            List<int> playerless = new List<int>();
            for (int i = (_tse.GetTotalTiers() - 1); i >= 0; i--) {
                RewardData[] rewards = _tse.GetRewardsForTier(i);

                bool hasPlayer = false;
                // One player reward is enough to mark the whole tier.
                foreach (RewardData data in rewards) {
                    if (data.IsPlayer) {
                        hasPlayer = true;
                        break;
                    }
                }

                if (hasPlayer) {
                    rewardIndex++;
                    this.SetupTier(rewardIndex, i);
                }
                else {
                    if (playerless.Count == 3) {
                        playerless.RemoveAt(2);
                    }

                    playerless.Add(i);
                }

                // Once three slots hold tiers, lower tiers are not examined.
                if (rewardIndex == 3) {
                    break;
                }
            }

            // Leftover slots are filled from the end of playerless, starting with the lowest
            // queued tier, until three slots are used. With fewer than three tiers in total, some
            // slots keep whatever state they already had.
            if (rewardIndex < 3) {
                for (int i = playerless.Count - 1; i >= 0; i--) {
                    rewardIndex++;
                    this.SetupTier(rewardIndex, playerless[i]);
                    if (rewardIndex == 3) {
                        break;
                    }
                }
            }

            // common to coming soon, active not yet claimed, and not active but claimable,
            // is the button at the very bottom - how we setup that button and the description
            // above it depends upon the state of the event

            // The "Need More Gold?" button
            if (bComingSoon) {
                // Coming soon shows no action button, only the start countdown text, which Update
                // keeps refreshing while ShowDetailsInformation is active.
                if (CollectButton != null) {
                    CollectButton.SetActive(false);
                }
                if (BuyGoldNowButton != null) {
                    BuyGoldNowButton.SetActive(false);
                }
                if (SeeEventStatusButton != null) {
                    SeeEventStatusButton.SetActive(false);
                }
                if (ShowDetailsInformation != null) {
                    ShowDetailsInformation.SetActive(true);
                }
                if (ShowDetailsLabel != null) {
                    ShowDetailsLabel.text = this.GetTimeTilEventBeginsText(tse);
                }
            }
            else if (bComplete || bAlmostComplete) {
                // Complete or almost done hides the gold purchase. The bottom then shows Collect
                // when unclaimed unlocked thresholds exist, and the progress button otherwise.
                if (BuyGoldNowButton != null) {
                    BuyGoldNowButton.SetActive(false);
                }
                if (ShowDetailsInformation != null) {
                    ShowDetailsInformation.SetActive(false);
                }

                if (bCollectRewardsVisible) {
                    if (CollectButton != null) {
                        CollectButton.SetActive(true);
                    }

                    if (SeeEventStatusButton != null) {
                        SeeEventStatusButton.SetActive(false);
                    }

                    if (SeeEventStatusLabel != null) {
                        SeeEventStatusLabel.text = string.Empty;
                    }
                }
                else {
                    if (CollectButton != null) {
                        CollectButton.SetActive(false);
                    }
                    if (SeeEventStatusButton != null) {
                        SeeEventStatusButton.SetActive(true);
                    }

                    if (SeeEventStatusLabel != null) {
                        SeeEventStatusLabel.text = Strings.GetString("See My Progress");
                    }
                }
            }
            else {
                // A started event shows only the gold button, with both of its labels set to the
                // same text.
                if (CollectButton != null) {
                    CollectButton.SetActive(false);
                }
                if (ShowDetailsInformation != null) {
                    ShowDetailsInformation.SetActive(false);
                }
                if (SeeEventStatusButton != null) {
                    SeeEventStatusButton.SetActive(false);
                }
                if (BuyGoldNowButton != null) {
                    BuyGoldNowButton.SetActive(true);
                }
                if (GetGold1Label != null) {
                    GetGold1Label.text = Strings.GetString("Get Gold!");
                }
                if (GetGold2Label != null) {
                    GetGold2Label.text = Strings.GetString("Get Gold!");
                }
            }
        }
    }

    /// <summary>
    /// Fills the PrimeRankedRewardItem on rewardRoot. Item slots that have a matching rewardData
    /// entry are set and shown, extra slots are hidden, and entries beyond the slot count are
    /// ignored. Nothing changes without the component or with null data; an empty array hides every
    /// slot because lastIndex is -1.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void SetupRewards(GameObject rewardRoot, RewardData[] rewardData) {
        PrimeRankedRewardItem item = rewardRoot.GetComponent<PrimeRankedRewardItem>();
        if (item != null && rewardData != null) {
            int lastIndex = rewardData.Length - 1;
            bool isSpecialCase = false;

            // With three or more rewards the first two swap places on screen, e.g. [A, B, C] shows
            // as B, A, C. Two or fewer rewards keep their order.
            if (rewardData.Length > 2) {
                isSpecialCase = true;
            }

            for (int index = 0; index < item.RewardItems.Length; index++) {
                RewardItem rewardItem = item.RewardItems[index];
                if (index <= lastIndex) {
                    RewardData rewardDataForItem = rewardData[index];

                    if (isSpecialCase) {
                        if (index == 0) {
                            rewardDataForItem = rewardData[1];
                        }
                        else if (index == 1) {
                            rewardDataForItem = rewardData[0];
                        }
                    }

                    rewardItem.Set(rewardDataForItem);
                    rewardItem.gameObject.SetActive(true);
                }
                else {
                    rewardItem.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Maps a slot number (1–3) to its widget set. It picks the two-item layout when the tier has
    /// exactly two rewards and the three-item layout for any other count, shows only that layout,
    /// fills it, and labels the slot with the tier's own number.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void SetupTier(int rewardIndex, int tierIndex) {
        RewardData[] tierRewards = _tse.GetRewardsForTier(tierIndex);
        GameObject threeRewardRoot = null;
        GameObject twoRewardRoot = null;
        UILabel tierLabel = null;
        bool useTwoItemRoot;

        switch (rewardIndex) {
            case 1:
                threeRewardRoot = Tier3ThreeRewardRoot;
                twoRewardRoot = Tier3TwoRewardRoot;
                tierLabel = TierThreeLabel;
                break;
            case 2:
                threeRewardRoot = Tier2ThreeRewardRoot;
                twoRewardRoot = Tier2TwoRewardRoot;
                tierLabel = TierTwoLabel;
                break;
            case 3:
                threeRewardRoot = Tier1ThreeRewardRoot;
                twoRewardRoot = Tier1TwoRewardRoot;
                tierLabel = TierOneLabel;
                break;
        }

        // show either 2 or 3 rewards
        useTwoItemRoot = (tierRewards.Length == 2);

        if (threeRewardRoot != null) {
            threeRewardRoot.SetActive(!useTwoItemRoot);
        }

        if (twoRewardRoot != null) {
            twoRewardRoot.SetActive(useTwoItemRoot);
        }

        if (useTwoItemRoot) {
            SetupRewards(twoRewardRoot, tierRewards);
        }
        else {
            SetupRewards(threeRewardRoot, tierRewards);
        }

        if (tierLabel != null) {
            tierLabel.text = string.Format(Strings.GetString("TIER {0}"), (tierIndex + 1));
        }
    }

    /// <summary>
    /// Runs the gold callback first, then closes through ClosePressed, so the close callback also
    /// fires.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void GetGoldPressed() {
        if (_getGoldAction != null) {
            _getGoldAction();
        }

        ClosePressed();
    }

    /// <summary>
    /// Every exit path ends here, and the close callback runs before Close.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void ClosePressed() {
        if (_onClosedAction != null) {
            _onClosedAction();
        }

        this.Close();
    }

    /// <summary>
    /// Hands the stored event ID to the callback, then closes the same way as the other handlers.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void SeeEventPressed() {
        if (_seeEventAction != null) {
            _seeEventAction(_strEventID);
        }

        ClosePressed();
    }

    /// <summary>
    /// Refreshes the countdown text each frame, so the labels keep ticking without Set being called
    /// again. The time-remaining area is checked first, so the start countdown is refreshed only
    /// while that area is hidden and ShowDetailsInformation is active.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
    private void Update() {
        if (this.TimeRemainingArea.activeSelf) {
            if (TimeRemainingLabel != null && _tse != null) {
                TimeRemainingLabel.text = GetTimeRemainingText(_tse);
            }
        }
        else if (this.ShowDetailsInformation.activeSelf) {
            if (ShowDetailsLabel != null) {
                ShowDetailsLabel.text = GetTimeTilEventBeginsText(_tse);
            }
        }
    }

    /// <summary>
    /// Time left is measured against the event's end date, or against the user's own stored end
    /// time for personal events. At zero or below, the text switches to the complete string.
    /// Example: end 18:00 and now 16:30 give a positive 1h30 span, which StringUtils formats into
    /// the remaining text.
    /// </summary>
    private string GetTimeRemainingText(TieredSpenderEvent tse) {
        string returnString = null;

        TimeSpan timeRemaining;
        if (!tse.PersonalEvent) {
            timeRemaining = tse.EventEndDate - AppManager.Instance.CurrentDateTime();
        }
        else {
            timeRemaining = AppManager.Instance.UserData.MiscUserData.PersonalTieredSpenderEventEndTime
                            - AppManager.Instance.CurrentDateTime();
        }

        if (timeRemaining > TimeSpan.Zero) {
            returnString = string.Format(Strings.GetString("{0} REMAINING"), 
                StringUtils.GetTimeRemainingLabel(timeRemaining));
        }
        else {
            returnString = Strings.GetString("COMPLETE");
        }

        return returnString;
    }

    /// <summary>
    /// Only shared events have a start date to count down to. A personal event gets a zero span and
    /// so always takes the else branch, as does a shared event whose start has already passed.
    /// </summary>
    private string GetTimeTilEventBeginsText(TieredSpenderEvent tse) {
        string returnString = null;

        TimeSpan timeUntilEventStarts;
        if (!tse.PersonalEvent) {
            timeUntilEventStarts = tse.EventStartDate - AppManager.Instance.CurrentDateTime();
        }
        else {
            timeUntilEventStarts = new TimeSpan(0);
        }

        if (timeUntilEventStarts > TimeSpan.Zero) {
            returnString = string.Format(Strings.GetString("EVENT STARTS IN: {0}"), 
                StringUtils.GetTimeRemainingLabel(timeUntilEventStarts));
        }
        else {
            returnString = Strings.GetString(string.Empty);
        }

        return returnString;
    }
}
