/*
 * Fills one row of reward slots with optional left and middle header labels, for prime standings
 * or a plain reward list. A Set overload stores the standing, rewards and label texts. The
 * creation source decides which header labels show, and then the header and reward slots are
 * built. A standing supplies its own Items as the rewards and its place range for a rank label.
 */
using UnityEngine;
using Zenmetor.Localization;

public class PrimeRankedRewardItem : MonoBehaviour
{
	/// <summary>
	/// Left label content: hidden, a tier text given by the caller, or a rank built from the
	/// standing.
	/// </summary>
	private enum HeaderDescriptorLeft
	{
		None,
		Tier,
		Rank,
	}

	private enum HeaderDescriptorMiddle
	{
		None,
		Points,
	}

	/// <summary>
	/// Caller context; here it only selects which header labels appear.
	/// </summary>
	public enum CreationSource
	{
		Self,	// Source is the same as the item

		CompetePrimeMenu,
		DialogPrimeProgressDialog,
		DialogPrimeEventIntro,
		DialogPrimeReward,
		DialogRewardGeneric,
	}

	public UILabel LeftLabel;
	public UILabel MiddleLabel;
	public GameObject LeftLabelRoot;
	public GameObject MiddleLabelRoot;
	public RewardItem[] RewardItems;
	public GameObject SingleRewardPlayerItemRoot;
	public PlayerItem SingleRewardPlayerItem;
	public GameObject SingleRewardPlayerItemRootSmall;
	public PlayerItem SingleRewardPlayerItemSmall;

	private PrimeEventFinalStandings standing;
	private RewardData[] rewards;
	private string leftHeaderLabel;
	private string middleHeaderLabel;
	private HeaderDescriptorLeft headerDescriptorLeft;
	private HeaderDescriptorMiddle headerDescriptorMiddle;


	/// <summary>
	/// Reads standing.Items before any check, so the standing must be non-null.
	/// </summary>
	public void Set(PrimeEventFinalStandings standing, CreationSource source)
	{
		Set(standing, standing.Items, null, null, source);
	}

	public void Set(RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		Set(null, rewards, leftHeaderLabel, middleHeaderLabel, source);
	}

	public void Set(RewardData[] rewards, CreationSource source)
	{
		Set(null, rewards, null, null, source);
	}

	private void Set(PrimeEventFinalStandings standing, RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		InternalInit(standing, rewards, leftHeaderLabel, middleHeaderLabel, source);

		BuildHeader();
		BuildRewardUI();
	}

	private void InternalInit(PrimeEventFinalStandings standing, RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		this.standing = standing;
		this.rewards = rewards;
		this.leftHeaderLabel = leftHeaderLabel;
		this.middleHeaderLabel = middleHeaderLabel;

		// Only the prime progress dialog shows caller-given texts, the tier label on the left and
		// the points label in the middle.
		switch (source)
		{
			case CreationSource.DialogPrimeReward:
			case CreationSource.DialogRewardGeneric:
			{
				headerDescriptorLeft = HeaderDescriptorLeft.None;
				headerDescriptorMiddle = HeaderDescriptorMiddle.None;
			}
			break;
		
			case CreationSource.CompetePrimeMenu:
			case CreationSource.DialogPrimeEventIntro:
			{
				headerDescriptorLeft = HeaderDescriptorLeft.Rank;
				headerDescriptorMiddle = HeaderDescriptorMiddle.None;
			}
			break;

			case CreationSource.DialogPrimeProgressDialog:
			{
				headerDescriptorLeft = HeaderDescriptorLeft.Tier;
				headerDescriptorMiddle = HeaderDescriptorMiddle.Points;
			}
			break;
		}
	}

	private void BuildHeader()
	{
		switch (headerDescriptorLeft)
		{
			case HeaderDescriptorLeft.None:
			{
				if (LeftLabelRoot != null)
				{
					LeftLabelRoot.SetActive(false);
				}
			}
			break;

			case HeaderDescriptorLeft.Rank:
			{
				if (LeftLabel != null && standing != null)
				{
					// A single place reads, for example, RANK #3; a range reads RANK #4-10.
					if (standing.MinPlace == standing.MaxPlace)
					{
						LeftLabel.text = string.Format(Strings.GetString("RANK #{0}"), standing.MinPlace);
					}
					else
					{
						LeftLabel.text = string.Format(Strings.GetString("RANK #{0}-{1}"), standing.MinPlace, standing.MaxPlace);
					}
				}

				if (LeftLabelRoot != null)
				{
					LeftLabelRoot.SetActive(true);
				}
			}
			break;

			case HeaderDescriptorLeft.Tier:
			{
				if (LeftLabel != null)
				{
					LeftLabel.text = leftHeaderLabel;
				}

				if (LeftLabelRoot != null)
				{
					LeftLabelRoot.SetActive(true);
				}
			}
			break;
		}

		switch (headerDescriptorMiddle)
		{
			case HeaderDescriptorMiddle.None:
			{
				if (MiddleLabelRoot != null)
				{
					MiddleLabelRoot.SetActive(false);
				}
			}
			break;

			case HeaderDescriptorMiddle.Points:
			{
				if (MiddleLabel != null)
				{
					MiddleLabel.text = middleHeaderLabel;
				}

				if (MiddleLabelRoot != null)
				{
					MiddleLabelRoot.SetActive(true);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows one slot per reward and hides the rest; rewards beyond the slot count are not shown,
	/// an empty array hides every slot, and a null array leaves the slots unchanged.
	/// </summary>
	private void BuildRewardUI()
	{
		if (rewards != null)
		{
			int maxRewards = rewards.Length - 1;
			bool moveRewards = false;
			// With three or more rewards the first two swap slots; rewards A, B, C show as B, A,
			// C.
			if (rewards.Length > 2)
			{
				moveRewards = true;
			}

			for (int i = 0; i < RewardItems.Length; i++)
			{
				RewardItem item = RewardItems[i];
				if (i <= maxRewards)
				{
					//	Set highlights for single allstar rewards here, that way there's only one spot to do it if we need to remave the Allstar
					if (maxRewards == 0 && rewards[i].IsPlayer == true)
					{
						// A lone player reward uses the large player item; with several rewards
						// slot 0 gets the small one whatever its reward, assigned before the swap,
						// so with three or more it shows the second reward.
						item.FreeAgentRoot = SingleRewardPlayerItemRoot;
						item.FreeAgent = SingleRewardPlayerItem;
					}
					if (maxRewards > 0 && i == 0)
					{
						item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
						item.FreeAgent = SingleRewardPlayerItemSmall;
					}

					RewardData data = rewards[i];

					if (moveRewards)
					{
						if (i == 0)
						{
							data = rewards[1];
						}
						else if (i == 1)
						{
							data = rewards[0];
						}
					}
					
					item.Set(data);

					item.gameObject.SetActive(true);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
	}
}
