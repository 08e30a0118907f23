/*
 * Draws the playoff version of the progression card. Set shows the player's name, the current
 * division icon, and the next division's icon when one exists. Only while the user data marks the
 * player as in the playoffs does it fill the rank title and a series line. That line is built from
 * the division's wins needed and the current playoff record. Update rewrites the name every frame,
 * and Set stores the callback that OnClickAction invokes.
 */
using UnityEngine;
using System;
using GameServer;

public class ProgressionItemPlayoffs : MonoBehaviour {

    public UILabel Name;
    public UILabel Rank;
    public UILabel InfoText;
    public UISprite RankIcon;
    public UISprite RankIconNext;
    
    private Action _action;
    
    public void Update() {
        UserData userData = AppManager.Instance.UserData;

        if (Name != null) {
            Name.text = userData.Name.ToUpper();
        }
    }

    public void Set(Action action) {
        UserData userData = AppManager.Instance.UserData;
        ProgressionDivision currentDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(userData.UserProgressionData.DivisionRank);
        
        if (Name != null) {
            Name.text = userData.Name.ToUpper();
        }

        // Outside the playoffs the Rank and InfoText labels keep whatever text they already had.
        if (userData.UserProgressionData.CurrentlyInPlayoffs) {

            string templatePlayoffs = Zenmetor.Localization.Strings.GetString("{0} Playoffs");
            if (Rank != null) {
                Rank.text = String.Format(templatePlayoffs, Zenmetor.Localization.Strings.GetString(currentDivision.Name));
            }

            if (InfoText != null) {

                string rewards;
                if (currentDivision.WinsToCompletePlayoffs == 1) {
                    rewards = Zenmetor.Localization.Strings.GetString("One-Game Playoff");
                } else {
                    templatePlayoffs = Zenmetor.Localization.Strings.GetString("Best {0} of {1} Games");
                    // A series needing n wins lasts 2n - 1 games; for example, 3 wins to complete
                    // gives "Best 3 of 5 Games".
                    rewards = String.Format(templatePlayoffs, currentDivision.WinsToCompletePlayoffs, currentDivision.WinsToCompletePlayoffs * 2 - 1);
                }

                string scores;
                if (userData.UserProgressionData.PlayoffWins > userData.UserProgressionData.PlayoffLosses) {
                    templatePlayoffs = Zenmetor.Localization.Strings.GetString("You Lead, {0} - {1}");
                    scores = String.Format(templatePlayoffs, userData.UserProgressionData.PlayoffWins, userData.UserProgressionData.PlayoffLosses);
                } else if (userData.UserProgressionData.PlayoffWins < userData.UserProgressionData.PlayoffLosses) {
                    templatePlayoffs = Zenmetor.Localization.Strings.GetString("You Trail, {0} - {1}");
                    // When trailing, losses are passed first so the larger number leads; for
                    // example, 1 win and 2 losses prints 2 - 1.
                    scores = String.Format(templatePlayoffs, userData.UserProgressionData.PlayoffLosses, userData.UserProgressionData.PlayoffWins);
                } else if (userData.UserProgressionData.PlayoffWins > 0) {
                    // Reached only with equal wins and losses above zero, so a 0-0 series leaves
                    // scores empty.
                    templatePlayoffs = Zenmetor.Localization.Strings.GetString("It's Tied, {0} - {1}");
                    scores = String.Format(templatePlayoffs, userData.UserProgressionData.PlayoffWins, userData.UserProgressionData.PlayoffLosses);
                } else {
                    scores = string.Empty;
                }

                // With no score text, only the series format is shown; otherwise the format and
                // the score are joined.
                if (scores != string.Empty) {
                    templatePlayoffs = Zenmetor.Localization.Strings.GetString("{0}: {1}");
                    InfoText.text = String.Format(templatePlayoffs, rewards, scores);
                } else {
                    InfoText.text = rewards;
                }
            }
        }

        if (RankIcon != null && RankIcon != null) {
            RankIcon.spriteName = currentDivision.IconName;
        }

        if (RankIconNext != null) {
            // The next icon is looked up by current rank plus one, and the icon object is hidden
            // when no such division exists.
            int rankNextID = currentDivision.RankID + 1;
            ProgressionDivision nextDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(rankNextID);
            if (nextDivision != null) {
                RankIconNext.spriteName = nextDivision.IconName;
            } else {
                RankIconNext.gameObject.SetActive(false);
            }
        }
        
	    _action = action;
    }
    
    public void OnClickAction() {
		if(_action != null) {
            _action();
		}
    }
}
