/*
 * Shows the current offensive play and offers up to three other play types, any of which can be
 * bought for one Audible consumable. Setup stores the caller's three callbacks, fills the labels,
 * and binds each option button to a play type different from the current one. The option handlers
 * pass that type to the store purchase call. On success, the purchase completion reports the
 * chosen play through the audible callback; on failure, it falls back to the store callback. Setup
 * must run before any button handler, because the handlers use the callbacks and option types it
 * assigns.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChooseAudible : UIDialog
{
	public UILabel	playHeader;
	public UILabel	playLabel;
	public UILabel	descriptionLabel;
	public UILabel	audibleCountLabel;
	public UILabel	option1Label;
	public UILabel	option2Label;
	public UILabel	option3Label;
	public UILabel	storeLabel;
	public UILabel	dismissLabel;
	
	public ScoreBoard scoreboard;
	
	/// <summary>
	/// Play types bound to the three option buttons by Setup. option3Type is not reassigned when
	/// its button is hidden.
	/// </summary>
	private EOffensivePlayType option1Type;
	private EOffensivePlayType option2Type;
	private EOffensivePlayType option3Type;
	
	/// <summary>
	/// Besides the store button, this callback is the fallback path when a purchase fails.
	/// </summary>
	private Action _storeButtonPressedAction;
	/// <summary>
	/// Invoked without a null check on a successful purchase, so callers must pass a non-null
	/// action.
	/// </summary>
	private Action<EOffensivePlayType> _audibleAction;
	private Action _userDoneAction;
	
	public void Setup(OffensivePlay currentPlay, Action storePressedAction, Action<EOffensivePlayType> audibleAction, Action userDoneAction)
	{
		_storeButtonPressedAction = storePressedAction;
		_audibleAction = audibleAction;
		_userDoneAction = userDoneAction;
		
		scoreboard.Set(AppManager.Instance.ActiveGame);
		// The runner or receiver of the current play; its last name fills the play label in every
		// switch case below.
		var offensivePositionOnBase = GameplayManager.Instance.fieldingManager.GetOffensivePlayerForOnFieldPosition(currentPlay.offensivePositionRunnerOrReceiver);
		if(playHeader != null)
		{
			playHeader.text = Strings.GetString("Current Play");
		}
		if(descriptionLabel != null) 
		{
			descriptionLabel.text = Strings.GetString("(Uses 1 Audible)");
		}	
		if(storeLabel != null)
		{
			storeLabel.text = Strings.GetString("Get More");
		}
		
		// Refreshes the "You have N Audibles" text from the owned consumable count.
		UpdateTotalCountLabel();
		
		// Each case offers the play types other than the current one. For a Run, the options are
		// Quick Pass, Medium Pass and, only while fZLineOfScrimmage is below 90, Deep Pass. At 95
		// the third button's parent is hidden.
		switch(currentPlay.offensivePlayType)
		{
			case EOffensivePlayType.Run:
				option1Type	= EOffensivePlayType.QuickPass;
				option1Label.text = Strings.GetString("Quick Pass");
				option2Type	= EOffensivePlayType.MediumPass;
				option2Label.text = Strings.GetString("Medium Pass");
				// At 90 or above, Deep Pass is not offered. The third option's parent object is
				// deactivated and option3Type keeps its previous value.
				if(AppManager.Instance.ActiveGame.Scoreboard.fZLineOfScrimmage<90f)
				{
					// Activated explicitly, since the else branch is the only other place that
					// changes this object.
					option3Label.transform.parent.gameObject.SetActive(true);
					option3Type	= EOffensivePlayType.DeepPass;
					option3Label.text = Strings.GetString("Deep Pass");
				}
				else
					option3Label.transform.parent.gameObject.SetActive(false);
				playLabel.text = string.Format(Strings.GetString("Run by {0}"), offensivePositionOnBase.Data.Lastname);
				break;
			case EOffensivePlayType.QuickPass:
				option1Type  = EOffensivePlayType.Run;
				option1Label.text = Strings.GetString("Run");
				option2Type	= EOffensivePlayType.MediumPass;
				option2Label.text = Strings.GetString("Medium Pass");
				if(AppManager.Instance.ActiveGame.Scoreboard.fZLineOfScrimmage<90f)
				{
					option3Label.transform.parent.gameObject.SetActive(true);
					option3Type	= EOffensivePlayType.DeepPass;
					option3Label.text = Strings.GetString("Deep Pass");
				}
				else
					option3Label.transform.parent.gameObject.SetActive(false);
				playLabel.text = string.Format(Strings.GetString("Quick Pass to {0}"), offensivePositionOnBase.Data.Lastname);
				break;
			case EOffensivePlayType.MediumPass:
				option1Type  = EOffensivePlayType.Run;
				option1Label.text = Strings.GetString("Run");
				option2Type	= EOffensivePlayType.QuickPass;
				option2Label.text = Strings.GetString("Quick Pass");
				if(AppManager.Instance.ActiveGame.Scoreboard.fZLineOfScrimmage<90f)
				{
					option3Label.transform.parent.gameObject.SetActive(true);
					option3Type	= EOffensivePlayType.DeepPass;
					option3Label.text = Strings.GetString("Deep Pass");
				}
				else
					option3Label.transform.parent.gameObject.SetActive(false);
				playLabel.text = string.Format(Strings.GetString("Medium Pass to {0}"), offensivePositionOnBase.Data.Lastname);
				break;
			// With Deep Pass as the current play, no line-of-scrimmage check applies: the third
			// slot is always shown and offers Medium Pass.
			case EOffensivePlayType.DeepPass:
				option1Type  = EOffensivePlayType.Run;
				option1Label.text = Strings.GetString("Run");
				option2Type	= EOffensivePlayType.QuickPass;
				option2Label.text = Strings.GetString("Quick Pass");
				option3Label.transform.parent.gameObject.SetActive(true);
				option3Type	= EOffensivePlayType.MediumPass;
				option3Label.text = Strings.GetString("Medium Pass");
				playLabel.text = string.Format(Strings.GetString("Deep Pass to {0}"), offensivePositionOnBase.Data.Lastname);
				break;
		}		
		dismissLabel.text = Strings.GetString("Do Not Audible");
		
	}	
	
	/// <summary>
	/// Failure path of a purchase. It calls the store callback without a null check, which is why
	/// OnPurchaseComplete tests it first.
	/// </summary>
	void StoreAction()
	{	
		_storeButtonPressedAction();	
		Close();
	}
	
	/// <summary>
	/// Reads the owned count of the "Audible" consumable and picks the singular word only for
	/// exactly 1, so 0 and 3 both use "Audibles". For 3 the text becomes the localized "You have
	/// 3", a space, and the localized plural.
	/// </summary>
	public void UpdateTotalCountLabel()
	{
		int iAudibleCount = AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned("Audible");
		string consumableType = (iAudibleCount == 1) ? "Audible" : "Audibles";

		consumableType = Strings.GetString(consumableType);
		if(audibleCountLabel != null)
		{
			audibleCountLabel.text = string.Format(Strings.GetString("You have {0}"), iAudibleCount.ToString()) + " " + consumableType;
		}
		
	}
	
	/// <summary>
	/// Each option buys exactly one play of its bound type; the outcome arrives in
	/// OnPurchaseComplete.
	/// </summary>
	public void Option1Pressed()
	{
		GameActions.StoreActions.PurchasePlayForAudible(1, option1Type, OnPurchaseComplete);
	}
	
	public void Option2Pressed()
	{
		GameActions.StoreActions.PurchasePlayForAudible(1, option2Type, OnPurchaseComplete);
	}
	
	public void Option3Pressed()
	{
		GameActions.StoreActions.PurchasePlayForAudible(1, option3Type, OnPurchaseComplete);
	}

	/// <summary>
	/// On success, the play type echoed back by the purchase is handed to the audible callback and
	/// the dialog closes. On failure, the store path runs only if a store callback exists;
	/// otherwise the dialog stays open.
	/// </summary>
	void OnPurchaseComplete(EOffensivePlayType play, bool success)
	{
		if(success)
		{
			_audibleAction(play);
			Close();
		}
		else if(_storeButtonPressedAction != null)
		{
			StoreAction();
		}
	}
	
	/// <summary>
	/// The done callback is optional; the dialog closes either way.
	/// </summary>
	public void DoneAction()
	{
		if(_userDoneAction != null)
		{
			_userDoneAction();
		}
		
		Close();
	}
}
