using System;
using UnityEngine;
using Zenmetor.Localization;
using Helpers;

/// <summary>
/// Stays up while turns play themselves: the score, the quarter and clock, the down and distance
/// and spot of the drive under way, and how many of the user's players are fatigued. When the
/// rest of the game is being played out, a stop button hands control back; the HUD closes the
/// dialog when autoplay ends. The HUD reuses one dialog and may call Setup again.
/// </summary>
public class DialogAutoplay : UIDialog
{
    public UILabel TitleLabel;
    public UILabel ScoreLabel;
    public UILabel QuarterLabel;
    public UILabel DriveLabel;
    public GameObject FatiguedPlayersRoot;
    public UILabel FatiguedPlayersLabel;
    public GameObject StopButton;

    private Action _stopAction;

    /// <summary>
    /// pauseAutoPlay is what the stop button runs; the button shows only with bShowStopButton.
    /// </summary>
    public void Setup(GameData activeGame, Action pauseAutoPlay, bool bShowStopButton)
    {
        _stopAction = pauseAutoPlay;

        ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("AUTOPLAYING..."));
        ScreenUtil.SafeSetActive(StopButton, bShowStopButton);
        UpdateLastDriveInfo(activeGame);
    }

    /// <summary>
    /// Shows the fatigued players count; the line is hidden when none is fatigued.
    /// </summary>
    public void SetFatiguedPlayers(int count)
    {
        ScreenUtil.SafeSetActive(FatiguedPlayersRoot, count > 0);
        if (count == 1)
        {
            ScreenUtil.SafeSetText(FatiguedPlayersLabel, Strings.GetString("1 Fatigued Player"));
        }
        else
        {
            ScreenUtil.SafeSetText(FatiguedPlayersLabel, string.Format(Strings.GetString("{0} Fatigued Players"), count));
        }
    }

    /// <summary>
    /// Refreshes the score, clock and drive lines from the game as it stands.
    /// </summary>
    public void UpdateLastDriveInfo(GameData activeGame)
    {
        if (activeGame == null)
        {
            return;
        }
        ScoreboardData scoreboard = activeGame.Scoreboard;
        ScreenUtil.SafeSetText(ScoreLabel, string.Format(Strings.GetString("{0} {1} - {2} {3}"),
                                                         activeGame.VisitingTeam.Name, scoreboard.VisitingTeamScore,
                                                         activeGame.HomeTeam.Name, scoreboard.HomeTeamScore));
        ScreenUtil.SafeSetText(QuarterLabel, string.Format(Strings.GetString("{0}  {1}"),
                                                           StringUtils.GetQuarterTextString(scoreboard, activeGame.Complete),
                                                           StringUtils.GetTimeRemainingInQuarterTextString(scoreboard, activeGame.Complete)));
        string downAndDistance = StringUtils.GetDownAndDistanceString(scoreboard);
        if (string.IsNullOrEmpty(downAndDistance))
        {
            ScreenUtil.SafeSetText(DriveLabel, string.Empty);
        }
        else
        {
            ScreenUtil.SafeSetText(DriveLabel, string.Format(Strings.GetString("{0}, {1}"), downAndDistance, StringUtils.GetBallOnTextString(scoreboard)));
        }
    }

    /// <summary>
    /// Runs the stop action and hides the button; the HUD closes the dialog once autoplay has
    /// stopped.
    /// </summary>
    public void StopPressed()
    {
        ScreenUtil.SafeSetActive(StopButton, false);
        if (_stopAction != null)
        {
            _stopAction();
        }
    }
}
