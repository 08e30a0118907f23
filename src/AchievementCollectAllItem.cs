using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects every uncollected achievement level at once, then credits the summed hard and soft
/// currency before showing one reward dialog.
/// </summary>
public class AchievementCollectAllItem : MonoBehaviour {
	
	public UILabel textLabel;
	
	public GameObject collectButton;
	public UILabel collectButtonLabel; 
	
	public Transform HelpCollectLocation;
	
	private int _softRewardCollectedAmount = 0;
	private int _hardRewardCollectedAmount = 0;
	
	public void Set(int iItemsReadyToCollect)
	{
		// Totals are reset here and added to again in CollectAction.
		_softRewardCollectedAmount = 0;
		_hardRewardCollectedAmount = 0;
		
		if(textLabel != null)
			textLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("You have earned {0} achievments that you can collect now!"),iItemsReadyToCollect);
		
		if(collectButton != null)
			collectButton.SetActive(true);
	
		if(collectButtonLabel != null)
			collectButtonLabel.text = Zenmetor.Localization.Strings.GetString("Collect All");
	}
	
	public void CollectAction()
	{
        if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>())) return;
		
		bool needSaveData = false;
		
		// Go through all achievement and output rewards to be summed up for user
		var achievements = Achievements.Items;
		if (achievements != null) {
			var userAchievementData = AppManager.Instance.UserData.UserAchievementData;
			foreach (var achievement in achievements)
			{
				var levelUnlocked = userAchievementData.GetLevelUnlocked(achievement.ID);
				var levelCollected = userAchievementData.GetLevelCollected(achievement.ID);
				var nextLevel = EUserAchievementLevel.None;
				AchievementReward reward = null;
				
				// Collect achievements rewards - make sure achievement rewards are "stacked up" if user has not collected  rewards
				while (levelUnlocked != levelCollected && levelCollected != EUserAchievementLevel.Gold)
				{
					if (levelCollected == EUserAchievementLevel.None)
					{
						nextLevel = EUserAchievementLevel.Bronze;
						reward = AppManager.Instance.Configuration.AchievementRewards.Get(achievement.sortCategory, EUserAchievementLevel.Bronze);
					}
					else if (levelCollected == EUserAchievementLevel.Bronze)
					{
						nextLevel = EUserAchievementLevel.Silver;
						reward = AppManager.Instance.Configuration.AchievementRewards.Get(achievement.sortCategory, EUserAchievementLevel.Silver);
					}
					else if (levelCollected == EUserAchievementLevel.Silver)
					{
						nextLevel = EUserAchievementLevel.Gold;
						reward = AppManager.Instance.Configuration.AchievementRewards.Get(achievement.sortCategory, EUserAchievementLevel.Gold);
					}
					
					// Mark achievment as it should colleced - the bit is set to local data but will be sent to server
					// to persist once user closes acheivment popup in DisplayRewardsCollected() function
					if (nextLevel != EUserAchievementLevel.None) {
						userAchievementData.SetLevelCollected(achievement.ID, nextLevel);
						needSaveData = true;
					}
					
					// Add acheivment level reward to total reward - do not hand out any rewards until user closes acheivement popup because the
					// amount user earned could go neative in many cases
					if (reward.HardAmount > 0) {
						_hardRewardCollectedAmount += reward.HardAmount;
					} else if (reward.SoftAmount > 0) {
						_softRewardCollectedAmount += reward.SoftAmount;
					}
					
					// Go to next levela of acheivement otherwise loop will exit since levelUnlocked == levelCollected
					levelUnlocked = userAchievementData.GetLevelUnlocked(achievement.ID);
					levelCollected = userAchievementData.GetLevelCollected(achievement.ID);
					nextLevel = EUserAchievementLevel.None;
					reward = null;
				}
			}
		}
		
		// Server has to updated with newest achevement data - need to save, even when rewards are 0
		if (needSaveData) {
			Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>{"UserAchievementData"}, delegate(GameServer.ResponseStatus status) {
				Debug.Log("UserAchievementData is saved: " + status);
			});
		}
		
		// Apply hard curerncy first if user has hard currency reward to collect
		if (_hardRewardCollectedAmount > 0)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.HARD, _hardRewardCollectedAmount, delegate(GameServer.ResponseStatus status) {
                    OnApplyHardCurrencyDelta(status == GameServer.ResponseStatus.NO_ERROR);
                });
		}
		// If no hard currency react then we should check for soft currency
		else if (_softRewardCollectedAmount > 0)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.SOFT, _softRewardCollectedAmount,
                delegate(GameServer.ResponseStatus status) {
                    OnApplySoftCurrencyDelta(status == GameServer.ResponseStatus.NO_ERROR);
                });
		}
		else
		{
			DisplayRewardsCollected();
		}
		
	}
	
    public void OnApplyHardCurrencyDelta(bool success) {
		if (success) {
			GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(_hardRewardCollectedAmount, ECurrencyType.HARD, "Multiple", string.Empty);

			// Apply soft currency if any is awarded to user
			if (_softRewardCollectedAmount > 0) {
                Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.SOFT, _softRewardCollectedAmount,
                    delegate(GameServer.ResponseStatus status) {
                        OnApplySoftCurrencyDelta(status == GameServer.ResponseStatus.NO_ERROR);
                    });
			} 
			// No more reward to give user - update UI to display to user achievment popup
			else {
				DisplayRewardsCollected();
			}
		} else {
            ShowCurrencyRetry(ECurrencyType.HARD, _hardRewardCollectedAmount, OnApplyHardCurrencyDelta);
		}
	}
	
	public void OnApplySoftCurrencyDelta(bool success) {
		if (success) {
			
			GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(_softRewardCollectedAmount, ECurrencyType.SOFT, "Multiple", string.Empty);
			DisplayRewardsCollected();
			
		} else {
            ShowCurrencyRetry(ECurrencyType.SOFT, _softRewardCollectedAmount, OnApplySoftCurrencyDelta);
		}
	}
	
	/// <summary>
	/// A failed currency update offers a retry, which sends it again.
	/// </summary>
	private void ShowCurrencyRetry(ECurrencyType currencyType, int amount, System.Action<bool> onApplied) {
		NetworkPopupsManager.Instance.HideNetworkProgress();
		NetworkPopupsManager.Instance.ShowNetworkRetry(delegate() {
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, currencyType, amount,
				delegate(GameServer.ResponseStatus status) {
					onApplied(status == GameServer.ResponseStatus.NO_ERROR);
				});
		});
	}
	
	public void DisplayRewardsCollected() {
		
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		RewardData[] rewards;
		// The dialog gets one entry per currency earned, or null when nothing was earned.
		if (_hardRewardCollectedAmount > 0 && _softRewardCollectedAmount > 0) {
			rewards = new RewardData[2];
			rewards[0] = new RewardData();
			rewards[1] = new RewardData();
			
			rewards[0].HardCurrency = _hardRewardCollectedAmount;
			rewards[1].SoftCurrency = _softRewardCollectedAmount;
		} else if (_hardRewardCollectedAmount > 0) {
			rewards = new RewardData[1];
			rewards[0] = new RewardData();
			
			rewards[0].HardCurrency = _hardRewardCollectedAmount;
			
		} else if (_softRewardCollectedAmount > 0) {
			rewards = new RewardData[1];
			rewards[0] = new RewardData();
			
			rewards[0].SoftCurrency = _softRewardCollectedAmount;
		}
		else {
			rewards = null;
		}
		
		ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards, false);
		ShellManager.Instance.RefreshStatsAchievementsMenu();
	}
	
}
