/*
 * Shows how many "Franchise Player Coin" consumables the user owns, and its buy button sends the
 * shell to the consumables screen.
 */
using UnityEngine;
using Zenmetor.Localization;

public class FranchiseCoinsItem : MonoBehaviour
{
    public UILabel CoinsLabel;
	
    public void UpdateCount()
    {
        if (CoinsLabel != null)
        {
            CoinsLabel.text = AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned("Franchise Player Coin").ToString();
        }
    }
    private void BuyTokensPressed()
    {
        ShellManager.Instance.ConsumablesPressed();
    }
}
