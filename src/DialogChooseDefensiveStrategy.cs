/*
 * Shows a defensive strategy picker. Init stores the caller's callback, fills the scoreboard from
 * the game and sets the three text labels, skipping any reference left unassigned. Each button
 * handler passes its own EDefensiveStrategy value to the stored callback, if one was given, and
 * then closes the dialog, so the callback always runs before Close. ExitToMainMenu hands off to
 * the GameplayManager singleton without calling back or closing.
 */
using UnityEngine;
using System;

public class DialogChooseDefensiveStrategy : UIDialog
{
    public ScoreBoard	Scoreboard;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;

    /// <summary>
    /// Set only by Init; if Init was never called or was given null, the buttons just close the
    /// dialog without reporting a choice.
    /// </summary>
    private Action<EDefensiveStrategy>	callback;

    #region Public Methods

    public void Init( GameData activeGame, string str1, string str2, string str3, Action<EDefensiveStrategy> strategyCallback )
    {
     	callback = strategyCallback;

        if (Scoreboard != null)
        {
	        Scoreboard.Set( activeGame );
        }

        if (label1 != null)
           label1.text = str1;
        if (label2 != null)
           label2.text = str2;
        if (label3 != null)
           label3.text = str3;
    }

    #endregion

    #region UI Callbacks

    public void LookRunPressed()
    {
        if( callback != null)
        {
	        callback(EDefensiveStrategy.LookRun);
        }
        Close();
    }
    public void LookPassPressed()
    {
        if( callback != null)
        {
	        callback(EDefensiveStrategy.LookPass);
        }
        Close();
    }
    public void BalancedPressed()
    {
        if( callback != null)
        {
	        callback(EDefensiveStrategy.Balanced);
        }
        Close();
    }
    public void BlitzOftenPressed()
    {
        if( callback != null)
        {
            callback(EDefensiveStrategy.BlitzOften);
        }
        Close();
    }
    public void PreventPressed()
    {
        if( callback != null)
        {
            callback(EDefensiveStrategy.Prevent);
        }
        Close();
    }
    public void VaryPressed()
    {
        if( callback != null)
        {
            callback(EDefensiveStrategy.Vary);
        }
        Close();
    }
    public void ExitToMainMenu()
    {
        GameplayManager.Instance.ExitToMainMenu();
    }
    #endregion
}
