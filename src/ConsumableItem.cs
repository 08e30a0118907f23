/*
 * Shows one consumable category in the store with up to three purchase offers. Set writes the
 * category name, description, matching icon and owned count, then walks three fixed slots: each
 * slot within the allowed count gets SetUpOneItem or SetUpNullItem depending on whether its array
 * entry is present, and slots past that count are cleared. The slot packs and the callback are
 * kept in fields so ClickAction1 to ClickAction3 can pass that slot's pack, or null for a cleared
 * slot, to the callback.
 */
using System;
using System.ComponentModel;
using System.Text;

using UnityEngine;

using Zenmetor.Localization;

/// <summary>
/// Must be attached to a ConsumablesItemBase visual item and will update all labels with the data supplied.
/// </summary>
public class ConsumableItem : MonoBehaviour
{
    public UILabel consumableNameLabel;
    public UILabel descriptionLabel;

    public GameObject IceWrapIcon;
    public GameObject EnergyBarIcon;
    public GameObject BonusGameIcon;
    public GameObject FranchiseCoinIcon;

    public UILabel youOwnLabel;

    public UILabel namePack1Label;
    public UILabel namePack2Label;
    public UILabel namePack3Label;

    public GameObject HardCurrencyButton1;
    public GameObject HardCurrencyButton2;
    public GameObject HardCurrencyButton3;
    public GameObject SoftCurrencyButton1;
    public GameObject SoftCurrencyButton2;
    public GameObject SoftCurrencyButton3;

    public UILabel HardCurrencyPrice1;
    public UILabel HardCurrencyPrice2;
    public UILabel HardCurrencyPrice3;
    public UILabel SoftCurrencyPrice1;
    public UILabel SoftCurrencyPrice2;
    public UILabel SoftCurrencyPrice3;

    //Store for item callback
    private ConsumablePack _item1 = null;
    private ConsumablePack _item2 = null;
    private ConsumablePack _item3 = null;
    /// <summary>
    /// One callback shared by all three slot click handlers; replaced on each Set.
    /// </summary>
    private Action<ConsumablePack> _action;

