using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Tells the user they lack gold (hard currency) or cash (soft currency) for what they tried to
/// buy. OK runs the caller's action (the IAP popups manager opens the currency store) and closes
/// the dialog; Cancel only closes it.
/// </summary>
public class DialogNotEnoughCurrency : UIDialog
{
    public UILabel TitleLabel;
    public UILabel Line1Label;
    public UILabel CurrencyLabel;
    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;

    private Action _okAction;

    /// <summary>
    /// title and line1 are shown as given; the currency line and icon follow bHardCurrency.
    /// </summary>
    public void Set(string title, string line1, bool bHardCurrency, Action okAction)
    {
        _okAction = okAction;

        ScreenUtil.SafeSetText(TitleLabel, title);
        ScreenUtil.SafeSetText(Line1Label, line1);
        ScreenUtil.SafeSetText(CurrencyLabel, Strings.GetString(bHardCurrency ? "Gold" : "Cash"));
        ScreenUtil.SafeSetActive(HardCurrencyIcon, bHardCurrency);
        ScreenUtil.SafeSetActive(SoftCurrencyIcon, !bHardCurrency);
    }

    /// <summary>
    /// Runs the OK action, if any, then closes the dialog.
    /// </summary>
    public void OKAction()
    {
        if (_okAction != null)
        {
            _okAction();
        }
        Close();
    }

    public void CancelAction()
    {
        Close();
    }
}
