/*
 * Shows the onside kick outcome by turning on the success or the failure panel and setting its
 * localized message; the dismiss callback is added to OnClose.
 */
using System;
using UnityEngine;

public class DialogOnsideKickResults : UIDialog
{
	
	public GameObject PositiveOutcomeRoot;
	public GameObject NegaviveOutcomeRoot;
	
	public UILabel PositiveTextLabel;
	public UILabel NegativeTextLabel;
	
	public void Init(GameData activeGame, OnsideKickInfo kickInfo, Action dismissCallback)
	{

		this.OnClose += dismissCallback;
		
		// Each panel is checked for null on its own, and each message label is set only when its
		// panel exists.
		if (kickInfo.bSucceeded)
		{
			// Show success item
			if (PositiveOutcomeRoot != null)
			{
				PositiveOutcomeRoot.SetActive(true);	
				
				if( PositiveTextLabel != null )
					PositiveTextLabel.text = Zenmetor.Localization.Strings.GetString("WORKED! Your Team recovered the ball!");
				
			}
			
			if (NegaviveOutcomeRoot != null)
			{
				NegaviveOutcomeRoot.SetActive(false);
			}
		}
		else
		{
			// Show fail item
			if (PositiveOutcomeRoot != null)
			{
				PositiveOutcomeRoot.SetActive(false);
			}
			
			if (NegaviveOutcomeRoot != null)
			{
				NegaviveOutcomeRoot.SetActive(true);
				if( NegativeTextLabel != null )
					NegativeTextLabel.text = Zenmetor.Localization.Strings.GetString("Failed.  The other team has recovered.");
			}
		}
	}
}
