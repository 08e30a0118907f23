/*
 * Shows the player's result on a finished leaderboard and, when a reward is due, lets them claim
 * it. Set fills the subtitle, rank, percentile and score labels from the server data. It then
 * chooses one of four reward states: zero score, already claimed, reward configured, or nothing
 * available. In the reward state it stores the first reward item and shows the collect button.
 * CollectAction then credits that item's currency, records the claim, persists both, counts
 * top-five finishes and closes, while OnCollectAction reports analytics once the save succeeds.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

#pragma warning disable 649

[Serializable]
public class DialogYourPriorLeaders : UIDialog {
    // Your Results
    public UILabel SubTitle;
    public UILabel YourScore;
    public UILabel YourRank;
    public UILabel YourPercentile;
    
    // Reward Status        
    public GameObject RewardStatus;
    public UILabel RewardStatusLabel;

    public Transform RewardItemTransform;

    // Buttons
    public GameObject OKButton;
    public GameObject CollectButton;

    public GameObject RewardItemCurrencyPrefab;
    // For collecting
    private LeaderboardRewardItem item;
    /// <summary>
    /// Kept from Set so CollectAction can read LeaderboardName and Me.Position later.
    /// </summary>
    private GameServer.LeaderboardDataResponse data;


    public void Set(GameServer.LeaderboardDataResponse leaderboardData, string leaderboardType, ELeaderboardScope leaderboardScope) {
        data = leaderboardData;
        GameServer.LeaderboardEntry entry = data.Me;
        // With no entry for the user, a placeholder with Position and Points of -1 stands in, so
        // each label below shows " - " and the reward section is skipped.
        if (entry == null) {
            entry = new GameServer.LeaderboardEntry();
            entry.Nickname = AppManager.Instance.UserData.Name;
            entry.UserId = AppManager.Instance.UserData.ID;
            entry.Position = -1;
            entry.Points = -1;
        }

        if (SubTitle != null) {
            // Each scope word gets a leading space, so the subtitle always starts with " ".
            string subTitleText = string.Empty;
            if (leaderboardScope == ELeaderboardScope.DAILY)
            {
                subTitleText += " " + Strings.GetString("Daily");
            }
            else if (leaderboardScope == ELeaderboardScope.WEEKLY)
            {
                subTitleText += " " + Strings.GetString("Weekly");
            }
			else
			{
                subTitleText += " " + Strings.GetString("Overall");
			}
            SubTitle.text = subTitleText;
        }

        if (YourRank != null) {
            // A zero score counts as unranked even when the server sent a position.
            if (entry.Position == -1 || entry.Points == 0) {
                YourRank.text = " - ";
            }
            else {
                YourRank.text = "#" + entry.Position;
            }
        }

        // Position is 1-based, so first place gives 0. For example, with 200 entries, position 11
        // gives ceil(10 / 200 * 100) = 5, and position 3 gives ceil(1.0) = 1.
        float percentile = Mathf.Ceil((entry.Position - 1) / (float) data.TotalEntries * 100.0f);
        if (YourPercentile != null) {
            if (entry.Points == 0 || entry.Points == -1) {
                YourPercentile.text = " - ";
            }
            else if (percentile == 0) {
                YourPercentile.text = Strings.GetString("Top") + " 1%";
            }
            else {
                YourPercentile.text = Strings.GetString("Top") + " " + percentile + "%";
            }
        }

        if (YourScore != null) {
            // Only a positive score is shown; 0 and the -1 placeholder both give " - ".
            if (entry.Points > 0) {
                YourScore.text = entry.Points + " " + Strings.GetString(leaderboardType);
            }
            else {
                YourScore.text = " - ";
            }
        }

        //logic for handling the collect part below here
        if (entry.Position != -1) {
            // Reached only when the user has a real position, so data.Me is non-null here and in
            // CollectAction.
            Debug.Log("Checking on rewards for rank " + entry.Position + " or " + System.Convert.ToInt64(percentile) + " percentile");
            // The percentile is rounded to a whole number for the lookup. The result is used only
            // in the third branch below, after the zero-score and already-claimed checks.
            LeaderboardReward leaderboard_reward = AppManager.Instance.Configuration.LeaderboardRewards.GetByPlace(leaderboardType, leaderboardScope, entry.Position, System.Convert.ToInt64(percentile));
            // Branch order sets priority: a zero score wins over an earlier claim, and an earlier
            // claim wins over a configured reward.
            if (entry.Points == 0) {
                if (OKButton != null) {
                    OKButton.SetActive(true);
                }
                if (CollectButton != null) {
                    CollectButton.SetActive(false);
                }
                if (RewardStatus != null) {
                    RewardStatus.SetActive(true);
                }
                Debug.Log("User's score is 0 -- no rewards");
                if (RewardStatusLabel != null) {
                    RewardStatusLabel.color = Color.red;
                    RewardStatusLabel.text = Strings.GetString("No rewards available");
                }
            }
            else if (AppManager.Instance.UserData.LeaderboardRewardsClaimed.RewardIsClaimed(data.LeaderboardName)) {
                // Already claimed for this leaderboard name, so only OK is offered.
                if (OKButton != null) {
                    OKButton.SetActive(true);
                }
                if (CollectButton != null) {
                    CollectButton.SetActive(false);
                }
                Debug.Log("Reward has already been collected");

                if (RewardStatusLabel != null) {
                    RewardStatusLabel.color = Color.blue;
                    RewardStatusLabel.text = Strings.GetString("Reward has been already collected");
                }
            }
            else if (leaderboard_reward != null) {
                // The reward state is the only one that shows the collect button and hides the
                // status text.
                if (OKButton != null) {
                    OKButton.SetActive(false);
                }
                if (CollectButton != null) {
                    CollectButton.SetActive(true);
                }
                if (RewardStatus != null) {
                    RewardStatus.SetActive(false);
                }
                // Only the first item of the reward is shown and paid out; CollectAction relies on
                // this field being set here.
                item = leaderboard_reward.Items[0];
                if (item != null) {
                    AddRewardItemCurrency();
                }
            }
            else {
                if (OKButton != null) {
                    OKButton.SetActive(true);
                }
                if (CollectButton != null) {
                    CollectButton.SetActive(false);
                }
                if (RewardStatus != null) {
                    RewardStatus.SetActive(true);
                }
                Debug.Log("No rewards available");
                if (RewardStatusLabel != null) {
                    RewardStatusLabel.color = Color.red;
                    RewardStatusLabel.text = Strings.GetString("No rewards available");
                }
            }
        }
    }

    public void CloseAction() {
        // When ShellManager turns the click down, it is ignored with no sound and no close.
        if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1)) {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();

        Close();
    }

    public void CollectAction() {
        if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1)) {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();

        UserData userData = AppManager.Instance.UserData;
        // The claim is recorded locally before the save request, and the attribute name listed
        // below tells the save to include it.
        userData.LeaderboardRewardsClaimed.RecordRewardClaimed(data.LeaderboardName);
        // Holds the balance after crediting, not the amount added. For example, 100 hard currency
        // plus a quantity of 20 is sent as 120.
        Dictionary<ECurrencyType, long> currencies = new Dictionary<ECurrencyType, long>();
        if (item.IsHardCurrency()) {
            userData.HardCurrency += item.Quantity;
            currencies.Add(ECurrencyType.HARD, userData.HardCurrency);
        }
        else if (item.IsSoftCurrency()) {
            userData.SoftCurrency += item.Quantity;
            currencies.Add(ECurrencyType.SOFT, userData.SoftCurrency);
        }                

        // OnCollectAction receives the save result; the dialog does not wait for it.
        Persistence.Currency.SetCurrenciesAndAttributes(
            userData,
            currencies,
            new List<string>{ "LeaderboardRewardsClaimed" },
            OnCollectAction);
        
        // Positions 1 through 5 count as a top finish; the counter is saved separately under the
        // "MiscUserData" attribute.
        if (data.Me.Position <= 5 && data.Me.Position >= 1) {
            AppManager.Instance.UserData.MiscUserData.TopFinishesLeaderboards += 1;
            Debug.Log(
                string.Format(
                    "You rank is {0} LeaderboardTopFinishesIncremented {1}",
                    data.Me.Position,
                    AppManager.Instance.UserData.MiscUserData.TopFinishesLeaderboards));

            GameActions.StoreActions.SaveAttributes(null, new List<string> { "MiscUserData" }, null);
        }

        // Closes right after issuing the requests, before either save reports back.
        Close();
    }
    private void OnCollectAction(GameServer.ResponseStatus status) {
        // Analytics are reported only for a successful save, using the same item that was
        // credited.
        if (status == GameServer.ResponseStatus.NO_ERROR)
        {
            if (item.IsHardCurrency())
            {
                GameAnalytics.ReportLeaderboardRewardEarned(RewardType.HardCurrency, item.Quantity);             
            }
            else if (item.IsSoftCurrency())
            {
                GameAnalytics.ReportLeaderboardRewardEarned(RewardType.SoftCurrency, item.Quantity);                
	        }
                
        }   
    }
    private void AddRewardItemCurrency() {
        // One reward view is built from the prefab per Set call that reaches the reward state.
        GameObject button = (GameObject) Instantiate(RewardItemCurrencyPrefab);

        if (button != null) {
            if (RewardItemTransform != null) {
                // Parented under the anchor with local position, rotation and scale reset, so it
                // sits exactly at RewardItemTransform.
                button.transform.parent = RewardItemTransform;
                button.transform.localPosition = Vector3.zero;
                button.transform.localRotation = Quaternion.identity;
                button.transform.localScale = Vector3.one;
            }

            RewardItemCurrency RI = button.GetComponent<RewardItemCurrency>();

            if (RI != null) {
                RI.Set(item);
            }
        }
    }
}
