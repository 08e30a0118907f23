/*
 * Fills a league-update dialog's labels with localized text chosen by priority: a completed league
 * first, then results from a non-empty list of road games, then a league close to expiring, and
 * otherwise a default standing message. GoToLeagueAction then hands control to the shell's leagues
 * screen and closes the dialog. Every label write is skipped when that label is not assigned.
 */
using System.Collections.Generic;
using Zenmetor.Localization;

public class DialogLeagueUpdate : UIDialog
{
	#region Public Members

	public UILabel titleLabel;
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel buttonLabel;

	#endregion

	#region Public Methods

	/// <summary>
	/// Only one message pair is shown: bComplete takes precedence over lgpdList, which takes
	/// precedence over bTimeRunningOut, and strOppName is read only when the list holds exactly one
	/// game.
	/// </summary>
	public void Set (bool bComplete, List<LeagueGameProgressionData> lgpdList, string strOppName, bool bTimeRunningOut)
	{
		if (titleLabel != null)
		{
			titleLabel.text = Strings.GetString("LEAGUE UPDATE");
		}

		if (bComplete)
		{
			if (text1Label != null)
			{
				text1Label.text = Strings.GetString("A League has completed!");
			}
			if (text2Label != null)
			{
				text2Label.text = Strings.GetString("See if you have earned a reward!");
			}
		}
		else if (lgpdList != null && lgpdList.Count > 0)
		{
			if (lgpdList.Count == 1)
			{
				if (text1Label != null)
				{
					text1Label.text = Strings.GetString("Your team played a road game!");
				}
				if (text2Label != null)
				{
					if (lgpdList[0].UserFinalScore > lgpdList[0].OpponentFinalScore)
					{
						text2Label.text = string.Format (Strings.GetString("{0} won, {1} - {2}"), strOppName, lgpdList[0].UserFinalScore, lgpdList[0].OpponentFinalScore);
					}
					else
					{
						text2Label.text = string.Format (Strings.GetString("You beat {0}, {1} - {2}"), strOppName, lgpdList[0].OpponentFinalScore, lgpdList[0].UserFinalScore);
					}
				}
			}
			else   // more than one road game
			{
				// Tallies each game by comparing final scores; a tie is not greater, so it lands
				// in the else branch and counts toward iLost. For example, user-first scores 3-1,
				// 2-2 and 0-4 give iWon 1 and iLost 2.
				int iLost = 0;
				int iWon = 0;
				
				foreach (LeagueGameProgressionData lgpd in lgpdList)
				{
					if (lgpd.UserFinalScore > lgpd.OpponentFinalScore)
					{
						iWon++;
					}
					else
					{
						iLost++;
					}
				}
				
				if (text1Label != null)
				{
					// iLost + iWon always equals lgpdList.Count, since every game increments
					// exactly one of the two counters.
					text1Label.text = string.Format (Strings.GetString("Your team played {0} road games!"), (iLost + iWon));
				}
				if (text2Label != null)
				{
					if (iWon == 0)
					{
						text2Label.text = string.Format (Strings.GetString("You got {0} Wins!"), iLost);
					}
					else if (iLost == 0)
					{
						text2Label.text = string.Format (Strings.GetString("You got {0} Losses"), iWon);
					}
					else
					{
						text2Label.text = string.Format (Strings.GetString("You Won {0} and Lost {1}"), iLost, iWon);
					}
				}
			}
		}
		else if (bTimeRunningOut)
		{
			if (text1Label != null)
			{
				text1Label.text = Strings.GetString("Your League has almost expired!");
			}
			if (text2Label != null)
			{
				text2Label.text = Strings.GetString("Play remaining games now to avoid forfeits!");
			}
		}
		else // default data to show
		{
			if (text1Label != null)
			{
				text1Label.text = Strings.GetString("League Play continues");
			}
			if (text2Label != null)
			{
				text2Label.text = Strings.GetString("See your current standing!");
			}
		}
		
		if (buttonLabel != null)
		{
			buttonLabel.text = Strings.GetString("VIEW LEAGUES");
		}
	}
	
	public void GoToLeagueAction ()
	{
		// The shell is asked to show leagues before Close runs, so the dialog is still open when
		// that request is made.
		ShellManager.Instance.CompeteLeaguesPressed ();
		Close ();
	}
	
	#endregion
}
