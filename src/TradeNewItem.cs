/*
 * Shows a draft pick offered in exchange for all of the user's inactive players and passes that
 * pick to the stored callback when it is clicked. Set must run before ClickAction, which does
 * nothing while no callback is stored.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class TradeNewItem : MonoBehaviour
{
    public UILabel abbreviation;
    public UILabel name;
    public UILabel description;
    public UILabel price;
	public UILabel title;
	public GameObject BuyButton;

    DraftPick _dp;
    Action<DraftPick> _tradeAction;

    public void Set(DraftPick dp, Action<DraftPick> tradeAction, int iNumberInactivePlayers)
    {
        _dp = dp;
        _tradeAction = tradeAction;

		if (title != null)
		{
			title.text = Strings.GetString("Trade For:");
		}
        if (name != null)
        {
            // The pick name is passed through localisation lookup and then uppercased; the
            // abbreviation is shown exactly as stored.
            name.text = Strings.GetString(dp.Name).ToUpper();
        }
        if (abbreviation != null)
        {
            abbreviation.text = dp.Abbreviation;
        }
        if (description != null)
        {
            // The count fills the {0} slot of the localised sentence, so 4 inactives reads as
            // Trade All 4 of Your Inactives.
            description.text = String.Format(Strings.GetString("Trade All {0} of Your Inactives for this Pick"), iNumberInactivePlayers);
        }
        if (price != null)
        {
			price.text = Strings.GetString("Trade");
        }
    }

    public void ClickAction()
    {
        if (_tradeAction != null)
        {
            _tradeAction(_dp);
        }
    }
}
