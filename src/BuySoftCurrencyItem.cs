/*
 * Fills one soft-currency pack entry in the shop from a CurrencyPack and keeps that pack and a
 * purchase callback. Set writes the sale price, upsell, name, amount and bonus labels, shows at
 * most one coin-pile graphic picked by the pack's sort position, and prices the button from the
 * store product found by its product ID; ClickAction later passes the stored pack to the callback.
 * Widgets left unassigned are skipped by null checks.
 */
using System;
using System.Text;

using Zenmetor.Localization;

using UnityEngine;

/// <summary>
/// Must be attached to a BuySoftCurrencyItemBase visual item and will update all labels with the data supplied.
/// </summary>
public class BuySoftCurrencyItem : MonoBehaviour
{

    public UILabel UpsellLabel;
    public GameObject UpsellBackground;
    public UILabel PackageNameLabel;
    public UILabel QuantityLabel;
    public UILabel SavingsLabel;
    public GameObject SaleInfo;
    public UILabel OriginalPrice;
    public GameObject SoftCurrencyPileLargest;
    public GameObject SoftCurrencyPileLarge;
    public GameObject SoftCurrencyPileMedium;
    public GameObject SoftCurrencyPileSmall;
    public GameObject SoftCurrencyPileVerySmall;
    public GameObject SoftCurrencyPileSmallest;

    public UILabel ButtonTextLabel;

    /// <summary>
    /// Set stores these for ClickAction; they stay null before the first Set and are overwritten by
    /// each later one.
    /// </summary>
    private CurrencyPack _scp;
    private Action<CurrencyPack> _callback;

    public void Set( CurrencyPack scp, Action<CurrencyPack> callback )
    {
        _callback = callback;
        _scp = scp;

        if( SaleInfo != null )
        {
            // Sale info shows only with both a price label and a non-empty original cost; the text
            // reads localized "$", the cost, a space and localized "USD", so a cost of "9.99"
            // gives "$9.99 USD".
            if( OriginalPrice != null && !string.IsNullOrEmpty( scp.OriginalCost ) )
            {
                SaleInfo.SetActive( true );

				string stringStructure = Strings.GetString("{0}{1} {2}");
				string dollarSign = Strings.GetString("$");
				string uSDCurrency = Strings.GetString("USD");
	            OriginalPrice.text = string.Format( stringStructure, dollarSign, scp.OriginalCost, uSDCurrency );
            }
            else
            {
                SaleInfo.SetActive( false );
            }
        }
        if( UpsellLabel != null )
        {
            UpsellLabel.text = Strings.GetString(scp.UpsellText);
        }

        // The comparison is with the empty string only, so a null UpsellText still shows the
        // background.
        if( scp.UpsellText != string.Empty )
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
            PackageNameLabel.text = Strings.GetString(scp.PackageNameText).ToUpper();
        }
        if( QuantityLabel != null )
        {
            QuantityLabel.text = scp.Amount.ToString();
        }
        if( SavingsLabel != null )
        {
            SavingsLabel.text = Strings.GetString(scp.BonusText);
        }
        // Each pile is on for a single SortIndex: 1 Largest, 2 Large, 3 Medium, 4 Small, 5
        // VerySmall, and any value above 5 Smallest; an index of 0 or below leaves every pile off.
        if( SoftCurrencyPileLargest != null )
        {
            SoftCurrencyPileLargest.SetActive( scp.SortIndex == 1 );
        }
        if( SoftCurrencyPileLarge != null )
        {
            SoftCurrencyPileLarge.SetActive( scp.SortIndex == 2 );
        }
        if( SoftCurrencyPileMedium != null )
        {
            SoftCurrencyPileMedium.SetActive( scp.SortIndex == 3 );
        }
        if( SoftCurrencyPileSmall != null )
        {
            SoftCurrencyPileSmall.SetActive( scp.SortIndex == 4 );
        }
        if( SoftCurrencyPileVerySmall != null )
        {
            SoftCurrencyPileVerySmall.SetActive( scp.SortIndex == 5 );
        }
        if( SoftCurrencyPileSmallest != null )
        {
            SoftCurrencyPileSmallest.SetActive( scp.SortIndex > 5 );
        }

        // No product for the ID leaves the button text unchanged; with a product, the empty first
        // argument yields e.g. "120 JPY" from price and currency code.
        Zenmetor.IAP.IIAPProduct prod = IAPManager.GetProduct( scp.AppleIAPProductID );
        if( ButtonTextLabel != null && prod != null )
        {
			string stringStructure = Strings.GetString("{0}{1} {2}");
			string defaultString = string.Empty;
            ButtonTextLabel.text = string.Format( stringStructure, defaultString, prod.priceAsString, prod.currencyCode );
        }
    }

    /// <summary>
    /// A no-op until Set has stored a callback.
    /// </summary>
    public void ClickAction()
    {
        if( _callback != null )
        {
            _callback( _scp );
        }
    }
}
