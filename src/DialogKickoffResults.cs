/*
 * Fills the kickoff result dialog. A touchback shows only the touchback panel; any other kick
 * shows where the ball was caught and the yard line it was returned to. The dismiss callback is
 * added to OnClose, and the end-of-period info is set in both cases.
 */
using System;
using UnityEngine;

public class DialogKickoffResults : UIDialog
{
	
	public GameObject TouchbackRoot;
	public GameObject NoTouchbackRoot;
	public EndOfPeriodInfoItem EndOfPeriodInfoItem;
	
	public UILabel KickInfo1Label;
	public UILabel KickInfo2Label;
	
	public void Init(GameData activeGame, KickoffAndReturnInfo kickoffInfo, Action dismissCallback)
	{
		
		this.OnClose += dismissCallback;
		
		if (kickoffInfo.bTouchback)
		{
			if (TouchbackRoot != null)
			{
				TouchbackRoot.SetActive(true);
			}
			
			if (NoTouchbackRoot != null)
			{
				NoTouchbackRoot.SetActive(false);
			}
		}
		else
		{
			if (TouchbackRoot != null)
			{
				TouchbackRoot.SetActive(false);
			}
			
			if (NoTouchbackRoot != null)
			{
				NoTouchbackRoot.SetActive(true);
			}
			
			if(KickInfo1Label!=null)
			{
				string yardLineText = string.Empty;
				// A catch spot below 0 reads as the end zone, below 1 as the goal line, and
				// otherwise as the whole yard number; for example, 23.7 shows as 23.
				if(kickoffInfo.fKickoffCaughtLocation < 0.0f)
				{
					yardLineText = Zenmetor.Localization.Strings.GetString("End Zone").ToUpper();
				}
				else if(kickoffInfo.fKickoffCaughtLocation <  1.0f)
				{
					yardLineText = Zenmetor.Localization.Strings.GetString("Goal Line").ToUpper();
				}
				else
				{
					yardLineText = Mathf.FloorToInt(kickoffInfo.fKickoffCaughtLocation).ToString();
				}
				
				KickInfo1Label.text = string.Format(Zenmetor.Localization.Strings.GetString("Kick to the {0}").ToUpper(),yardLineText);
			}
			
			if(KickInfo2Label!=null)
			{
				int kickReturnYardLine = kickoffInfo.iEndOfPlayYardLine;
				// Yard lines past midfield are mirrored onto 0 to 50; for example, 65 shows as the
				// 35.
				if(kickReturnYardLine > 50)
				{
					kickReturnYardLine = 100 - kickReturnYardLine;
				}
				KickInfo2Label.text = string.Format(Zenmetor.Localization.Strings.GetString("Returned to the {0} yard line").ToUpper(),kickReturnYardLine);
			}
		}
		
		if(this.EndOfPeriodInfoItem!=null)
		{
			this.EndOfPeriodInfoItem.Set(kickoffInfo.endOfPeriodInfo);
		}
	}
}
