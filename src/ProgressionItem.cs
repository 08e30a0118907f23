/*
 * Draws the player's division progress card: the name, the current and next division names and
 * icons, a wins counter, a bar scaled by wins toward the playoffs, and a star rating for the
 * starting lineup. Set reads the division table from the app configuration and the rank and wins
 * from the user data. An active "RookieUseQuickBonusGame" A/B test can replace the playoff win
 * target. Update rewrites the name label every frame, and Set stores the callback that
 * OnClickAction invokes.
 */
using UnityEngine;
using System;
using GameServer;

public class ProgressionItem : MonoBehaviour {

    public UILabel NameLabel;
    public UILabel RankLabel;
    public UILabel WinsTextLabel;
    public UILabel NextRankLabel;
    public UILabel PlayoffsLabel;
    public UISprite RankIcon;
    public UISprite RankIconNext;
    public GameObject progressBarForeground;
    public GameObject progressBarBackground;
    public StarRating starRating;

    private Action _action;
    
    public void Update() {
        UserData userData = AppManager.Instance.UserData;

        if (NameLabel != null && userData != null) {
            NameLabel.text = userData.Name.ToUpper();
        }
    }

    public void Set(Action action) {
        UserData userData = AppManager.Instance.UserData;
        // Non-null only when the user is in that test; the test's ID then selects a per-division
        // override.
        ABTest abTest = AppManager.Instance.ABTestManager.CheckUserForActiveTestUsingName("RookieUseQuickBonusGame");

        ProgressionDivision currentDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(userData.UserProgressionData.DivisionRank);
        ProgressionDivision nextDivision = null;
        // Starts from the division's own target and is replaced only when the test exists and the
        // division has matching info, so the label and the bar always use the same target.
        int winsToReachPlayoffs = currentDivision.WinsToReachPlayoffs;
        if (abTest != null)
        {
            ProgressionABInfo desiredProgressionInfo = currentDivision.GetProgressionInfoByID(abTest.TestID);
            if(desiredProgressionInfo != null)
            {
                winsToReachPlayoffs = desiredProgressionInfo.WinsToReachPlayoffsOverride;
            }
        }
        // At the top rank no next division is looked up, so nextDivision stays null and the
        // next-rank label is cleared.
        if (userData.UserProgressionData.DivisionRank < AppManager.Instance.Configuration.ProgressionDivisions.getMaxDivisionRank()) {
             nextDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(userData.UserProgressionData.DivisionRank + 1);
        }

        if (NameLabel != null) {
            NameLabel.text = userData.Name.ToUpper();
        }

        if (RankLabel != null) {
            RankLabel.text = Zenmetor.Localization.Strings.GetString(currentDivision.Name);
        }

        if (WinsTextLabel != null) {
            WinsTextLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("WINS: {0} of {1}"), userData.UserProgressionData.DivisionWins, winsToReachPlayoffs);
        }

        if (NextRankLabel != null) {
            if (nextDivision == null) {
                NextRankLabel.text = string.Empty;
            } else {
                NextRankLabel.text = Zenmetor.Localization.Strings.GetString(nextDivision.Name);
            }
        }

        if (PlayoffsLabel != null) {
			PlayoffsLabel.text = Zenmetor.Localization.Strings.GetString("PLAYOFFS");
		}

		// -1 stands for "no next division"; the lookup below is then expected to find nothing,
		// which hides the next icon.
		int rankNextID = nextDivision == null ? -1 : nextDivision.RankID;
        
        if (RankIcon != null) {
            RankIcon.spriteName = currentDivision.IconName;
        }

        if (RankIconNext != null) {
            nextDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(rankNextID);
            if (nextDivision != null) {
                RankIconNext.spriteName = nextDivision.IconName;
            } else {
                RankIconNext.gameObject.SetActive(false);
            }
        }

        if (progressBarBackground != null) {
            progressBarBackground.SetActive(true);
        }

        if (progressBarForeground != null) {
            Vector3 vScale = progressBarBackground.transform.localScale;
            Vector3 newScale;
            // The width is the fraction of wins toward the target times the background width. For
            // example, 3 wins of 10 with a background x scale of 200 gives 60. The float cast
            // keeps the fraction from truncating to 0.
            newScale.x = (float)userData.UserProgressionData.DivisionWins / winsToReachPlayoffs * vScale.x;
            newScale.y = vScale.y;
            newScale.z = vScale.z;
            progressBarForeground.transform.localScale = newScale;
            progressBarForeground.SetActive(true);
        }

        // Zero wins hides the foreground entirely instead of drawing a zero-width bar.
        if (userData.UserProgressionData.DivisionWins == 0) {
            progressBarForeground.SetActive(false);
        } else {
            progressBarForeground.SetActive(true);
        }

	    _action = action;

        if (starRating != null) {
            starRating.Set(AppManager.Instance.UserData.RosterData.GetAverageStarRatingForStartingLineup());
        }
    }
    
    public void OnClickAction() {
		if(_action != null) {
            _action();
		}
    }
}
