using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Offered when the user's team is in a higher division than the opponent's and rates better:
/// the user may play the game with a handicap. Both teams are shown, the user's first. Each button
/// runs its action and closes the dialog.
/// </summary>
public class DialogHandicapChoice : UIDialog
{
    public UILabel TextLabel;
    public UILabel YourTeamNameLabel;
    public UILabel TheirTeamNameLabel;
    public TeamLogoItem YourTeamLogo;
    public TeamLogoItem TheirTeamLogo;

    private Action _onYes;
    private Action _onNo;

    /// <summary>
    /// iDeltaRanks is how many divisions the user's team is above the opponent's.
    /// </summary>
    public void Setup(TeamData yourTeam, TeamData theirTeam, UniformData yourUniform, UniformData theirUniform,
                      int iDeltaRanks, Action onHandicapYes, Action onHandicapNo)
    {
        _onYes = onHandicapYes;
        _onNo = onHandicapNo;

        if (iDeltaRanks == 1)
        {
            ScreenUtil.SafeSetText(TextLabel, string.Format(Strings.GetString("{0} is 1 division below you. Play with a handicap?"), theirTeam.Name));
        }
        else
        {
            ScreenUtil.SafeSetText(TextLabel, string.Format(Strings.GetString("{0} is {1} divisions below you. Play with a handicap?"), theirTeam.Name, iDeltaRanks));
        }
        ScreenUtil.SafeSetText(YourTeamNameLabel, yourTeam.Name);
        ScreenUtil.SafeSetText(TheirTeamNameLabel, theirTeam.Name);
        if (YourTeamLogo != null)
        {
            YourTeamLogo.Set(yourUniform, yourTeam.Name);
        }
        if (TheirTeamLogo != null)
        {
            TheirTeamLogo.Set(theirUniform, theirTeam.Name);
        }
    }

    public void YesPressed()
    {
        Run(_onYes);
    }

    public void NoPressed()
    {
        Run(_onNo);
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
