/*
 * Shows one trade set: a reward player, three required players, a countdown clock, and either a
 * trade button or a refresh button. Each required player carries one of three marks: collected,
 * collected-but-active or not collected. The owning menu calls Set with the set and two callbacks,
 * and Set draws the player slots and buttons once. Update then redraws the timer every frame from
 * the set's start time and duration. Trading hands the set to the claim callback. Refreshing first
 * checks the hard-currency balance and spends it through the server, then hands the set to the
 * refresh callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SetItem : MonoBehaviour {

	
	public PlayerItem RewardPlayerItem;
	public PlayerItem RequirementPlayerItem1;
	public PlayerItem RequirementPlayerItem2;
	public PlayerItem RequirementPlayerItem3;
	
	public UILabel TimerLabel;
	
	public GameObject CollectedPlayer1Mark;
	public GameObject CollectedPlayer2Mark;
	public GameObject CollectedPlayer3Mark;
	public GameObject NotCollectedPlayer1Mark;
	public GameObject NotCollectedPlayer2Mark;
	public GameObject NotCollectedPlayer3Mark;
	public GameObject CollectedButActivePlayer1Mark;
	public GameObject CollectedButActivePlayer2Mark;
	public GameObject CollectedButActivePlayer3Mark;
	
	public GameObject Clock;
	public GameObject TweenTarget;
	
	public UISprite ClockFill;

    public GameObject TradeButtonRoot;
    public GameObject RefreshButtonRoot;
    public UILabel RefreshCostLabel;
    public UILabel RefreshLabel; 
	
	private int index;
	private UserSet userSet;
	/// <summary>
	/// Both callbacks are supplied by Set and cleared in OnDestroy, so after destruction the button
	/// handlers do nothing.
	/// </summary>
	private System.Action<UserSet> claimRewardCallback;
    private System.Action<UserSet> refreshSetCallback;

    private Vector3 tweenBeginPos = new Vector3(700.0f, 10.0f, 0.0f);
    private Vector3 tweenEndPos = new Vector3(0.0f, 10.0f, 0.0f);	
    private float tweenDelay = 0.25f;
	
	
	/// <summary>
	/// Until this runs userSet is null, so UpdateTimer skips drawing. The id is stored in index.
	/// </summary>
	public void Set(UserSet set, int id, System.Action<UserSet> claimReward, System.Action<UserSet> refreshSet) {
		
		userSet = set;
		index = id;
		
		claimRewardCallback = claimReward;
		refreshSetCallback = refreshSet;

        RefreshCostLabel.text = userSet.RefreshCost.ToString();
        RefreshLabel.text = "GET NEW\nREQUIREMENTS";
		
		RefreshRequiredPlayerStatus();
		
	}
	
	void Awake() {

		SetupTween();
	}
	
	void Update() {
	
		UpdateTimer();
	}
	
	void OnDestroy() {
			
		claimRewardCallback = null;
		refreshSetCallback = null;
		
	}
	
	private void TradeAction()
	{
		// this != null uses Unity's overloaded comparison, which is false once the component has
		// been destroyed.
		if (this != null && claimRewardCallback != null) {
			claimRewardCallback(userSet);
		}
	}

    private void RefreshAction()
    {
		if (this != null && refreshSetCallback != null) {

            // The balance is checked first. Without enough hard currency the not-enough-currency
            // dialog opens and nothing is spent.
            if (AppManager.Instance.UserData.IsEnoughCurrency(ECurrencyType.HARD, userSet.RefreshCost)) {

                List<string> attributesToUpdate = new List<string> {
                    "ActiveSetsData",
                    "RosterData",
                    "InactivePlayers"
                };

                // A zero cost skips the server spend and calls the refresh callback at once. A
                // positive cost saves at most one extra attribute: the tiered-spending record if
                // it accepted the spend, otherwise the money tree stadium record if that one did.
                if (userSet.RefreshCost > 0) {
                    if (AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(userSet.RefreshCost)) {
                        attributesToUpdate.Add("UserTieredSpendingData");
                    } else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(userSet.RefreshCost)) {
                        attributesToUpdate.Add("UserMoneyTreeData");
                    }

                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    // The callback is copied to a local so the server reply still reaches the menu
                    // even if OnDestroy clears the field before the reply arrives.
                    System.Action<UserSet> onRefreshed = refreshSetCallback;

                    Persistence.Currency.SpendCurrency(AppManager.Instance.UserData, ECurrencyType.HARD, userSet.RefreshCost,
                        attributesToUpdate,
                        delegate(GameServer.ResponseStatus status) {
                            // Only a successful spend triggers the refresh. A failure shows the
                            // restart prompt and hides the progress indicator.
                            if (status == GameServer.ResponseStatus.NO_ERROR) {
                                onRefreshed(userSet);
                            } else {
                                NetworkPopupsManager.ShowNetworkRestart();
                                NetworkPopupsManager.Instance.HideNetworkProgress();
                            }
                        }
                    );
                } else {
                    refreshSetCallback(userSet);
                }
            } else {
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(true);
            }
		} 	
    }
	
	/// <summary>
	/// Tapping a required player opens its details only while that slot cannot be traded yet. Taps
	/// on tradeable slots are ignored.
	/// </summary>
	private void RequiredPlayer1Action()
	{
		if(!userSet.CanTradePlayer1)
		{
			ShellManager.Instance.ShowRequiredPlayerDetailsPopup(userSet.RequiredPlayer1ID);
		}
	}
	
	private void RequiredPlayer2Action()
	{
		if(!userSet.CanTradePlayer2)
		{
			ShellManager.Instance.ShowRequiredPlayerDetailsPopup(userSet.RequiredPlayer2ID);
		}
	}
	
	private void RequiredPlayer3Action()
	{
		if(!userSet.CanTradePlayer3)
		{
			ShellManager.Instance.ShowRequiredPlayerDetailsPopup(userSet.RequiredPlayer3ID);
		}
	}
	
	private void RefreshRequiredPlayerStatus()
	{
		RewardPlayerItem.Set(userSet.DesiredPlayerID,EPlayerPosition.None);
		RequirementPlayerItem1.Set(userSet.RequiredPlayer1ID,EPlayerPosition.None);
		RequirementPlayerItem2.Set(userSet.RequiredPlayer2ID,EPlayerPosition.None);
		RequirementPlayerItem3.Set(userSet.RequiredPlayer3ID,EPlayerPosition.None);
		
		// For each of the three slots exactly one mark is active. It is collected when the player
		// can be traded, otherwise collected-but-active when that flag is set, otherwise not
		// collected.
		if(userSet.CanTradePlayer1)
		{
			CollectedPlayer1Mark.SetActive(true);
			NotCollectedPlayer1Mark.SetActive(false);
			CollectedButActivePlayer1Mark.SetActive(false);
		}
		else
		{
			CollectedPlayer1Mark.SetActive(false);
			if(userSet.CollectedPlayer1ButActive)
			{
				CollectedButActivePlayer1Mark.SetActive(true);
				NotCollectedPlayer1Mark.SetActive(false);
			}
			else
			{
				CollectedButActivePlayer1Mark.SetActive(false);
				NotCollectedPlayer1Mark.SetActive(true);
			}
		}
		if(userSet.CanTradePlayer2)
		{
			CollectedPlayer2Mark.SetActive(true);
			NotCollectedPlayer2Mark.SetActive(false);
			CollectedButActivePlayer2Mark.SetActive(false);
		}
		else
		{
			CollectedPlayer2Mark.SetActive(false);
			if(userSet.CollectedPlayer2ButActive)
			{
				CollectedButActivePlayer2Mark.SetActive(true);
				NotCollectedPlayer2Mark.SetActive(false);
			}
			else
			{
				CollectedButActivePlayer2Mark.SetActive(false);
				NotCollectedPlayer2Mark.SetActive(true);
			}
		}
		if(userSet.CanTradePlayer3)
		{
			CollectedPlayer3Mark.SetActive(true);
			NotCollectedPlayer3Mark.SetActive(false);
			CollectedButActivePlayer3Mark.SetActive(false);
		}
		else
		{
			CollectedPlayer3Mark.SetActive(false);
			if(userSet.CollectedPlayer3ButActive)
			{
				CollectedButActivePlayer3Mark.SetActive(true);
				NotCollectedPlayer3Mark.SetActive(false);
			}
			else
			{
				CollectedButActivePlayer3Mark.SetActive(false);
				NotCollectedPlayer3Mark.SetActive(true);
			}
		}

        RefreshButtonStatus();
	}
	
	private void SetupTween()
	{
	}
	
	private void UpdateTimer()
	{
        // Updating stops once the set's timer is over, leaving the label and the fill at their
        // last values.
        if (userSet != null && !userSet.IsSetTimerOver()) {
		
			DateTime now  = AppManager.Instance.CurrentDateTime();
			// The end time is the start time plus the duration in days.
			DateTime stop = userSet.StartTime.AddDays(userSet.DurationInDays);
			TimeSpan remaining = stop - now;
		
			string str = Helpers.StringUtils.GetTimeRemainingLabel(remaining);
			// The label is only reassigned when its text changes, since this runs every frame.
			if(TimerLabel.text != str)
			{
				TimerLabel.text = str;
			}
			
			// The fill is the fraction of the whole duration still remaining. For example, 12
			// hours left of a 2-day set gives 43200 / 172800 = 0.25. A zero or negative duration
			// would make the divisor zero, so the fill is set to 0 instead.
			if (userSet.DurationInDays > 0.0) {
				ClockFill.fillAmount = (float)(remaining.TotalSeconds / TimeSpan.FromDays(userSet.DurationInDays).TotalSeconds);
			}
			else {
				ClockFill.fillAmount = 0;
			}
			
			
		}
	}

    private void RefreshButtonStatus()
    {
        // A complete set shows the trade button and hides refresh, and an incomplete set does the
        // reverse. The activeInHierarchy checks skip SetActive calls that would change nothing.
        if (userSet.IsSetComplete()) {
            if (!TradeButtonRoot.activeInHierarchy) TradeButtonRoot.SetActive(true);
            if (RefreshButtonRoot.activeInHierarchy) RefreshButtonRoot.SetActive(false);
        } else {
            if (TradeButtonRoot.activeInHierarchy) TradeButtonRoot.SetActive(false);
            if (!RefreshButtonRoot.activeInHierarchy) RefreshButtonRoot.SetActive(true);
        }

        // Sets that are not dynamic never show the refresh button, whatever their completion
        // state.
        if (!userSet.IsDynamic) {
            if (RefreshButtonRoot.activeInHierarchy) RefreshButtonRoot.SetActive(false);
        }
    }
}
