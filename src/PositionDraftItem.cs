using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Games list offer of a positional draft pick. Like the store's draft pick row it offers to buy
/// the pick while the user owns none and to open one once they own some. A caller may take over
/// the buy, info and open presses with its own actions; a null action keeps the row's own
/// handling, which checks that the pick can still draw a player and then opens the draft pick
/// popup, or says that no players are available.
/// </summary>
public class PositionDraftItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescriptionLabel;
    public UILabel PriceLabel;
    public GameObject BuyButtonBlue;
    public GameObject BuyButtonGreen;

    private DraftPick _dp;
    private bool _buyMode;
    private Action<DraftPick> _buyAction;
    private Action<DraftPick> _infoAction;
    private Action<DraftPick> _openAction;

    public void Set(DraftPick dp, Action<DraftPick> buyAction, Action<DraftPick> infoAction, Action<DraftPick> openAction)
    {
        _dp = dp;
        _buyAction = buyAction;
        _infoAction = infoAction;
        _openAction = openAction;

        int owned = AppManager.Instance.UserData.DraftPicksOwned.Ownes(dp);
        _buyMode = (owned == 0);
        ScreenUtil.SafeSetText(NameLabel, Strings.GetString(dp.Name).ToUpper());
        if (_buyMode)
        {
            ScreenUtil.SafeSetText(DescriptionLabel, Strings.GetString(dp.Description));
            ScreenUtil.SafeSetText(PriceLabel, dp.GetPriceForUser().ToString());
            // Any currency other than soft takes the green (hard currency) button.
            ScreenUtil.SafeSetActive(BuyButtonBlue, dp.PriceCurrencyType == ECurrencyType.SOFT);
            ScreenUtil.SafeSetActive(BuyButtonGreen, dp.PriceCurrencyType != ECurrencyType.SOFT);
        }
        else
        {
            ScreenUtil.SafeSetText(DescriptionLabel, string.Format(Strings.GetString("{0} Owned"), owned));
            ScreenUtil.SafeSetText(PriceLabel, Strings.GetString("Open"));
            ScreenUtil.SafeSetActive(BuyButtonBlue, true);
            ScreenUtil.SafeSetActive(BuyButtonGreen, false);
        }
    }

    public void ClickAction()
    {
        if (_buyMode)
        {
            if (_buyAction != null)
            {
                _buyAction(_dp);
            }
            else
            {
                ShowDraftPickPopup(_dp, true, false);
            }
        }
        else
        {
            if (_openAction != null)
            {
                _openAction(_dp);
            }
            else
            {
                ShowDraftPickPopup(_dp, true, false);
            }
        }
    }

    public void InfoAction()
    {
        if (_infoAction != null)
        {
            _infoAction(_dp);
        }
        else
        {
            // Asking for info only checks availability; the popup opens without buying.
            ShowDraftPickPopup(_dp, false, true);
        }
    }

    private void ShowDraftPickPopup(DraftPick dp, bool openRightAway, bool forInfo)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, forInfo))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, openRightAway);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }
}
