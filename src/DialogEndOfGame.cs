using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The final score: whether the user won or lost, both teams with their points and helmets. The
/// dismiss action runs when the dialog closes.
/// </summary>
public class DialogEndOfGame : UIDialog
{
    public UILabel TitleLabel;
    public UILabel VisitingTeamNameLabel;
    public UILabel VisitingTeamScoreLabel;
    public UILabel HomeTeamNameLabel;
    public UILabel HomeTeamScoreLabel;
    public TeamLogoItem VisitingTeamLogo;
    public TeamLogoItem HomeTeamLogo;

    public void Init(GameData activeGame, Action onDismiss)
    {
        OnClose += onDismiss;

        ScreenUtil.SafeSetText(TitleLabel, Strings.GetString(activeGame.DidCurrentUserWon() ? "You Won!" : "You Lost"));
        ScreenUtil.SafeSetText(VisitingTeamNameLabel, activeGame.VisitingTeam.Name);
        ScreenUtil.SafeSetText(VisitingTeamScoreLabel, activeGame.Scoreboard.VisitingTeamScore.ToString());
        ScreenUtil.SafeSetText(HomeTeamNameLabel, activeGame.HomeTeam.Name);
        ScreenUtil.SafeSetText(HomeTeamScoreLabel, activeGame.Scoreboard.HomeTeamScore.ToString());
        if (VisitingTeamLogo != null)
        {
            VisitingTeamLogo.Set(activeGame.VisitingTeam.Uniform, activeGame.VisitingTeam.Name);
        }
        if (HomeTeamLogo != null)
        {
            HomeTeamLogo.Set(activeGame.HomeTeam.Uniform, activeGame.HomeTeam.Name);
        }
    }

    /// <summary>
    /// Closing runs the dismiss action given to Init.
    /// </summary>
    public void OKAction()
    {
        Close();
    }
}
