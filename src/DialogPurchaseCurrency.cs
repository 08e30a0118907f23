using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The currency store: one row for each gold pack of the configuration, in the packs' SortIndex
/// order (1 is the largest pack). A row's button starts the purchase of its pack with the store.
/// The cash mode lists the cash packs instead, in rows of SoftCurrencyItemPrefab; the mode picks
/// the title.
/// </summary>
public class DialogPurchaseCurrency : UIDialog
{
    public UILabel TitleLabel;
    public UIVTable Table;
    public GameObject CurrencyItemPrefab;
    public GameObject SoftCurrencyItemPrefab;

    private bool _closeOnPurchase;

    /// <summary>
    /// Titles the store for the currency the user was after and fills it with its packs.
    /// With closeOnPurchase the dialog closes as soon as a purchase starts; otherwise it stays
    /// open behind the purchase.
    /// </summary>
    public void Setup(EDialogPurchaseCurrencyMode mode, bool closeOnPurchase)
    {
        _closeOnPurchase = closeOnPurchase;

        switch (mode)
        {
            case EDialogPurchaseCurrencyMode.SoftCurrencyMode:
                ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("GET MORE CASH"));
                break;
            case EDialogPurchaseCurrencyMode.ConvertHardToSoftMode:
                ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("TRADE GOLD FOR CASH"));
                break;
            default:
                ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("GET MORE GOLD"));
                break;
        }

        bool soft = mode == EDialogPurchaseCurrencyMode.SoftCurrencyMode;
        GameObject rowPrefab = soft ? SoftCurrencyItemPrefab : CurrencyItemPrefab;
        if (Table == null || rowPrefab == null)
        {
            return;
        }
        Table.Clear();
        List<CurrencyPack> packs = new List<CurrencyPack>((soft ? AppManager.Instance.Configuration.SoftCurrencyPacks : AppManager.Instance.Configuration.HardCurrencyPacks).Items);
        packs.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
        foreach (CurrencyPack pack in packs)
        {
            GameObject row = (GameObject)Instantiate(rowPrefab);
            Table.AddItem(row, pack.AppleIAPProductID);
            if (soft)
            {
                row.GetComponent<BuySoftCurrencyItem>().Set(pack, BuyPressed);
            }
            else
            {
                row.GetComponent<BuyHardCurrencyItem>().Set(pack, BuyPressed);
            }
            SetForwardEventsTarget(row, Table.gameObject);
        }
    }

    private void BuyPressed(CurrencyPack pack)
    {
        IAPManager.StartTransaction(pack.AppleIAPProductID);
        if (_closeOnPurchase)
        {
            Close();
        }
    }

    public void CloseAction()
    {
        Close();
    }
}
