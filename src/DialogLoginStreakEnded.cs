/*
 * Shows a localized notice that a login streak broke on a given day, with the reward that was lost
 * and a live countdown until the next bonus can be collected. Setup fills the labels and
 * subscribes the caller's callback to OnClose, while Update recomputes the countdown every frame
 * through SetWhenLabelTextIncludingClock.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogLoginStreakEnded : UIDialog 
{
	#region Public Members

	public UILabel HeaderLabel;
	public UILabel DescriptionLabel;
	public UILabel MissedOutLabel;
	public UILabel DayNumberLabel;
	public UILabel MissedLabel;
	public UILabel StartAgainLabel;
	public UILabel WhenLabel;
	public UILabel okButtonLabel;

	#endregion
	
	#region Public Methods

	public void Setup (int iDayMissed, string strRewardText, Action _okChoiceAction)
	{
		// Adding to OnClose means each call to Setup subscribes the callback once more, so calling
		// Setup twice makes it run twice on close.
		OnClose += _okChoiceAction;
		
		if (HeaderLabel != null)
		{
			HeaderLabel.text = Strings.GetString("LOGIN STREAK ENDED");
		}
		
		if (DescriptionLabel != null)
		{
			DescriptionLabel.text = Strings.GetString("You missed a day and your login streak has ended");
		}

		if (MissedOutLabel != null)
			MissedOutLabel.text = string.Format (Strings.GetString("You missed out on {0}!"), strRewardText);
		if (DayNumberLabel != null)
			DayNumberLabel.text = string.Format (Strings.GetString("Day {0}"), iDayMissed);
		if (MissedLabel != null)
			MissedLabel.text = Strings.GetString("MISSED");
		
		if (StartAgainLabel != null)
		{
			StartAgainLabel.text = Strings.GetString("Login Tomorrow to Earn First Day Bonus");
		}
		
		if (WhenLabel != null)
		{
			WhenLabel.text = SetWhenLabelTextIncludingClock();
		}
		
		if (okButtonLabel != null)
		{
			okButtonLabel.text = Strings.GetString("OK");
		}
	}
	
	public void OKChoiceAction ()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();

		Close();
	}
	
	public string SetWhenLabelTextIncludingClock () 
	{
		string v_StringText = null;
		
		// check DateTime of when they login again, to figure out how much time is left.
		TimeSpan v_TimeRemaining = AppManager.Instance.UserData.MiscUserData.LoginBonusStartTime.AddDays(1) - AppManager.Instance.CurrentDateTime();
		// Once the deadline has passed, the label is blanked instead of showing a zero or negative
		// time.
		if (v_TimeRemaining > TimeSpan.Zero)
		{
			v_StringText = string.Format (Strings.GetString("Collect in {0}"), Helpers.StringUtils.GetTimeRemainingLabel(v_TimeRemaining));
		}
		else
		{
			v_StringText = string.Empty;
		}

		// return the string based on number of time left
		return v_StringText;
	}
	
	void Update () 
	{
		if (WhenLabel != null)
		{
			WhenLabel.text = SetWhenLabelTextIncludingClock();
		}
	}

	#endregion
}
