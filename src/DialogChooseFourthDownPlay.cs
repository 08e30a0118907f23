/*
 * Lets the player choose among punt, field goal, long field goal, go-for-it and regular play
 * options. Init stores a two-flag callback, sets up the exit button for college overtime, fills
 * the scoreboard and picks a headline. It then shows or hides each option root from its allowed
 * flag and fills three description labels per button from the punt and field goal strings. The
 * button handlers report the choice as a pair of booleans, call back before closing, and
 * ExitToMainMenu defers to GameplayManager.
 */
using UnityEngine;
using System;

public class DialogChooseFourthDownPlay : UIDialog
{
    public GameObject ExitButton;
	public GameObject PuntRoot;
	public GameObject GoForItRoot;
	public GameObject RegularPlayRoot;
	public GameObject FieldGoalRoot;
	public GameObject LongFieldGoalRoot;
    public ScoreBoard	Scoreboard;
    public UILabel		TextLabel;
	public UILabel		label1Button1;
	public UILabel		label2Button1;
	public UILabel		label3Button1;
	public UILabel		label1Button2;
	public UILabel		label2Button2;
	public UILabel		label3Button2;
	public UILabel		label1Button3;
	public UILabel		label2Button3;
	public UILabel		label3Button3;

    /// <summary>
    /// First flag is true for a field goal and second is true for a punt; (false, false) means a
    /// regular play.
    /// </summary>
    private Action< bool, bool> callback;

    #region Public Methods

