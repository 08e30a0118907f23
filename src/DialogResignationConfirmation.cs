/*
 * Asks the user to confirm resigning a game and then carries out the resignation over the network.
 * Setup fills in the warning text. YesAction sends the resign request and closes the dialog at
 * once. ResignCallback continues once the server answers: on success it first deletes the game if
 * the game is flagged for deletion, and then FinalizeResignationFlow hides the progress popup and
 * exits to the main menu. A failure at either step shows a retry popup that resumes the flow at
 * that step.
 */
using UnityEngine;

public class DialogResignationConfirmation : UIDialog
{
	public UILabel textLabelInfo = null;

	public UILabel textLabelConfirmation = null;
	
	/// <summary>
	/// Kept from Setup because both the resign request and the later deletion act on this game
	/// after the dialog has closed.
	/// </summary>
	private GameData activeGame = null;

	//-------------------------------------------------------------------------------------------------	
	public void Setup(GameData activeGame)
	{
		this.activeGame = activeGame;

    if (textLabelInfo != null)
    {
      // When a penalty applies, the wording depends on the matchup type read from AppManager's
      // active game. Any matchup other than the three named ones gets the division-win warning.
      bool penaltyApplies = GameManager.WouldCurrentUserGetPenaltyIfHeResignedGame(activeGame);

      if (penaltyApplies == true)
      {
        if(AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation ) {
          //We are in tournament
          textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will eliminate you from the Tournament!");
        }else if(AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation ) {
          //We are in League
          textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will result in you losing this League Game");
        }else if(AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation ) {
          //We are in prime event
          textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will result in you losing this Prime Event Game");
        } else {
        //we are in a competitve match
          textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning while losing will cost you a Division Win!");
        }
        textLabelInfo.color = UnityEngine.Color.red;
        // textLabelConfirmation is written without a null check, so it must be assigned whenever
        // textLabelInfo is.
        textLabelConfirmation.text = Zenmetor.Localization.Strings.GetString("Are you sure you want to do this?");
      }
      else
      {
        textLabelInfo.text = Zenmetor.Localization.Strings.GetString("End this game now...");
        textLabelConfirmation.text = Zenmetor.Localization.Strings.GetString("Are you sure?");
      }
    }
	}

	//-------------------------------------------------------------------------------------------------	
	public void YesAction()
	{
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    // The dialog closes right after the request is sent, and the progress popup stays up until
    // FinalizeResignationFlow hides it.
    HUDController.Instance.ResignFromGame(activeGame, ResignCallback);
		Close();
	}

	//-------------------------------------------------------------------------------------------------	
	public void NoAction()
	{
		Close();
	}

  //-------------------------------------------------------------------------------------------------
  public void ResignCallback(GameServer.ResponseStatus responseStatus)
  {
    if(responseStatus == GameServer.ResponseStatus.NO_ERROR)
    {
      if(activeGame.GameShouldBeDeleted)
      {
        Persistence.Game.DeleteGame(activeGame.ID, OnGameDeletedCallback);
      }
      else
      {
        FinalizeResignationFlow();
      }
    }
    else
    {
      // The retry calls YesAction again, which shows progress and sends the resign request anew.
      NetworkPopupsManager.Instance.ShowNetworkRetry(YesAction);
    }
  }
  
  //-------------------------------------------------------------------------------------------------
  private void OnGameDeletedCallback(GameServer.ResponseStatus responseStatus, string gameID)
  {
    if(responseStatus == GameServer.ResponseStatus.NO_ERROR)
    {
      FinalizeResignationFlow();
    }
    else
    {
      // A failed delete offers a retry, which feeds a successful resign back in, so the deletion
      // is sent again; the exit to menu only follows a successful delete.
      NetworkPopupsManager.Instance.ShowNetworkRetry(() => ResignCallback(GameServer.ResponseStatus.NO_ERROR));
    }
  }
  
  //-------------------------------------------------------------------------------------------------
  private void FinalizeResignationFlow()
  {
    HUDController.Instance.HideNetworkProgress();
    HUDController.Instance.ExitToMainMenu();
  }
}
