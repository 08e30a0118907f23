/*
 * Offensive strategy picker built like the defensive one. Init stores the callback, hides the exit
 * button and raises a BackKeyManager flag in college overtime, fills the scoreboard and sets three
 * labels, skipping unassigned references. Each button handler forwards its EOffensiveStrategy
 * value to the callback when present, then closes the dialog; ExitToMainMenu goes to
 * GameplayManager without closing.
 */
using UnityEngine;
using System;

public class DialogChooseOffensiveStrategy : UIDialog
{
    public ScoreBoard	Scoreboard;
    public GameObject exitButton;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;

    private Action<EOffensiveStrategy>	callback;

    #region Public Methods

    public void Init( GameData activeGame, string str1, string str2, string str3, Action<EOffensiveStrategy> strategyCallback )
    {
     	callback = strategyCallback;

        // The exit button check wraps the matchup test, so the college overtime flag is raised
        // only when an exit button is assigned; with none, BackKeyManager is left untouched.
        if (exitButton != null) {
            if (activeGame.Matchup == MatchType.CollegeOT) {
                BackKeyManager.Instance.isBlitzChooseOffensive = true;
                exitButton.SetActive(false);
            } else {
                exitButton.SetActive(true);
            }
        }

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

    /// <summary>
    /// Like every handler here, the callback runs before Close is called.
    /// </summary>
    public void ConservativePressed()
    {
        if( callback != null) {
            callback(EOffensiveStrategy.Conservative);
        }
        Close();
    }
    public void RunFirstPressed()
    {
        if( callback != null){
            callback(EOffensiveStrategy.RunFirst);
        }
        Close();
    }
    public void BalancedPressed()
    {
        if( callback != null) {
            callback(EOffensiveStrategy.Balanced);
        }
        Close();
    }
    public void PassFirstPressed()
    {
        if( callback != null) {
            callback(EOffensiveStrategy.PassFirst);
        }
        Close();
    }
    public void AggressivePressed()
    {
        if( callback != null) {
            callback(EOffensiveStrategy.Aggressive);
        }
        Close();
    }
    public void VaryPressed()
    {
        if( callback != null) {
            callback(EOffensiveStrategy.Vary);
        }
        Close();
    }
    public void ExitToMainMenu()
    {
        GameplayManager.Instance.ExitToMainMenu();
    }
    #endregion
}
