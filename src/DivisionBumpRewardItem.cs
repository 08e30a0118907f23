/*
 * Shows a division's uppercased localized name, its rank icon and the rewards collected, filling
 * the reward slots in order and hiding any slot beyond the reward count.
 */
using UnityEngine;

public class DivisionBumpRewardItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite RankIcon;
    public UILabel RewardsLabel;
    public RewardItem[] items;

    public void Set(ProgressionDivision pd, RewardData[] rewards)
    {
        if (NameLabel != null)
        {
            NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
        }

        if (RankIcon != null && pd != null)
        {
            RankIcon.spriteName = pd.IconName;
        }

        if (RewardsLabel != null)
        {
            RewardsLabel.text = Zenmetor.Localization.Strings.GetString("Rewards Collected:");
        }

        if (items != null)
        {
            // Example: four slots and two rewards set and show slots 0 and 1 and hide slots 2 and
            // 3; rewards beyond the slot count are not shown.
            for (int index = 0; index < items.Length; index++)
            {
                if (index < rewards.Length)
                {
                    items[index].Set(rewards[index]);
                    items[index].gameObject.SetActive(true);
                }
                else
                {
                    items[index].gameObject.SetActive(false);
                }
            }
        }
    }
}
