/*
 * Fills one store row for a draft pick and routes taps on it. Set reads how many of the pick the
 * user owns and picks buy mode when none are owned or open mode when one or more are. It keeps
 * that mode in buyMode and the pick in _dp, so ClickAction and InfoAction act on whatever the
 * latest Set call stored. Labels, round icons and the blue or green button are switched to match
 * the mode and the pick's currency. Each action checks whether players are available for the pick,
 * then shows either the draft pick popup or the no-players popup.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DraftPickNewItem : MonoBehaviour
{
	public UILabel 		abbreviation;
	public UILabel 		name;
	public UILabel 		description;
	public UILabel 		price;
	public GameObject	BuyButtonBlue;
	public GameObject	BuyButtonGreen;
    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;
	private DraftPick 	_dp;
	private bool 		buyMode;
    public UnityEngine.Transform DraftPickLocation;

    public GameObject numberOnePickIcon;
    public GameObject firstRoundPickIcon;
    public GameObject secondRoundPickIcon;
    public GameObject lateRoundPickIcon;
    public GameObject positionalPickIcon;

    /// <summary>
    /// Returns false in buy mode and true when the user owns at least one, so a caller can tell the
    /// two states apart. Every UI reference is optional and is skipped when unassigned.
    /// </summary>
    public bool Set(DraftPick dp)
    {
        int owned = AppManager.Instance.UserData.DraftPicksOwned.Ownes(dp);
        if (owned == 0)
        {
            buyMode = true;
        }
        else
        {
            buyMode = false;
        }

        _dp = dp;
        if (name != null)
        {
            name.text = Strings.GetString(dp.Name).ToUpper();
        }
        if (abbreviation != null)
        {
            abbreviation.text = dp.Abbreviation;
        }
        // Records whether any of the four round icons matched the pick ID, so the positional icon
        // can act as the fallback.
        bool hasPickIcon = false;
        if (numberOnePickIcon != null)
        {
            numberOnePickIcon.SetActive(dp.ID == "NumberOneDraftPick");
            if (numberOnePickIcon.activeSelf)
            {
                hasPickIcon = true;
            }
        }
        if (firstRoundPickIcon != null)
        {
            firstRoundPickIcon.SetActive(dp.ID == "FirstRoundDraftPick");
            if (firstRoundPickIcon.activeSelf)
            {
                hasPickIcon = true;
            }
        }
        if (secondRoundPickIcon != null)
        {
            secondRoundPickIcon.SetActive(dp.ID == "SecondRoundDraftPick");
            if (secondRoundPickIcon.activeSelf)
            {
                hasPickIcon = true;
            }
        }
        if (lateRoundPickIcon != null)
        {
            lateRoundPickIcon.SetActive(dp.ID == "LateRoundDraftPick");
            if (lateRoundPickIcon.activeSelf)
            {
                hasPickIcon = true;
            }
        }
        // The positional icon shows only when no round icon was turned on, for example for an ID
        // that is not one of the four listed. An unassigned round icon counts as not shown.
        if (positionalPickIcon != null)
        {
            positionalPickIcon.SetActive(!hasPickIcon);
        }
        if (buyMode)
        {
		    if(description != null)
		    {
			    description.text = Strings.GetString(dp.Description);
		    }
		    if(price != null)
		    {
			    price.text = dp.GetPriceForUser().ToString();
		    }
            // Soft-currency picks use the blue button with the soft icon. Any other currency type
            // uses the green button with the hard icon, and the other button is hidden.
            if (dp.PriceCurrencyType == ECurrencyType.SOFT)
		    {
			    if(BuyButtonBlue != null)
			    {
                    if (SoftCurrencyIcon != null)
                    {
                        SoftCurrencyIcon.SetActive(true);
                    }
                    BuyButtonBlue.SetActive(true);
				}
				if(BuyButtonGreen != null)
				{
					BuyButtonGreen.SetActive(false);
				}
		    }
		    else
		    {
			    if(BuyButtonGreen != null)
			    {
                    if (HardCurrencyIcon != null)
                    {
                        HardCurrencyIcon.SetActive(true);
                    }
                    BuyButtonGreen.SetActive(true);
			    }
			    if(BuyButtonBlue != null)
			    {
				    BuyButtonBlue.SetActive(false);
			    }
		    }
            return false;
        }
        else
        {
            // In open mode the price label shows the "Open" text instead of a price, and the
            // description gives the owned count. For example, 3 owned fills "{0} Owned" with 3.
            if (price != null)
            {
                price.text = Strings.GetString("Open");
            }
            if (description != null)
            {
                description.text = string.Format(Strings.GetString("{0} Owned"), owned);
            }
            // The blue button stays visible as the open button but without its currency icon,
            // while the green button and the hard icon are hidden.
            if (BuyButtonBlue != null)
            {
                if (SoftCurrencyIcon != null)
                {
                    SoftCurrencyIcon.SetActive(false);
                }
                BuyButtonBlue.SetActive(true);
            }
            if (BuyButtonGreen != null)
            {
                if (HardCurrencyIcon != null)
                {
                    HardCurrencyIcon.SetActive(false);
                }
                BuyButtonGreen.SetActive(false);
            }
            return true;
        }
    }
	/// <summary>
	/// Dispatches on the mode chosen by the last Set call. Before any Set, buyMode is false and _dp
	/// is null.
	/// </summary>
	public void ClickAction()
	{
        if (buyMode)
		{
            OnDraftPickBuy(_dp);
		}
		else
		{
            OnDraftPickOpen(_dp);
		}
	}
    public void InfoAction()
    {
        OnDraftPickInfo(_dp);
    }
    /// <summary>
    /// Passes true as the third availability argument and false to the popup, the reverse of the
    /// buy and open paths, which pass false and true.
    /// </summary>
    private void OnDraftPickInfo(DraftPick dp)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, true))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, false);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }
    private void OnDraftPickBuy(DraftPick dp)
    {
        // When the user owns no draft picks at all, this sets a flag on user data before the popup
        // is shown.
        if (!AppManager.Instance.UserData.DoesUserOwnAnyDraftPicks())
        {
            AppManager.Instance.UserData.bTemporarilyDisableDraftPickHelp = true;
        }
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, true);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }
	/// <summary>
	/// Runs the same availability check and popups as the buy path, but leaves the help flag
	/// untouched.
	/// </summary>
	private void OnDraftPickOpen(DraftPick dp)
	{
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, true);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
	}
}
