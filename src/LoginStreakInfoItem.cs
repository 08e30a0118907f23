using System;
using UnityEngine;
using Helpers;
using Zenmetor.Localization;

/// <summary>
/// Games list row of the daily login streak: the days so far and, counted down every frame, when
/// the next day's bonus can be collected (a day after the streak's last counted day).
/// </summary>
public class LoginStreakInfoItem : MonoBehaviour
{
    public UILabel DaysLabel;
    public UILabel WhenLabel;

    private bool _set = false;

    public void Set()
    {
        _set = true;
        Update();
    }

    void Update()
    {
        if (!_set)
        {
            return;
        }
        MiscUserData misc = AppManager.Instance.UserData.MiscUserData;
        ScreenUtil.SafeSetText(DaysLabel, string.Format(Strings.GetString("{0} Day Login Streak"), misc.LoginBonusDaysSoFar));
        TimeSpan remaining = misc.LoginBonusStartTime.AddDays(misc.LoginBonusDaysSoFar + 1) - AppManager.Instance.CurrentDateTime();
        if (remaining > TimeSpan.Zero)
        {
            ScreenUtil.SafeSetText(WhenLabel, string.Format(Strings.GetString("Collect in {0}"), StringUtils.GetTimeRemainingLabel(remaining)));
        }
        else
        {
            ScreenUtil.SafeSetText(WhenLabel, string.Empty);
        }
    }
}
