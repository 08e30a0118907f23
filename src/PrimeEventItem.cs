using System;
using UnityEngine;
using Helpers;
using Zenmetor.Localization;

/// <summary>
/// Summary row of the user's prime event: the points scored so far and, while the event runs, the
/// time left to its end, counted down every frame; before it starts, the time until it does. Its
/// play button starts a game of the event.
/// </summary>
public class PrimeEventItem : MonoBehaviour
{
    public UILabel ScoreLabel;
    public UILabel TimeLabel;

    private UserPrimeEventData _data;

    public void Set(UserPrimeEventData data)
    {
        _data = data;
        ScreenUtil.SafeSetText(ScoreLabel, string.Format(Strings.GetString("{0} POINTS"), data.Score));
        Update();
    }

    public void ButtonAction()
    {
        ShellManager.Instance.StartPrimeEventGame();
    }

    void Update()
    {
        if (_data == null)
        {
            return;
        }
        PrimeEventConfig config = AppManager.Instance.Configuration.PrimeEventsList.GetByID(_data.PrimeEventID);
        if (config == null)
        {
            ScreenUtil.SafeSetText(TimeLabel, string.Empty);
            return;
        }
        DateTime now = AppManager.Instance.CurrentDateTime();
        if (now < config.EventStartDate)
        {
            ScreenUtil.SafeSetText(TimeLabel, string.Format(Strings.GetString("STARTS IN {0}"), StringUtils.GetTimeRemainingLabel(config.EventStartDate - now)));
        }
        else if (now < config.EventEndDate)
        {
            ScreenUtil.SafeSetText(TimeLabel, string.Format(Strings.GetString("{0} REMAINING"), StringUtils.GetTimeRemainingLabel(config.EventEndDate - now)));
        }
        else
        {
            ScreenUtil.SafeSetText(TimeLabel, Strings.GetString("COMPLETE"));
        }
    }
}
