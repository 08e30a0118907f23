/*
 * Offers a choice between a short and a full game, showing each as either unlocked or locked with
 * a reason. Setup fills the text, stores both callbacks and toggles the locked and unlocked
 * objects from the two allow flags. The click handlers then run the stored callback and dismiss
 * through the controller.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChooseGameLength : UIDialog 
{
	// UI - Information
	public UILabel titleLabel;
	public UILabel shortLabel;
	public UILabel fullLabel;
	public UILabel shortDescriptionLabel;
	public UILabel fullDescriptionLabel;
	
	// UI - Locked Status
	public UILabel shortLockedMessageLabel;
	public UILabel fullLockedMessageLabel;

	
	// Actions
	private Action choiceShortAction;
	private Action choiceFullAction;
	
	// UI - Panels
	public GameObject choiceShort;
	public GameObject choiceFull;
	public GameObject fullLockedObject;
	public GameObject fullUnlockedObject;
	public GameObject shortLockedObject;
	public GameObject shortUnlockedObject;

	
	/// <summary>
	/// Each UI reference is null-checked, so a prefab missing some of them still sets up the rest.
	/// </summary>
	public void Setup( bool bAllowShort, bool bAllowFull, Action _choiceShortAction, Action _choiceFullAction  )
	{
		// Informational Text
		if( titleLabel != null ) titleLabel.text = Strings.GetString("Choose Game Length");
		if( shortLabel != null ) shortLabel.text = Strings.GetString("SHORT");
		if( fullLabel != null ) fullLabel.text = Strings.GetString("FULL");
		
		if( shortDescriptionLabel != null ) shortDescriptionLabel.text = Strings.GetString("Jump to the 6th Inning!");
		if( fullDescriptionLabel != null ) fullDescriptionLabel.text = Strings.GetString("A Regulation 9 Inning Game!");
		
		// Setup
		choiceShortAction			= _choiceShortAction;
		choiceFullAction			= _choiceFullAction;
		// Both choice panels are shown whatever the flags; locking is expressed only through the
		// locked and unlocked child objects.
		if( choiceShort != null )	choiceShort.SetActive( true );
		if( choiceFull != null )	choiceFull.SetActive( true );
		
		// Full Game
		if( fullLockedObject != null )
		{
			fullLockedObject.SetActive( !bAllowFull );
			
			if( fullLockedMessageLabel != null )
			{
				if( !bAllowFull )
				{
					// The lock reason depends on DivisionWins: with at least one division win the
					// player is pointed at the rookie playoffs, and with zero wins at winning
					// games.
					if(AppManager.Instance.UserData.UserProgressionData.DivisionWins > 0)
						fullLockedMessageLabel.text = Strings.GetString("Win Rookie Playoffs to Unlock Full Games");
					else
						fullLockedMessageLabel.text = Strings.GetString("Win Games to Unlock Full Games");
				}
				else
				{
					// When the full game is allowed, the lock label is emptied so it shows no
					// reason.
					fullLockedMessageLabel.text = string.Empty;
				}
			}
		}		

		if( fullUnlockedObject != null ) fullUnlockedObject.SetActive( bAllowFull );
		
		// Short Game
		if( shortLockedObject != null )
		{
			shortLockedObject.SetActive( !bAllowShort );
			
			if( shortLockedMessageLabel != null )
			{
				if( !bAllowShort )
				{
					// The short game locks only with this single playoff reason.
					shortLockedMessageLabel.text = Strings.GetString("Playoff Games are always Full Games");
				}
				else
				{
					shortLockedMessageLabel.text = string.Empty;
				}
			}
		}
		if( shortUnlockedObject != null ) shortUnlockedObject.SetActive( bAllowShort );		

	}
	
	// UI - Click Events
	public void ChoiceShortAction()
	{
		// The stored callback runs before dismissal. The controller is dismissed only when the
		// controller reference tests true.
		if( choiceShortAction != null ) choiceShortAction();
		if( controller )
		{
			controller.Dismiss();
		}
	}
	
	public void ChoiceFullAction()
	{
		if( choiceFullAction != null ) choiceFullAction();
		if( controller )
		{
			controller.Dismiss();
		}
	}
}
