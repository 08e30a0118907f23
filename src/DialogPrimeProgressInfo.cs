/*
 * Builds a scrolling list of a user's progress in a prime event. Set is the entry point.
 * InternalInit clears the table, scrolls it to the top and caches the user data and the matching
 * config. The build steps then read those cached fields and add rows in a fixed order: one info
 * row, one progress-rewards row, the uncollected point tiers from highest to lowest, then the
 * collected tiers from highest to lowest. CloseAction closes the dialog only when the shell
 * accepts the click.
 */
using UnityEngine;

public class DialogPrimeProgressInfo : UIDialog
{
	public UIVTable table;

	public GameObject PrimeProgressInfoItem;
	public GameObject PrimeProgressRewardItemPrefab;
	public GameObject PrimeRankRewardItemPrefab;
	public GameObject PrimeRankRewardTwoItemPrefab;
	public GameObject PrimeProgressRewardCollectedItemPrefab;

	/// <summary>
	/// Both fields are cached by InternalInit and read by the build steps, and each Set call
	/// replaces them.
	/// </summary>
	private UserPrimeEventData userPrimeEventData = null;
	private PrimeEventConfig primeEventConfig = null;


	public void Set(UserPrimeEventData uped)
	{
		InternalInit(uped);
		BuildPrimeProgressInfoItem();
		BuildPrimeProgressRewardItem();
		BuildPrimeRankRewardItems();
		BuildPrimeProgressRewardCollectedItems();
	}

	/// <summary>
	/// Clearing first lets Set run again on the same dialog without duplicating rows. This step
	/// must come before the build steps because they read the fields it assigns.
	/// </summary>
	void InternalInit(UserPrimeEventData uped)
	{
		table.Clear();
		table.SetScrollY(0.0f);

		userPrimeEventData = uped;
		primeEventConfig = AppManager.Instance.Configuration.PrimeEventsList.GetByID(userPrimeEventData.PrimeEventID);
	}

	void BuildPrimeProgressInfoItem()
	{
		if (PrimeProgressInfoItem != null)
		{
			GameObject go = (GameObject)Object.Instantiate(PrimeProgressInfoItem);
			if (go != null)
			{
				table.AddItem(go);

				// IMPORTANT - just match the other examples of doing this
				ShellMenu.SetForwardEventsTarget(go, table.gameObject);
			}
		}
	}

	void BuildPrimeProgressRewardItem()
	{
		if (PrimeProgressRewardItemPrefab != null)
		{
			GameObject go = (GameObject)Object.Instantiate(PrimeProgressRewardItemPrefab);
			if (go != null)
			{
				table.AddItem(go);

				PrimeProgressRewardsItem itemController = go.GetComponent<PrimeProgressRewardsItem>();

				if (itemController != null)
				{
					itemController.Set(userPrimeEventData, PrimeProgressRewardsItem.CreationSource.DialogPrimeProgressDialog);
				}

				// IMPORTANT - just match the other examples of doing this
				SetForwardEventsTarget(go, table.gameObject);
			}
		}
	}

	void BuildPrimeRankRewardItems()
	{
		// A missing config skips the tier rows here and in the collected step. The info row and
		// the progress-rewards row have already been added by then.
		if (primeEventConfig == null)
		{
			Debug.LogError("DialogPrimeProgressInfo::BuildPrimeRankRewardItems - PrimeEvent Could not be found by ID");
			return;
		}

		int totalThresholdCount = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
		// Walks down from the last tier to the one just after the last collected index. Example: 5
		// thresholds with LastCollectedPointThresholdRewardIndex 1 give i = 4, 3, 2, labelled TIER
		// 5, 4, 3. An index of -1 lists every tier, and an index at or past the last tier lists
		// none.
		for (int i = totalThresholdCount - 1; i > userPrimeEventData.LastCollectedPointThresholdRewardIndex; i--)
		{
			PrimeEventThreshold threshold = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
			GameObject prefab = null;
			// Exactly two items selects the two-item prefab and any other count uses the single
			// prefab. If the chosen prefab is unassigned, that tier is skipped.
			if (threshold.Items.Length == 2)
			{
				prefab = PrimeRankRewardTwoItemPrefab;
			}
			else
			{
				prefab = PrimeRankRewardItemPrefab;
			}

			if (prefab != null)
			{
				GameObject go = (GameObject)Object.Instantiate(prefab);
				if (go != null)
				{
					table.AddItem(go);

					PrimeRankedRewardItem itemController = go.GetComponent<PrimeRankedRewardItem>();

					if (itemController != null)
					{
						// Tiers are shown 1-based, so index i appears as TIER i+1.
						string tierStr = string.Format(Zenmetor.Localization.Strings.GetString("TIER {0}"), (i + 1));
						string pointsStr = string.Format(Zenmetor.Localization.Strings.GetString("{0} POINTS"), (threshold.Points));

						itemController.Set(threshold.Items, tierStr, pointsStr, PrimeRankedRewardItem.CreationSource.DialogPrimeProgressDialog);
					}

					// IMPORTANT - just match the other examples of doing this
					SetForwardEventsTarget(go, table.gameObject);
				}
			}
		}
	}

	void BuildPrimeProgressRewardCollectedItems()
	{
		if (primeEventConfig == null)
		{
			Debug.LogError("DialogPrimeProgressInfo::BuildPrimeProgressRewardCollectedItems - PrimeEvent Could not be found by ID");
			return;
		}

		// Continues where the previous loop stopped, from the last collected index down to 0. With
		// index 1 this adds TIER 2 then TIER 1; with -1 it adds nothing.
		for (int i = userPrimeEventData.LastCollectedPointThresholdRewardIndex; i >= 0; i--)
		{
			if (PrimeProgressRewardCollectedItemPrefab != null)
			{
				GameObject go = (GameObject)Object.Instantiate(PrimeProgressRewardCollectedItemPrefab);
				if (go != null)
				{
					table.AddItem(go);

					LeadersItemMinimum itemController = go.GetComponent<LeadersItemMinimum>();

					if (itemController != null)
					{
						PrimeEventThreshold threshold = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
						string tierStr = string.Format(Zenmetor.Localization.Strings.GetString("TIER {0}"), (i + 1));
						string pointsStr = string.Format(Zenmetor.Localization.Strings.GetString("{0} POINTS - COLLECTED"), (threshold.Points));

						itemController.Set(tierStr, pointsStr, threshold.Points.ToString(), false);
					}

					// IMPORTANT - just match the other examples of doing this
					SetForwardEventsTarget(go, table.gameObject);
				}
			}
		}
	}

	void CloseAction()
	{
		// If the shell rejects the click on this dialog's collider as an X-button press, nothing
		// happens. Otherwise the slide sound plays and the dialog closes.
		if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>(), ShellClickResponder.ClickType.XBtn))
		{
			return;
		}

		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
}
