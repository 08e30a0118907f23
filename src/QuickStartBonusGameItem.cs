/*
 * Fills a game-list row as a bonus-game entry, following the same layout steps as the match-me row
 * but with the red button, a different helmet tint and bonus-game text. The isQuick flag only
 * switches the status and title wording between the quick and regular bonus-game strings. Which
 * help flag controls the help item depends on whether the user is in the "RookieUseQuickBonusGame"
 * A/B test. Set stores the callback, so it must run before ButtonAction does more than log.
 */
using System;
using UnityEngine;
public class QuickStartBonusGameItem : MonoBehaviour {

    public UILabel Inning;
    public GameObject TopInningIndicator;
    public GameObject BottomInningIndicator;
    public UILabel OpponentTeam;
    public UILabel OpponentInitial;
    public UISprite HelmetBase;
    public UISprite HelmetBill;
    public UISprite HelmetTop;
    public UILabel StatusLabel;
    public UILabel ActionLabel;

    public GameObject BlueButton;
    public GameObject GreenButton;
    public GameObject NavyButton;
    public GameObject GreyButton;
    public GameObject RedButton;

    public Transform MatchMeHelpLocation;
    public GameObject helpItem;

    /// <summary>
    /// Null until Set runs; until then ButtonAction only logs.
    /// </summary>
    private Action _action;

    public void Set(Action action, bool isQuick = false) {
        SetButton();
        if (Inning != null) {
            Inning.text = Zenmetor.Localization.Strings.GetString("");
        }

        TopInningIndicator.SetActive(false);
        BottomInningIndicator.SetActive(false);

        if (ActionLabel != null) {
            ActionLabel.text = Zenmetor.Localization.Strings.GetString("Go");
        }

        if (StatusLabel != null) {
            if (isQuick) {
                StatusLabel.text = Zenmetor.Localization.Strings.GetString("Play Quick Game Now!");
            } else {
                StatusLabel.text = Zenmetor.Localization.Strings.GetString("Play Now with No Waiting!");
            }
        }

        if (OpponentTeam != null) {
            if (isQuick) {
                OpponentTeam.text = Zenmetor.Localization.Strings.GetString("Start Quick Bonus Game");
            } else {
                OpponentTeam.text = Zenmetor.Localization.Strings.GetString("Start Bonus Game");
            }
            
        }

        if (OpponentInitial != null)
        {
            OpponentInitial.text = "?";
        }

        if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
        {
            Color32 myOrange = UniformData.StringToColor("0x108010");
            HelmetBase.color = myOrange;
            HelmetBill.color = myOrange;
            HelmetTop.color = myOrange;
        }
        if (OpponentInitial != null)
        {
            Color32 myOrange = UniformData.StringToColor("0xffb010");
            OpponentInitial.color = myOrange;
        }

        // Created once and kept in the field, so repeated Set calls reuse the same help object.
        if (helpItem == null)
        {
            helpItem = ShellManager.Instance.SetupHelpItem(MatchMeHelpLocation);
        }
        // Users in the test see help according to the quick-bonus-game help flag; everyone else
        // falls back to the match-me help flag.
        ABTest abTest = AppManager.Instance.ABTestManager.CheckUserForActiveTestUsingName("RookieUseQuickBonusGame");
        if(abTest != null)
        {
            helpItem.SetActive(AppManager.Instance.UserData.DoesUserNeedQuickBonusGameHelp());
        } else
        {
            helpItem.SetActive(AppManager.Instance.UserData.DoesUserNeedMatchMeHelp());
        }


        _action = action;
    }

    /// <summary>
    /// Hides all five colour variants when all are assigned, then shows the red one.
    /// </summary>
    private void SetButton()
    {
        if (BlueButton != null && GreenButton != null && NavyButton != null && GreyButton != null && RedButton != null)
        {
            BlueButton.SetActive(false);
            GreenButton.SetActive(false);
            NavyButton.SetActive(false);
            GreyButton.SetActive(false);
            RedButton.SetActive(false);
        }
        RedButton.SetActive(true);
    }
    
    public void ButtonAction() {
        Debug.Log("Bonus Game Button Pressed...");
        if (_action != null) {
            _action();
        }
    }

}
