/*
 * Fills one hard-currency pack entry in the shop from a CurrencyPack and keeps that pack and a
 * purchase callback. Set writes the sale price, upsell, name, amount and bonus labels, shows at
 * most one coin-pile graphic chosen by the pack's sort position, and prices the button from the
 * store product; ClickAction later hands the stored pack back to the callback. Every widget is
 * null-checked, so any left unassigned is skipped.
 */
using System;
using System.Text;

using Zenmetor.Localization;

using UnityEngine;

/// <summary>
/// Must be attached to a BuyHardCurrencyItemBase visual item and will update all labels with the data supplied.
/// </summary>
public class BuyHardCurrencyItem : MonoBehaviour
{

    public UILabel UpsellLabel;
    public GameObject UpsellBackground;
    public UILabel PackageNameLabel;
    public UILabel QuantityLabel;
    public UILabel SavingsLabel;
    public GameObject SaleInfo;
    public UILabel OriginalPrice;

    public GameObject HardCurrencyPileLargest;
    public GameObject HardCurrencyPileLarge;
    public GameObject HardCurrencyPileMedium;
    public GameObject HardCurrencyPileSmall;
    public GameObject HardCurrencyPileVerySmall;
    public GameObject HardCurrencyPileSmallest;

    public UILabel ButtonTextLabel;

    /// <summary>
    /// Pack and callback kept by Set for ClickAction; both are null until Set runs, and each Set
    /// call replaces them.
    /// </summary>
    private CurrencyPack _hcp;
    private Action<CurrencyPack> _callback;

    public void Set( CurrencyPack hcp, Action<CurrencyPack> callback )
    {
        _callback = callback;
        _hcp = hcp;

        if( SaleInfo != null )
        {
            // The sale block appears only when the price label exists and the pack has an original
            // cost; the text is localized dollar sign, cost, a space, then localized currency,
            // e.g. "$" + "4.99" + " USD".
            if( OriginalPrice != null && !string.IsNullOrEmpty( hcp.OriginalCost ))
            {
                SaleInfo.SetActive( true );

				string stringStructure = Strings.GetString("{0}{1} {2}");
				string dollarSign = Strings.GetString("$");
				string uSDCurrency = Strings.GetString("USD");
                OriginalPrice.text = string.Format( stringStructure, dollarSign, hcp.OriginalCost, uSDCurrency );
            }
            else
            {
                SaleInfo.SetActive( false );
            }
        }
        if( UpsellLabel != null )
        {
            UpsellLabel.text = Strings.GetString(hcp.UpsellText);
        }

        // Only an exactly empty UpsellText hides the background; any other value, null included,
        // shows it.
        if( hcp.UpsellText != string.Empty )
        {
            if( UpsellBackground != null )
            {
                UpsellBackground.SetActive( true );
            }
        }
        else
        {
            if( UpsellBackground != null )
            {
                UpsellBackground.SetActive( false );
            }
        }
        if( PackageNameLabel != null )
        {
            PackageNameLabel.text = Strings.GetString(hcp.PackageNameText).ToUpper();
        }
        if( QuantityLabel != null )
        {
            QuantityLabel.text = hcp.Amount.ToString();
        }
        if( SavingsLabel != null )
        {
            SavingsLabel.text = Strings.GetString(hcp.BonusText);
        }
        // SortIndex 1 to 5 picks Largest down to VerySmall, and anything above 5 picks Smallest:
        // SortIndex 3 shows only Medium, 8 shows only Smallest, and 0 or a negative index shows no
        // pile.
        if( HardCurrencyPileLargest != null )
        {
            HardCurrencyPileLargest.SetActive( hcp.SortIndex == 1 );
        }
        if( HardCurrencyPileLarge != null )
        {
            HardCurrencyPileLarge.SetActive( hcp.SortIndex == 2 );
        }
        if( HardCurrencyPileMedium != null )
        {
            HardCurrencyPileMedium.SetActive( hcp.SortIndex == 3 );
        }
        if( HardCurrencyPileSmall != null )
        {
            HardCurrencyPileSmall.SetActive( hcp.SortIndex == 4 );
        }
        if( HardCurrencyPileVerySmall != null )
        {
            HardCurrencyPileVerySmall.SetActive( hcp.SortIndex == 5 );
        }
        if( HardCurrencyPileSmallest != null )
        {
            HardCurrencyPileSmallest.SetActive( hcp.SortIndex > 5 );
        }

        // If no product is found for this ID the button keeps its previous text; otherwise the
        // empty first argument leaves price, space, code, e.g. "0.99 EUR".
        Zenmetor.IAP.IIAPProduct prod = IAPManager.GetProduct( hcp.AppleIAPProductID );
        if( ButtonTextLabel != null && prod != null )
        {
			string stringStructure = Strings.GetString("{0}{1} {2}");
			string defaultString = string.Empty;
            ButtonTextLabel.text = string.Format( stringStructure, defaultString, prod.priceAsString, prod.currencyCode );
        }
    }

    /// <summary>
    /// Does nothing until Set has supplied a callback.
    /// </summary>
    public void ClickAction()
    {
        if( _callback != null )
        {
            _callback( _hcp );
        }
    }
}
