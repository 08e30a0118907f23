using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The currency store: one row for each gold pack of the configuration, in the packs' SortIndex
/// order (1 is the largest pack). A row's button starts the purchase of its pack with the store.
/// The configuration sells only gold, so every mode lists the gold packs; the mode picks the
/// title.
/// </summary>
public class DialogPurchaseCurrency : UIDialog
{
    public UILabel TitleLabel;
    public UIVTable Table;
    public GameObject CurrencyItemPrefab;

    private bool _closeOnPurchase;

    /// <summary>
    /// Titles the store for the currency the user was after and fills it with the gold packs.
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

        if (Table == null || CurrencyItemPrefab == null)
        {
            return;
        }
        Table.Clear();
        List<CurrencyPack> packs = new List<CurrencyPack>(AppManager.Instance.Configuration.HardCurrencyPacks.Items);
        packs.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
        foreach (CurrencyPack pack in packs)
        {
            GameObject row = (GameObject)Instantiate(CurrencyItemPrefab);
            Table.AddItem(row, pack.AppleIAPProductID);
            row.GetComponent<BuyHardCurrencyItem>().Set(pack, BuyPressed);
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
