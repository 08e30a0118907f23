/*
 * Shows the player's final rank together with either a no-prize view or a single reward item
 * chosen by the number of rewards.
 */
using UnityEngine;

public class DialogPrimeReward : UIDialog
{
	public GameObject[] PrizeRoots;
	public GameObject[] NoPrizeRoots;

	public PrimeRankedRewardItem RewardItem;
	public PrimeRankedRewardItem RewardTwoItemsItem;

	public UILabel RankedLabel;

	public void Init(long finalRank, RewardData[] rewards)
	{
		// Null or empty rewards show the no-prize roots and hide the prize roots. The rank label
		// is still set below.
		if (rewards == null || rewards.Length == 0)
		{
			SetObjectsActive(PrizeRoots, false);
			SetObjectsActive(NoPrizeRoots, true);
		}
		else
		{
			SetObjectsActive(NoPrizeRoots, false);
			SetObjectsActive(PrizeRoots, true);

			// Both reward items are hidden first, so at most one is left active. That is the
			// two-item version when there are exactly two rewards and it is assigned, and
			// otherwise the single version.
			if (RewardItem != null)
			{
				RewardItem.gameObject.SetActive(false);
			}

			if (RewardTwoItemsItem != null)
			{
				RewardTwoItemsItem.gameObject.SetActive(false);
			}

			if (RewardTwoItemsItem != null && rewards.Length == 2)
			{
				RewardTwoItemsItem.gameObject.SetActive(true);
				RewardTwoItemsItem.Set(rewards, PrimeRankedRewardItem.CreationSource.DialogPrimeReward);
			}
			else if (this.RewardItem != null)
			{
				this.RewardItem.gameObject.SetActive(true);
				this.RewardItem.Set(rewards, PrimeRankedRewardItem.CreationSource.DialogPrimeReward);
			}
		}

		if (RankedLabel != null)
		{
			RankedLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("YOU RANKED #{0}"), finalRank);
		}
	}

	/// <summary>
	/// A null array is skipped, but entries inside a non-null array are used without a null check.
	/// </summary>
	void SetObjectsActive(GameObject[] objs, bool active)
	{
		if (objs != null)
		{
			for (int i = 0; i < objs.Length; i++)
			{
				objs[i].SetActive(active);
			}
		}
	}
}
