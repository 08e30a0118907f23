using System;
using UnityEngine;
using Helpers;
using Zenmetor.Localization;

/// <summary>
/// Bottom bracket of a sale in the store list: how long the sale has left, counted down every
/// frame by the server's clock, "SALE ENDED" once it is over.
/// </summary>
public class SaleBottomItem : MonoBehaviour
{
    public UILabel TimeLeftLabel;

    private DateTime _saleEndDateTime;
    private bool _set = false;

    public void Set(DateTime saleEndDateTime)
    {
        _saleEndDateTime = saleEndDateTime;
        _set = true;
        Update();
    }

    void Update()
    {
        if (!_set)
        {
            return;
        }
        TimeSpan remaining = _saleEndDateTime - AppManager.Instance.CurrentDateTime();
        if (remaining > TimeSpan.Zero)
        {
            ScreenUtil.SafeSetText(TimeLeftLabel, string.Format(Strings.GetString("{0} REMAINING"), StringUtils.GetTimeRemainingLabel(remaining)));
        }
        else
        {
            ScreenUtil.SafeSetText(TimeLeftLabel, Strings.GetString("SALE ENDED"));
        }
    }
}
