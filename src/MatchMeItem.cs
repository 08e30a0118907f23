/*
 * Fills a game-list row as a fixed "Match Me" entry rather than a real matchup. Set hides the
 * inning indicators, writes localized static text, shows a "?" initial, tints the helmet sprites
 * and leaves only the blue button visible. On first use it also creates the help item at
 * MatchMeHelpLocation, then shows or hides it according to the user's match-me help flag. Set
 * stores the callback that ButtonAction later invokes, so Set must run before a button press does
 * anything beyond logging.
 */
using System;
using UnityEngine;

public class MatchMeItem : MonoBehaviour {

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
    /// Callback supplied by Set; while it is still null, ButtonAction only writes its log line.
    /// </summary>
    private Action _action;

    public void Set(Action action) {
        // Runs first so the row starts with every colour variant hidden and only the blue one
        // shown.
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
            StatusLabel.text = Zenmetor.Localization.Strings.GetString("Quickly Find A Game or Two");
        }

        if (OpponentTeam != null) {
            OpponentTeam.text = Zenmetor.Localization.Strings.GetString("Match Me");
        }

        if (OpponentInitial != null) {
            OpponentInitial.text = "?";
        }
        
        if (HelmetBase != null && HelmetBill != null && HelmetTop != null) {
            Color32 myOrange = UniformData.StringToColor("0x601010");
            HelmetBase.color = myOrange;
            HelmetBill.color = myOrange;
            HelmetTop.color = myOrange;
        }
        if (OpponentInitial != null) {
            Color32 myOrange = UniformData.StringToColor("0xffb010");
            OpponentInitial.color = myOrange;
        }

        // The help item is created once and kept in the field, so later calls to Set reuse it
        // instead of instantiating another.
        if (helpItem == null)
        {

            helpItem = ShellManager.Instance.SetupHelpItem(MatchMeHelpLocation);
        }
        helpItem.SetActive(AppManager.Instance.UserData.DoesUserNeedMatchMeHelp());
        _action = action;
    }
    
    /// <summary>
    /// Hides all five colour variants when all are assigned, then turns the blue one on, leaving it
    /// as the only visible button.
    /// </summary>
    private void SetButton() {
        if (BlueButton != null && GreenButton != null && NavyButton != null && GreyButton != null && RedButton != null) {
            BlueButton.SetActive(false);
            GreenButton.SetActive(false);
            NavyButton.SetActive(false);
            GreyButton.SetActive(false);
            RedButton.SetActive(false);
        }
        BlueButton.SetActive(true);
    }
    
    public void ButtonAction() {
        Debug.Log("Match Me Button Pressed...");
		if(_action != null) {
			_action();
		}
    }
}
