/*
 * Shows the opponent's turn in a live game, with the scoreboard and the latest play from the drive
 * recap. Init turns the back-key blitz mode on and fills the labels. UpdateOpponenTurnInfo
 * refreshes the latest play, and once it is the user's turn or the game is complete it closes the
 * dialog, which turns blitz mode off.
 */
using UnityEngine;

public class DialogOpponentTurnLiveGame : UIDialog {
	
	public ScoreBoard Scoreboard = null;
	public LastDriveItem lastDrive = null;
	public UILabel descriptionLabel = null;
	public UILabel playLabel = null;
	
	private DriveRecapLogEntry driveRecapLogEntry = null;
	
	private bool LeftToRight = false;
	
	public void Init(GameData activeGame)
	{
		BackKeyManager.Instance.isBlitzMode = true;
		
		if (Scoreboard != null)
		{
			Scoreboard.Set(activeGame);
		}
		driveRecapLogEntry = activeGame.GetDriveRecapLogEntryToDisplay(true);
		if(driveRecapLogEntry != null)
		{
			
			// The last play of the recap is shown only when it has at least one event; otherwise
			// the play row is hidden.
			if(driveRecapLogEntry.Plays.Count > 0)
			{
				if(driveRecapLogEntry.Plays[driveRecapLogEntry.Plays.Count-1].Events.Count > 0)
				{
					LeftToRight = driveRecapLogEntry.ShouldVisualsForDriveGoLeftToRight(activeGame);
				
					if (lastDrive != null)
					{
						lastDrive.gameObject.SetActive(true);
						UpdateRowItem(driveRecapLogEntry.Plays[driveRecapLogEntry.Plays.Count-1]);
					}
				}
				else
				{
					if(lastDrive != null)
						lastDrive.gameObject.SetActive(false);
				}
			}
			else
			{
				if(lastDrive != null)
					lastDrive.gameObject.SetActive(false);
			}
		}
		else
		{
			if(lastDrive != null)
				lastDrive.gameObject.SetActive(false);
		}
		if( descriptionLabel != null)
		{
			descriptionLabel.text = Zenmetor.Localization.Strings.GetString("OPPONENT TURN IN PROGRESS");
		}
		
		if(playLabel != null )
		{
			playLabel.text = Zenmetor.Localization.Strings.GetString("Most Recent Play Result");
		}
	}
	
	public void UpdateOpponenTurnInfo(GameData activeGame)
	{
		if(activeGame.IsYourTurn() || activeGame.Complete)
		{
			Close();
			return;
		}
		// Unlike Init, a recap without a usable play leaves the row as it was instead of hiding
		// it.
		driveRecapLogEntry = activeGame.GetDriveRecapLogEntryToDisplay(true);
		if(driveRecapLogEntry != null && driveRecapLogEntry.Plays != null && driveRecapLogEntry.Plays.Count > 0 && driveRecapLogEntry.Plays[driveRecapLogEntry.Plays.Count-1].Events.Count > 0 )
		{
			LeftToRight = driveRecapLogEntry.ShouldVisualsForDriveGoLeftToRight(activeGame);
			if (lastDrive != null)
				lastDrive.gameObject.SetActive(true);
			
			UpdateRowItem(driveRecapLogEntry.Plays[driveRecapLogEntry.Plays.Count-1]);
		}
	}
	
	private void UpdateRowItem(DriveRecapLogEntry.PlayLogEntry playLogEntry) 
	{
		if( lastDrive != null )
		{					
			lastDrive.Set(playLogEntry, LeftToRight);
		}
	}
	
	/// <summary>
	/// Turns blitz mode back off after the base close, undoing the setting made in Init.
	/// </summary>
	private void Close()
	{
		base.Close();
		BackKeyManager.Instance.isBlitzMode =false;
	}
}
