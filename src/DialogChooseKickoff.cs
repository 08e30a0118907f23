/*
 * Kickoff picker: Init keeps the callback and fills the scoreboard. StandardPressed reports false
 * and OnsidePressed reports true through the callback, when set, before closing the dialog, while
 * ExitToMainMenu defers to GameplayManager.
 */
using UnityEngine;
using System;

/// <summary>
/// This dialog permits the player to choose a kickoff type.
/// </summary>
public class DialogChooseKickoff : UIDialog
{
    public ScoreBoard	Scoreboard;

    /// <summary>
    /// Receives true for an onside kick and false for a standard one.
    /// </summary>
    private Action<bool> callback;

    #region Public Methods

    public void Init( GameData activeGame, Action<bool> kickoffSelectedCallback )
    {
     	callback = kickoffSelectedCallback;

        // Update the scoreboard
        if( Scoreboard != null )
        {
	        Scoreboard.Set( activeGame );
	    }
    }

    #endregion

    #region UI Callbacks

    public void StandardPressed()
    {
        if( callback != null)
	        callback(false);
        Close();
    }
    public void OnsidePressed()
    {
        if( callback != null)
	        callback(true);
        Close();
    }
    public void ExitToMainMenu()
    {
        GameplayManager.Instance.ExitToMainMenu();
    }
    #endregion
}
