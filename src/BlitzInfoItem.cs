/*
 * Fills the all-time winnings row with a localized title and name, shows the hard-currency icon,
 * and prints TotalBlitzWinnings from the current user data. Each label or icon that is not
 * assigned is skipped.
 */
using UnityEngine;

using Zenmetor.Localization;

public class BlitzInfoItem : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel NameLabel;
    public UILabel AmountLabel;
	public GameObject HardCurrencyIcon;

	public void Set()
	{
		if(TitleLabel != null)
		{
			TitleLabel.text = Strings.GetString("All-Time Winnings");	
		}
		if(NameLabel != null)
		{
			NameLabel.text = Strings.GetString("Total Gold");
		}
		
		if(HardCurrencyIcon != null)
		{
			HardCurrencyIcon.SetActive(true);
		}
		
		if (AmountLabel != null)
		{
			int bonusAmount = AppManager.Instance.UserData.MiscUserData.TotalBlitzWinnings;
			AmountLabel.text = bonusAmount.ToString();
		}
	}
}
