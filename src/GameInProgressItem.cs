using System;
using UnityEngine;
using Helpers;
using Zenmetor.Localization;

/// <summary>
/// Games list row of one game: the opponent (name, initial, helmet in their colours), a status
/// line, the clock, the result once the game is over, and one coloured action button (Play, Info,
/// Nudge, Rematch) that hands the game and this row to the menu. While a nudge or a rematch is on
/// its way the button is taken away; when it is done the row offers Info.
/// </summary>
public class GameInProgressItem : MonoBehaviour
{
    public enum EActionButtonType
    {
        Green,
        Grey,
        Blue,
        Navy
    }

    public UILabel OpponentTeam;
    public UILabel OpponentInitial;
    public UISprite HelmetBase;
    public UISprite HelmetBill;
    public UISprite HelmetTop;
    public UILabel StatusLabel;
    public UILabel ClockLabel;
    public UILabel ActionLabel;

    public GameObject BlueButton;
    public GameObject GreenButton;
    public GameObject NavyButton;
    public GameObject GreyButton;

    public GameObject ResultsRoot;
    public GameObject WinRoot;
    public GameObject LossRoot;

    private GameMetaData _gameMetaData;
    private Action<GameMetaData, GameInProgressItem> _action;

    /// <summary>
    /// The game this row shows, as last set.
    /// </summary>
    public GameMetaData GameMetaData
    {
        get { return _gameMetaData; }
    }

    /// <summary>
    /// userIsVisitingTeam is true when the user plays the visiting side, so the home team is the
    /// opponent shown. showResults shows the won or lost mark that bWin picks.
    /// </summary>
    public void Set(bool userIsVisitingTeam, string status, string actionText, EActionButtonType buttonType, GameMetaData game,
        Action<GameMetaData, GameInProgressItem> action, bool showResults = false, bool bWin = false)
    {
        _gameMetaData = game;
        _action = action;

        string opponentName = userIsVisitingTeam ? game.HomeTeamName : game.VisitingTeamName;
        ScreenUtil.SafeSetText(OpponentTeam, opponentName);
        ScreenUtil.SafeSetText(OpponentInitial, string.IsNullOrEmpty(opponentName) ? "?" : opponentName.Substring(0, 1).ToUpper());
        if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
        {
            HelmetBase.color = UniformData.StringToColor(userIsVisitingTeam ? game.HomeTeamHelmetGeneralColor : game.VisitingTeamHelmetGeneralColor);
            HelmetBill.color = UniformData.StringToColor(userIsVisitingTeam ? game.HomeTeamHelmetCageColor : game.VisitingTeamHelmetCageColor);
            HelmetTop.color = UniformData.StringToColor(userIsVisitingTeam ? game.HomeTeamHelmetStripeColor : game.VisitingTeamHelmetStripeColor);
        }
        ScreenUtil.SafeSetText(StatusLabel, status);
        ScreenUtil.SafeSetText(ClockLabel, StringUtils.GetTimeRemainingInQuarterTextString(game.iMinutesLeft, game.iSecondsLeft, game.Complete));

        ScreenUtil.SafeSetActive(ResultsRoot, showResults);
        ScreenUtil.SafeSetActive(WinRoot, showResults && bWin);
        ScreenUtil.SafeSetActive(LossRoot, showResults && !bWin);

        SetButton(buttonType, actionText);
    }

    public void ModifyAsNudgeBegins()
    {
        SetWaiting(Strings.GetString("Nudging..."));
    }

    public void ModifyAsNudgeCompletes(Action<GameMetaData, GameInProgressItem> action)
    {
        ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Nudge Sent"));
        _action = action;
        SetButton(EActionButtonType.Grey, Strings.GetString("Info"));
    }

    public void ModifyAsRematchBegins()
    {
        SetWaiting(Strings.GetString("Setting Up Rematch..."));
    }

    public void ModifyAsRematchCompletes(Action<GameMetaData, GameInProgressItem> action)
    {
        ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Rematch Started"));
        _action = action;
        SetButton(EActionButtonType.Grey, Strings.GetString("Info"));
    }

    public void ButtonAction()
    {
        if (_action != null)
        {
            _action(_gameMetaData, this);
        }
    }

    private void SetWaiting(string status)
    {
        ScreenUtil.SafeSetText(StatusLabel, status);
        _action = null;
        ShowButton(null);
        ScreenUtil.SafeSetText(ActionLabel, string.Empty);
    }

    private void SetButton(EActionButtonType buttonType, string actionText)
    {
        ScreenUtil.SafeSetText(ActionLabel, actionText);
        switch (buttonType)
        {
            case EActionButtonType.Green:
                ShowButton(GreenButton);
                break;
            case EActionButtonType.Grey:
                ShowButton(GreyButton);
                break;
            case EActionButtonType.Blue:
                ShowButton(BlueButton);
                break;
            case EActionButtonType.Navy:
                ShowButton(NavyButton);
                break;
        }
    }

    /// <summary>
    /// Shows only button, or none when it is null.
    /// </summary>
    private void ShowButton(GameObject button)
    {
        ScreenUtil.SafeSetActive(BlueButton, button == BlueButton && button != null);
        ScreenUtil.SafeSetActive(GreenButton, button == GreenButton && button != null);
        ScreenUtil.SafeSetActive(NavyButton, button == NavyButton && button != null);
        ScreenUtil.SafeSetActive(GreyButton, button == GreyButton && button != null);
    }
}