    /// <summary>
    /// items must hold at least iMaxItemsAllowed entries after clamping, since entries up to that
    /// count are indexed without a length check.
    /// </summary>
    public void Set(ConsumablePack[] items, int iMaxItemsAllowed, Consumable cType, Action<ConsumablePack> action)
    {
        _action = action;
        // There are only three slots, so a larger count is logged and clamped to 3, and array
        // entries past the third are ignored.
        if( iMaxItemsAllowed > 3 )
        {
            Debug.Log( "Something strange is happening in ConsumableItem, iMaxItemsAllowed ( "+iMaxItemsAllowed+") should never be greater than 3!" );
            iMaxItemsAllowed = 3;
        }

        // Name and description are localized from the category and description keys; the name is
        // upper-cased after lookup.
        if( consumableNameLabel != null )
        {
            consumableNameLabel.text = Strings.GetString(cType.Category).ToUpper();
        }
        if( descriptionLabel != null )
        {
            descriptionLabel.text = Strings.GetString(cType.Description);
        }

        //set consumable type icon
        if( cType.Category == "Energy Bar" )
        {
            // Exact, case-sensitive match on the raw category value, not its localized text; each
            // recognized branch turns on one icon and turns off the other three.
            if (IceWrapIcon != null) IceWrapIcon.SetActive(false);
            if (EnergyBarIcon != null) EnergyBarIcon.SetActive(true);
            if (BonusGameIcon != null) BonusGameIcon.SetActive(false);
            if( FranchiseCoinIcon != null ) FranchiseCoinIcon.SetActive(false);
        }
        else if (cType.Category == "Audible")
        {
            // The "Audible" category uses IceWrapIcon.
            if (IceWrapIcon != null) IceWrapIcon.SetActive(true);
            if (EnergyBarIcon != null) EnergyBarIcon.SetActive(false);
            if (BonusGameIcon != null) BonusGameIcon.SetActive(false);
            if( FranchiseCoinIcon != null ) FranchiseCoinIcon.SetActive(false);
        }
        else if (cType.Category == "Bonus Game")
        {
            if (IceWrapIcon != null) IceWrapIcon.SetActive(false);
            if (EnergyBarIcon != null) EnergyBarIcon.SetActive(false);
            if (BonusGameIcon != null) BonusGameIcon.SetActive(true);
            if( FranchiseCoinIcon != null ) FranchiseCoinIcon.SetActive(false);
        }
        else if ( cType.Category == "Franchise Player Coin" )
        {
            if( IceWrapIcon != null ) IceWrapIcon.SetActive( false );
            if( EnergyBarIcon != null ) EnergyBarIcon.SetActive( false );
            if( BonusGameIcon != null ) BonusGameIcon.SetActive( false );
            if( FranchiseCoinIcon != null ) FranchiseCoinIcon.SetActive( true );
        }
        else
        {
            // Unrecognized categories, including ones that differ only in case, show no icon.
            if (IceWrapIcon != null) IceWrapIcon.SetActive(false);
            if (EnergyBarIcon != null) EnergyBarIcon.SetActive(false);
            if (BonusGameIcon != null) BonusGameIcon.SetActive(false);
            if( FranchiseCoinIcon != null ) FranchiseCoinIcon.SetActive(false);
        }

        if( youOwnLabel != null )
        {
            // The owned count is looked up by the raw category string and put into the localized
            // "You Own: {0}" pattern, so 4 owned gives "You Own: 4".
            int iAmountOwned = AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned(cType.Category);
			string resultString = Strings.GetString("You Own: {0}");
            youOwnLabel.text = string.Format(resultString, iAmountOwned);
        }

        //Set up the Action Buttons
        int i;
        // Example: with iMaxItemsAllowed 2 and items {a, null, c}, slot 1 shows a, slot 2 is
        // cleared because its entry is null, and slot 3 is cleared by the next loop even though c
        // is present.
        for (i = 0; i < iMaxItemsAllowed; ++i)
        {
            if (items[i] != null)
            {
                SetUpOneItem(items[i], i);
            }
            else
            {
                SetUpNullItem(i);
            }
        }
        // Clears every slot past the allowed count so offers from an earlier Set call do not stay
        // visible or clickable.
        for( i = iMaxItemsAllowed; i < 3; ++i )
        {
            SetUpNullItem( i );
        }
        
    }

