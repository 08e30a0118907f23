/*
 * View for a stadium the user already owns. Init stores the user's stadium data and its
 * configuration, shows the acquired dialog once if flagged and saves the cleared flag, then calls
 * Refresh. Refresh fills the level, gold per day, icon and collect button, plus either progress
 * toward the next level or the max-level marker. The per-frame Update rewrites the countdown label
 * about once a second and calls Refresh once collection becomes available. CollectPressed starts
 * the collect action, and its callback resets the timer and the button.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;
using System.Collections.Generic; 
using Helpers;

/// <summary>
/// The view that displays when a stadium has been purchased. 
/// </summary>
public class OwnedStadiumState : MonoBehaviour
{
    /// <summary>
    /// nextUpdateTime is reduced by frame time, and the label is rewritten once it drops below
    /// zero; CollectComplete sets it to zero so the following frame rewrites it.
    /// </summary>
    const float UPDATE_INTERVAL = 1.0f; 
    float nextUpdateTime = 0.0f;
    /// <summary>
    /// World-space horizontal distance between the two bar end markers, used as the full-bar scale.
    /// </summary>
    private float ProgressBarWidth
    {
        get
        {
            Vector3 barPos = ProgressBarRight.position;
            Vector3 barPos2 =  ProgressBarLeft.position;
            return barPos.x - barPos2.x;
        }
    }
    
    //GUI Items
    public UILabel  CurrentLevelVal;
    public UILabel  GoldPerDayVal;
    public GameObject[] StadiumIcons;
    
    public GameObject WaitingButton;
    public UILabel MoreInTimerLabel;
    public GameObject CollectButton;

    public GameObject LevelingProgress;
    public GameObject LevelingActive;
    public UILabel ActiveCountVal;
    public UISprite ActiveProgressSprite;
    public GameObject LevelingInactive;
    public UILabel InactiveCountVal;
    public UISprite InactiveProgressSprite;
    public Transform ProgressBarLeft;
    public Transform ProgressBarRight;


    public UILabel SpendGoldVal;
    public UILabel NextLevelLabel;
    public UILabel NextLevelGoldLabel;
    public UILabel CurrentLevelLabel;
    public GameObject MaxLevel;

    
    // Managed State
    UserData userData;
    UserMoneyTreeStadiumData stadiumData;
    MoneyTreeStadium configStadium;
    MoneyTreeStadiumLevel currentStadium;
    bool collectTimerRunning = false; 
    
    public void Init(UserMoneyTreeStadiumData mStadiumData, MoneyTreeStadium moneyTreeStadium)
    {
        stadiumData = mStadiumData;
        configStadium = moneyTreeStadium;
        userData = AppManager.Instance.UserData;
        // Config level matching the saved stadium level; Refresh reads its GoldPerDay.
        currentStadium = moneyTreeStadium.GetStadiumLevel(stadiumData.StadiumLevel);
        
        // The flag is cleared and saved under the UserMoneyTreeData tag, so the dialog is not
        // shown again on the next Init.
        if (stadiumData.ShowStadiumUpgrade)
        {
            ShellManager.Instance.ShowMoneyTreeStadiumAcquiredDialog(configStadium, false);
            stadiumData.ShowStadiumUpgrade = false;
            List<string> tags = new List<string>();
            tags.Add("UserMoneyTreeData");
            GameActions.StoreActions.SaveAttributes(null, tags, null);
        }
        Refresh();
    }

    public void Refresh()
    {
        ScreenUtil.SafeSetText(CurrentLevelVal, stadiumData.StadiumLevel);
        ScreenUtil.SafeSetText(GoldPerDayVal, currentStadium.GoldPerDay);
        ActivateStadiumIcon(stadiumData.StadiumLevel);

        SetCollectButton(); 

        // A level equal to the number of configured levels is the top level; any lower level shows
        // progress toward level + 1.
        if (stadiumData.StadiumLevel != configStadium.Levels.Length)
        {
            ScreenUtil.SafeSetActive(MaxLevel, false);
            ScreenUtil.SafeSetActive(LevelingProgress, true);

            UISprite progressSprite = null;
            // With no tiered-spending entry active right now, the active-style group and sprite
            // are used; with one, the inactive-style group and sprite are used.
            if (userData.UserTieredSpendingData.GetActiveForRightNow() == null)
            {
                ScreenUtil.SafeSetActive(LevelingInactive, false);
                ScreenUtil.SafeSetActive(LevelingActive, true);
                ScreenUtil.SafeSetText(ActiveCountVal, stadiumData.GoldSpentThisLevel);
                progressSprite = ActiveProgressSprite;
            }
            else
            {
                ScreenUtil.SafeSetActive(LevelingActive, false);
                ScreenUtil.SafeSetActive(LevelingInactive, true);
                ScreenUtil.SafeSetText(InactiveCountVal, stadiumData.GoldSpentThisLevel);
                progressSprite = InactiveProgressSprite;
            }

            SetProgressBarGraphic(progressSprite, configStadium.GetPercentProgressForLevel(stadiumData.StadiumLevel, stadiumData.GoldSpentThisLevel));
            
            MoneyTreeStadiumLevel nextLevel = configStadium.GetStadiumLevel(stadiumData.StadiumLevel + 1);
            // Shown beside the spent count, e.g. "/500" when the next level needs 500 gold.
            ScreenUtil.SafeSetText(SpendGoldVal, "/" + nextLevel.GoldSpendNeeded);
            ScreenUtil.SafeSetText(NextLevelLabel, stadiumData.StadiumLevel + 1);
            ScreenUtil.SafeSetText(NextLevelGoldLabel, nextLevel.GoldPerDay);
            ScreenUtil.SafeSetText(CurrentLevelLabel, stadiumData.StadiumLevel);
        }
        else
        {
            ScreenUtil.SafeSetActive(LevelingProgress, false);
            ScreenUtil.SafeSetActive(MaxLevel, true);
        }
    }
    
    void SetCollectButton()
    {
        if( stadiumData.CanCollect() )
        {
            ScreenUtil.SafeSetActive(WaitingButton, false);
            ScreenUtil.SafeSetActive(CollectButton, true);
        }
        else
        {
            ScreenUtil.SafeSetActive(CollectButton, false);
            ScreenUtil.SafeSetActive(WaitingButton, true);
        }
 
    }
    
    void SetProgressBarGraphic(UISprite progressSprite, float currentPercent)
    {
        if (progressSprite != null)
        {
            Vector3 scale = progressSprite.transform.localScale;
            // Bar x scale is width times fraction, so a width of 300 at 0.25 gives 75; the other
            // axes keep their scale.
            scale.x = ProgressBarWidth * currentPercent;
            progressSprite.transform.localScale = scale;
        }
    }
    
    void ActivateStadiumIcon(int level)
    {
        // With more levels than icons, only the first and last icons are used: the last at the top
        // level and the first at every other level. Otherwise icon i is active for level i + 1, so
        // level 1 lights index 0 and level 0 lights none.
        if (configStadium.Levels.Length > StadiumIcons.Length)
        {
            if (level == configStadium.Levels.Length)
            {
                ScreenUtil.SafeSetActive(StadiumIcons[0], false);
                ScreenUtil.SafeSetActive(StadiumIcons[StadiumIcons.Length - 1], true);
            }
            else
            {
                ScreenUtil.SafeSetActive(StadiumIcons[StadiumIcons.Length - 1], false);
                ScreenUtil.SafeSetActive(StadiumIcons[0], true);
            }
        }
        else
        {
            for (int i = 0; i < StadiumIcons.Length; i++)
            {
                ScreenUtil.SafeSetActive(StadiumIcons[i], i == level - 1);
            }
        }
    }

	void Update()
	{
        // Locked collection marks the timer running; once it unlocks after a running timer,
        // Refresh runs once and the flag is cleared.
        if( !stadiumData.CanCollect() )
        {
            collectTimerRunning = true; 
            
            nextUpdateTime -= Time.deltaTime;
            if (nextUpdateTime < 0.0f)
            {
                nextUpdateTime = UPDATE_INTERVAL - nextUpdateTime;
                if (MoreInTimerLabel != null)
                {
                   TimeSpan remainingTime = stadiumData.CollectGoldAfter - AppManager.Instance.CurrentDateTime();
                    // Keeps the last text once the time has passed, until CanCollect turns true.
                    if (remainingTime > TimeSpan.Zero)
                    {
                        MoreInTimerLabel.text = string.Format(Strings.GetString("More in {0}"), StringUtils.GetTimeRemainingLabel(remainingTime));
                    }
                }
            }
        }
        else if( collectTimerRunning )
        {
            Refresh(); 
            collectTimerRunning = false; 
        }
		
	}

	void CollectPressed()
	{
        // Ignores a press made while collection is still locked.
        if (stadiumData.CanCollect())
	    {
            GameActions.MoneyTreeActions.MoneyTreeStadiumCollect( CollectComplete );
        }
	}

    void CollectComplete()
    {
        // Zero makes the next Update rewrite the timer label at once; the buttons are then reset
        // to match CanCollect after the collect.
        nextUpdateTime = 0.0f;
        SetCollectButton(); 
    }

}
