using System;
using UnityEngine;

/// <summary>
/// The two teams side by side before the play is run: names, helmets and a bar for each of the
/// rushing, passing, defense and special teams ratings (the share of the best score), under the
/// caller's title and prompt. Each of the two buttons runs its action and closes the dialog.
/// </summary>
public class DialogTeamsComparison : UIDialog
{
    public UILabel TitleLabel;
    public UILabel TextLabel;
    public UILabel Button1Label;
    public UILabel Button2Label;
    public UILabel UserTeamNameLabel;
    public UILabel OpponentTeamNameLabel;
    public TeamLogoItem UserTeamLogo;
    public TeamLogoItem OpponentTeamLogo;
    /// <summary>
    /// Rushing, passing, defense and special teams, in that order, for each side.
    /// </summary>
    public UISprite[] UserTeamBars;
    public UISprite[] OpponentTeamBars;

    private Action _action1;
    private Action _action2;

    public void Setup(GameData activeGame, string title, string text, string button1Text, string button2Text, Action action1, Action action2)
    {
        _action1 = action1;
        _action2 = action2;

        ScreenUtil.SafeSetText(TitleLabel, title);
        ScreenUtil.SafeSetText(TextLabel, text);
        ScreenUtil.SafeSetText(Button1Label, button1Text);
        ScreenUtil.SafeSetText(Button2Label, button2Text);

        TeamData user = activeGame.UserTeam();
        TeamData opponent = activeGame.OpponentTeam();
        ScreenUtil.SafeSetText(UserTeamNameLabel, user.Name);
        ScreenUtil.SafeSetText(OpponentTeamNameLabel, opponent.Name);
        if (UserTeamLogo != null)
        {
            UserTeamLogo.Set(user.Uniform, user.Name);
        }
        if (OpponentTeamLogo != null)
        {
            OpponentTeamLogo.Set(opponent.Uniform, opponent.Name);
        }
        SetBars(UserTeamBars, user.RosterData);
        SetBars(OpponentTeamBars, opponent.RosterData);
    }

    private static void SetBars(UISprite[] bars, RosterData roster)
    {
        if (bars == null || roster == null)
        {
            return;
        }
        float[] ratings = {
            roster.GetRushingRatingCheckmarksPctOfMaxScore(),
            roster.GetPassingRatingCheckmarksPctOfMaxScore(),
            roster.GetDefenseRatingCheckmarksPctOfMaxScore(),
            roster.GetSpecialTeamsRatingCheckmarksPctOfMaxScore()
        };
        for (int i = 0; i < bars.Length && i < ratings.Length; i++)
        {
            if (bars[i] != null)
            {
                bars[i].fillAmount = Mathf.Clamp01(ratings[i]);
            }
        }
    }

    public void Button1Pressed()
    {
        Run(_action1);
    }

    public void Button2Pressed()
    {
        Run(_action2);
    }

    private void Run(Action action)
    {
        if (action != null)
        {
            action();
        }
        Close();
    }
}