    /// <summary>
    /// Index 0 fills slot 1, 1 fills slot 2, and any other index fills slot 3. The pack is stored
    /// for that slot's click handler, and the slot's name label gets the localized pack name.
    /// </summary>
    private void SetUpOneItem( ConsumablePack item, int itemIndex )
    {
        if( itemIndex == 0 )
        {
            _item1 = item;

            if( namePack1Label != null )
            {
                namePack1Label.text = Strings.GetString(item.Name);
            }

            // HARD pricing shows the hard-currency button and price; any other currency type shows
            // the soft one. Both buttons are set on every call, so a slot switching type hides the
            // old button, and a price label is written only when its button exists.
            if (item.PriceCurrencyType == ECurrencyType.HARD)
            {
                if( SoftCurrencyButton1 != null )
                {
                    SoftCurrencyButton1.SetActive( false );
                }
                if( HardCurrencyButton1 != null )
                {
                    HardCurrencyButton1.SetActive( true );

                    if( HardCurrencyPrice1 != null )
                    {
                        HardCurrencyPrice1.text = item.GetPriceForUser().ToString();
                    }
                }
            }
            else
            {
                if( HardCurrencyButton1 != null )
                {
                    HardCurrencyButton1.SetActive( false );
                }
                if( SoftCurrencyButton1 != null )
                {
                    SoftCurrencyButton1.SetActive( true );
                    if( SoftCurrencyPrice1 != null )
                    {
                        SoftCurrencyPrice1.text = item.GetPriceForUser().ToString();
                    }
                }
            }
        }
        else if( itemIndex == 1 )
        {
            _item2 = item;

            if( namePack2Label != null )
            {
                namePack2Label.text = Strings.GetString(item.Name);
            }
            if( item.PriceCurrencyType == ECurrencyType.HARD )
            {
                if( SoftCurrencyButton2 != null )
                {
                    SoftCurrencyButton2.SetActive( false );
                }
                if( HardCurrencyButton2 != null )
                {
                    HardCurrencyButton2.SetActive( true );
                    if( HardCurrencyPrice2 != null )
                    {
                        HardCurrencyPrice2.text = item.GetPriceForUser().ToString();
                    }
                }
            }
            else
            {
                if( HardCurrencyButton2 != null )
                {
                    HardCurrencyButton2.SetActive( false );
                }
                if( SoftCurrencyButton2 != null )
                {
                    SoftCurrencyButton2.SetActive( true );
                    if( SoftCurrencyPrice2 != null )
                    {
                        SoftCurrencyPrice2.text = item.GetPriceForUser().ToString();
                    }
                }
            }
        }
        else
        {
            _item3 = item;

            if( namePack3Label != null )
            {
                namePack3Label.text = Strings.GetString(item.Name);
            }
            if( item.PriceCurrencyType == ECurrencyType.HARD )
            {
                if( SoftCurrencyButton3 != null )
                {
                    SoftCurrencyButton3.SetActive( false );
                }
                if( HardCurrencyButton3 != null )
                {
                    HardCurrencyButton3.SetActive( true );
                    if( HardCurrencyPrice3 != null )
                    {
                        HardCurrencyPrice3.text = item.GetPriceForUser().ToString();
                    }
                }
            }
            else
            {
                if( HardCurrencyButton3 != null )
                {
                    HardCurrencyButton3.SetActive( false );
                }
                if( SoftCurrencyButton3 != null )
                {
                    SoftCurrencyButton3.SetActive( true );
                    if( SoftCurrencyPrice3 != null )
                    {
                        SoftCurrencyPrice3.text = item.GetPriceForUser().ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears one slot with the same index mapping as SetUpOneItem: drops the stored pack so its
    /// click handler passes null, empties the name and hides both buttons; the price labels keep
    /// their old text.
    /// </summary>
    private void SetUpNullItem( int itemIndex )
    {
        if( itemIndex == 0 )
        {
            _item1 = null;

            if( namePack1Label != null )
            {
                namePack1Label.text = string.Empty;
            }
            if( SoftCurrencyButton1 != null )
            {
                SoftCurrencyButton1.SetActive( false );
            }
            if( HardCurrencyButton1 != null )
            {
                HardCurrencyButton1.SetActive( false );
            }
        }
        else if( itemIndex == 1 )
        {
            _item2 = null;

            if( namePack2Label != null )
            {
                namePack2Label.text = string.Empty;
            }
            if( SoftCurrencyButton2 != null )
            {
                SoftCurrencyButton2.SetActive( false );
            }
            if( HardCurrencyButton2 != null )
            {
                HardCurrencyButton2.SetActive( false );
            }
        }
        else
        {
            _item3 = null;

            if( namePack3Label != null )
            {
                namePack3Label.text = string.Empty;
            }
            if( SoftCurrencyButton3 != null )
            {
                SoftCurrencyButton3.SetActive( false );
            }
            if( HardCurrencyButton3 != null )
            {
                HardCurrencyButton3.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Passes the pack in slot 1; when the last Set cleared that slot, the callback receives null.
    /// </summary>
    public void ClickAction1()
    {
        if( _action != null )
        {
            _action( _item1 );
        }
    }

    /// <summary>
    /// Same as ClickAction1, for slot 2.
    /// </summary>
    public void ClickAction2()
    {
        if( _action != null )
        {
            _action( _item2 );
        }
    }

    /// <summary>
    /// Same as ClickAction1, for slot 3.
    /// </summary>
    public void ClickAction3()
    {
        if( _action != null )
        {
            _action( _item3 );
        }
    }
}
