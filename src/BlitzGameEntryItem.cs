/*
 * Fills one blitz contest row from a Blitz and keeps that blitz and a callback, so ClickAction can
 * hand the same blitz back. Set writes the localized labels, then shows either the green button
 * with the hard-currency icon or the blue button with the soft-currency icon.
 */
using UnityEngine;

using Zenmetor.Localization;

public class BlitzGameEntryItem : MonoBehaviour
{
	public UILabel name;
	public UILabel entryFeeLabel;
	public UILabel rewardTitle;
	public UILabel reward;
    public UILabel price;
    public GameObject BuyButtonBlue;
    public GameObject BuyButtonGreen;
    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;

    private Blitz activeBlitz;
    
    System.Action<Blitz> _clickAction;
        
    public void Set(Blitz blitz, System.Action<Blitz> clickAction)
    {
        activeBlitz = blitz;
        _clickAction = clickAction;
        
        if(name != null)
			name.text = Strings.GetString(blitz.Name);
		
		if(rewardTitle != null)
			rewardTitle.text = Strings.GetString("Prize Purse");
		
		if(entryFeeLabel != null)
			entryFeeLabel.text = Strings.GetString("Entry Fee");

        // Only the exact, case-sensitive value HARD picks the green hard-currency set; any other
        // value falls to the blue soft set. The four button and icon objects are used without null
        // checks here, so they must be assigned.
        if (blitz.CurrencyType.Equals("HARD"))
        {         
            BuyButtonBlue.SetActive( false );
            SoftCurrencyIcon.SetActive( false );
            BuyButtonGreen.SetActive( true );
            HardCurrencyIcon.SetActive( true );
        }
        else
        {
			BuyButtonGreen.SetActive( false );
			HardCurrencyIcon.SetActive( false );
            BuyButtonBlue.SetActive( true );
            SoftCurrencyIcon.SetActive( true );
        }          

        if(reward != null)
        {
            reward.text = blitz.WinRewardAmount.ToString();
        }

        if (price != null)
        {
            price.text = blitz.Cost.ToString();
        }
    }

    private void ClickAction()
    {
        if(_clickAction != null)
            _clickAction(activeBlitz);
    }
}
