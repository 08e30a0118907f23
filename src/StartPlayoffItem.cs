using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Games list row that starts the user's next playoff game: the division's playoffs and the series
/// so far. DataUpdate rewrites the texts after a playoff game has changed the series.
/// </summary>
public class StartPlayoffItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel StatusLabel;
    public UILabel ActionLabel;

    private Action _action;

    public void Set(Action action)
    {
        _action = action;
        ScreenUtil.SafeSetText(ActionLabel, Strings.GetString("Play"));
        DataUpdate();
    }

    public void DataUpdate()
    {
        UserProgressionData progression = AppManager.Instance.UserData.UserProgressionData;
        ProgressionDivision division = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(progression.DivisionRank);
        if (division != null)
        {
            ScreenUtil.SafeSetText(TitleLabel, string.Format(Strings.GetString("{0} Playoffs"), Strings.GetString(division.Name)));
        }
        ScreenUtil.SafeSetText(StatusLabel, string.Format(Strings.GetString("{0} - {1}"), progression.PlayoffWins, progression.PlayoffLosses));
    }

    public void ButtonAction()
    {
        if (_action != null)
        {
            _action();
        }
    }
}
