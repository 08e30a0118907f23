/*
 * Shows a leaderboard reward's quantity with a Gold or Cash suffix and the matching currency icon.
 */
using UnityEngine;

public class RewardItemCurrency : MonoBehaviour
{
    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;
    public UILabel RewardDescriptionLabel;

    public void Set(LeaderboardRewardItem item)
    {
        // Example: a hard-currency reward of 250 reads "250" plus the localized "Gold"; if either
        // icon is unassigned, or the type is neither currency, the bare quantity is shown and the
        // icons are left as they were.
        string strXPReward = item.Quantity.ToString();
        if (HardCurrencyIcon != null && SoftCurrencyIcon != null)
        {
            if (item.IsHardCurrency())
            {
                HardCurrencyIcon.SetActive(true);
                SoftCurrencyIcon.SetActive(false);
                strXPReward += " " + Zenmetor.Localization.Strings.GetString("Gold");
            }
            else if (item.IsSoftCurrency())
            {
                HardCurrencyIcon.SetActive(false);
                SoftCurrencyIcon.SetActive(true);
                strXPReward += " " + Zenmetor.Localization.Strings.GetString("Cash");
            }
            else
            {
                Debug.Log("This reward is not supported");
            }
        }

        if (RewardDescriptionLabel != null)
        {
            RewardDescriptionLabel.text = strXPReward;
        }
    }
}