    public void Init( GameData activeGame, bool bPuntAllowed, bool bGoForItAllowed, bool bRegularPlayAllowed, bool bFieldGoalAllowed, bool bLongFieldGoalAllowed, string strLabel1FG, string strLabel2FG, string strLabel3FG, string strLabel1Punt, string strLabel2Punt, string strLabel3Punt, Action< bool, bool> chosenCallback)
    {
        // In college overtime the exit button is hidden and a BackKeyManager flag is raised; in
        // every other matchup the button is shown and the flag is not touched here.
        if (activeGame.Matchup == MatchType.CollegeOT) {
            BackKeyManager.Instance.isBlitzChooseFourthDownPlay = true;
            ExitButton.SetActive(false);
        } else {
            ExitButton.SetActive(true);
        }
        callback = chosenCallback;

        // Update the scoreboard
        if( Scoreboard != null )
	        Scoreboard.Set( activeGame );

        // Update the label based on the down
        if( TextLabel != null )
        {
            string labelText;
            // The checks run in priority order: fourth down, then college overtime, then quarter
            // above 4, then low clock. For example, third down in quarter 5 of a non-college game
            // shows "OVERTIME!", but fourth down in that same quarter shows "FOURTH DOWN!".
            if( activeGame.Scoreboard.iDown == 4 )
            {
                labelText = Zenmetor.Localization.Strings.GetString("FOURTH DOWN!");
            }
            else {
                if (activeGame.Matchup == MatchType.CollegeOT) {
                    labelText = Zenmetor.Localization.Strings.GetString("ANY SCORE WINS!");
                } else {
                    if (activeGame.Scoreboard.iQuarter > 4) {
                        labelText = Zenmetor.Localization.Strings.GetString("OVERTIME!");
                    } else {
                        // Minutes are whole numbers, so this is true only when zero full minutes
                        // remain.
                        if (activeGame.Scoreboard.iMinutesLeft < 1) {
                            labelText = Zenmetor.Localization.Strings.GetString("CLOCK LOW!");
                        } else {
                            labelText = Zenmetor.Localization.Strings.GetString("CHOOSE!");
                        }
                    }
                }
            }
            TextLabel.text = labelText;
        }

		// Each option root below follows its own allowed flag; a root left unassigned is skipped.
		if (PuntRoot != null)
		{
			if (bPuntAllowed) {
				PuntRoot.SetActive(true);
			} else {
				PuntRoot.SetActive(false);
			}
		}

		if (GoForItRoot != null)
		{
			if (bGoForItAllowed) {
				GoForItRoot.SetActive(true);
			} else {
				GoForItRoot.SetActive(false);
			}
		}

		if (RegularPlayRoot != null)
		{
			if (bRegularPlayAllowed) {
				RegularPlayRoot.SetActive(true);
			} else {
				RegularPlayRoot.SetActive(false);
			}
		}

		if (FieldGoalRoot != null)
		{
			if (bFieldGoalAllowed) {
				FieldGoalRoot.SetActive(true);
			} else {
				FieldGoalRoot.SetActive(false);
			}
		}

		if (LongFieldGoalRoot != null)
		{
			if (bLongFieldGoalAllowed) {
				LongFieldGoalRoot.SetActive(true);
			} else {
				LongFieldGoalRoot.SetActive(false);
			}
		}

		// Update description label 1
		if (label1Button1 != null)
		{
			// The first button's labels use the punt text when punting is allowed, even if a field
			// goal is also allowed, then the field goal text, else they are blank.
			if (bPuntAllowed) {
				label1Button1.text = strLabel1Punt;
			} else if (bFieldGoalAllowed) {
				label1Button1.text = strLabel1FG;
			} else {
				label1Button1.text = string.Empty;
			}
		}

		// Update description label 2
		if (label2Button1 != null)
		{
			if (bPuntAllowed) {
				label2Button1.text = strLabel2Punt;
			} else if (bFieldGoalAllowed) {
				label2Button1.text = strLabel2FG;
			} else {
				label2Button1.text = string.Empty;
			}
		}

		// Update description label 3
		if (label3Button1 != null)
		{
			if (bPuntAllowed) {
				label3Button1.text = strLabel3Punt;
			} else if (bFieldGoalAllowed) {
				label3Button1.text = strLabel3FG;
			} else {
				label3Button1.text = string.Empty;
			}
		}

		// Update description label 4
		if (label1Button2 != null)
		{
			// The second button's three labels are always cleared, whatever is allowed.
			label1Button2.text = string.Empty;
		}

		// Update description label 5
		if (label2Button2 != null)
		{
			label2Button2.text = string.Empty;
		}

		// Update description label 6
		if (label3Button2 != null)
		{
			label3Button2.text = string.Empty;
		}

		// Update description label 1
		if (label1Button3 != null)
		{
			// The third button reuses the same field goal strings as the first, but only when a
			// long field goal is allowed.
			if (bLongFieldGoalAllowed)
			{
				label1Button3.text = strLabel1FG;
			}
			else
			{
				label1Button3.text = string.Empty;
			}
		}

		// Update description label 2
		if (label2Button3 != null)
		{
			if (bLongFieldGoalAllowed)
			{
				label2Button3.text = strLabel2FG;
			}
			else
			{
				label2Button3.text = string.Empty;
			}
		}

		// Update description label 3
		if (label3Button3 != null)
		{
			if (bLongFieldGoalAllowed)
			{
				label3Button3.text = strLabel3FG;
			}
			else
			{
				label3Button3.text = string.Empty;
			}
		}

    }
    #endregion

    #region UI Callbacks
	/// <summary>
	/// Reports (false, true), the punt choice.
	/// </summary>
	public void PuntPressed()
	{
		if (callback != null)
		{
			callback(false, true);
		}
		Close();
	}

	public void RegularPlayPressed()
	{
		if (callback != null)
		{
			callback(false, false);
		}
		Close();
	}

    /// <summary>
    /// Reports (true, false), the field goal choice.
    /// </summary>
    public void FieldGoalPressed()
    {
        if( callback != null)
        {
            callback(true, false);
        }
        Close();
    }

    public void ExitToMainMenu()
    {
        GameplayManager.Instance.ExitToMainMenu();
    }
    #endregion
}
