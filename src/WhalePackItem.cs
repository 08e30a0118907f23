using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Games list offer of a specialty (whale) pack: its store price, or the configured price text
/// while the store has no such product, and a buy button that hands the pack to the menu.
/// </summary>
public class WhalePackItem : MonoBehaviour
{
    public UILabel PriceLabel;

    private SpecialtyPack _pack;
    private Action<SpecialtyPack> _action;

    public void Set(SpecialtyPack pack, Action<SpecialtyPack> action)
    {
        _pack = pack;
        _action = action;
        Zenmetor.IAP.IIAPProduct product = IAPManager.GetProduct(pack.AppleIAPProductID);
        string price = product == null ? pack.Cost : product.priceAsString;
        ScreenUtil.SafeSetText(PriceLabel, string.Format(Strings.GetString("ONLY {0}"), price));
    }

    public void BuyAction()
    {
        if (_action != null)
        {
            _action(_pack);
        }
    }
}
