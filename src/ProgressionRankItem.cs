/*
 * Fills one row of a division list: the upper-cased division name and icon, a blue or grey
 * highlight depending on whether this is the player's current division, and the reward slots.
 * Rewards are matched to slots by index.
 */
using UnityEngine;

public class ProgressionRankItem : MonoBehaviour {

    #region Member Variables
    public UILabel NameLabel;
    public UISprite RankIcon;
    public UILabel RewardsLabel;
    public RewardItem[] items;
    public GameObject BlueHighlight;
    public GameObject GreyHighlight;
    #endregion


    #region Public Methods
    public void Set(ProgressionDivision pd, bool bCurrent, RewardData[] rewards) {

        if (NameLabel != null) {
            NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
        }

        if (RankIcon != null && pd != null) {
            RankIcon.spriteName = pd.IconName;
        }

        if (BlueHighlight != null) {
            BlueHighlight.SetActive(bCurrent);
            GreyHighlight.SetActive(false);
        }

        // Overrides the block above for a non-current row, so grey shows instead of blue.
        if (!bCurrent) {
            BlueHighlight.SetActive(false);
            GreyHighlight.SetActive(true);
        }

        if (RewardsLabel != null) {
			RewardsLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Rewards:");
        }

        if (items != null) {
            for (int iRewards = 0; iRewards < items.Length; ++iRewards) {

                // For example, with 4 slots and 2 rewards, slots 0 and 1 show and slots 2 and 3
                // hide. Rewards beyond the slot count are not shown.
                if (iRewards < rewards.Length) {
                    items[iRewards].Set(rewards[iRewards]);
                    items[iRewards].gameObject.SetActive(true);
                } else {
                    items[iRewards].gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
}
