/*
 * Draws an event progress bar with tier notches, a header and a collect prompt. It serves either a
 * prime event, where the player's score is measured against point thresholds, or a tiered spender
 * event, where gold spent is measured against tiers. A public Set overload stores the data, looks
 * up the matching config by event ID and picks layout descriptors from the creation source. The
 * progress bar, notches, header and collect UI are then built in that order. The creation source
 * also decides which of the two data sets each later step reads. Building the bar sets a flag that
 * the collect step reads.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;


public class PrimeProgressRewardsItem : MonoBehaviour
{
	/// <summary>
	/// Which header element is shown: the info button, or the label with the player's points or
	/// gold spent.
	/// </summary>
	private enum HeaderDescriptor
	{
		InfoButton,
		PointsLabel,
	}

	/// <summary>
	/// How much of the event the bar covers: progress toward the next uncollected tier alone, or
	/// the whole event split into equal segments per tier.
	/// </summary>
	private enum ProgressBarDescriptor
	{
		HighestUncollectedTier,
		AllTiers,
	}

	/// <summary>
	/// Whether tier notches are placed along the bar.
	/// </summary>
	private enum ProgressBarNotchDescriptor
	{
		IncludeNotches,
		ExcludeNotches,
	}

	/// <summary>
	/// Caller context; it selects the layout descriptors and whether the prime or the tiered
	/// spender data is read.
	/// </summary>
	public enum CreationSource
	{
		Self,	// Source is the same as the item

		CompetePrimeMenu,
		DialogPrimeProgressDialog,
		DialogTieredSpenderInfo,
	}

	public GameObject ProgressBarRoot;
	public GameObject CollectRoot;
	public GameObject InfoButtonRoot;
	public GameObject UserPointsRoot;
	public UISprite ProgressSprite;
	public UILabel HeaderPointsLabel;
	public Transform ProgressBarLeft;
	public Transform ProgressBarRight;
	public GameObject ProgressNotchPrefab;
	/// <summary>
	/// Tints chosen by creation source: the prime colours for the prime menu and progress dialog,
	/// the tiered spender colours for the tiered spender dialog.
	/// </summary>
	public Color ProgressBarColorPrimeUI;
	public Color ProgressBarColorTieredSpenderUI;
	public Color PointsLabelColorPrimeUI;
	public Color PointsLabelColorTieredSpenderUI;

	/// <summary>
	/// Per Set call one data field is given and the other is null; each config is looked up from
	/// the app configuration by its data's event ID.
	/// </summary>
	private UserPrimeEventData primeEventData;
	private UserTieredSpendingEventData utseData;
	private PrimeEventConfig primeEventConfig;
	private TieredSpenderEvent utseConfig;

	/// <summary>
	/// Notch instances made by AddNotch, kept so the next build can destroy them.
	/// </summary>
	private List<GameObject> notches = new List<GameObject>();

	private CreationSource creator;
	private ProgressBarDescriptor progressBarDescriptor;
	private ProgressBarNotchDescriptor progressBarNotchDescriptor;
	private HeaderDescriptor headerDescriptor;
	/// <summary>
	/// Set while the bar is built and read afterwards by BuildCollectRewardUI.
	/// </summary>
	private bool shouldCollectBeEnabled = false;

	/// <summary>
	/// Bar length in local space, taken as the x distance from the left marker to the right one;
	/// fill fractions are scaled by it.
	/// </summary>
	private float ProgressBarWidth
	{
		get 
		{
			Vector3 diffPositions = ProgressBarRight.localPosition - ProgressBarLeft.localPosition; 
			return diffPositions.x;
		}
	}

	/// <summary>
	/// Tiered spender entry point; only the DialogTieredSpenderInfo source reads the tiered spender
	/// data passed here.
	/// </summary>
	public void Set(UserTieredSpendingEventData utseData, CreationSource source)
	{
		Set(null, utseData, source);
	}

	/// <summary>
	/// Prime entry point; only the CompetePrimeMenu and DialogPrimeProgressDialog sources read the
	/// prime data passed here.
	/// </summary>
	public void Set(UserPrimeEventData primeEventData, CreationSource source)
	{
		Set(primeEventData, null, source);
	}

	/// <summary>
	/// Order matters: the bar build sets shouldCollectBeEnabled and the header build activates
	/// header parts, then the collect step reads that flag and may hide the header again.
	/// </summary>
	private void Set(UserPrimeEventData primeEventData, UserTieredSpendingEventData utseData, CreationSource source)
	{
		InternalInit(primeEventData, utseData, source);

		BuildProgressBar();
		BuildHeader();
		BuildCollectRewardUI();
	}

	private void InternalInit(UserPrimeEventData primeEventData, UserTieredSpendingEventData utseData, CreationSource source)
	{
		this.creator = source;
		// Reset so a reused item does not keep a collect prompt from an earlier call.
		this.shouldCollectBeEnabled = false;

		this.primeEventData = primeEventData;
		if (this.primeEventData != null)
		{
			// The prime build steps check this config for null and log an error instead of
			// drawing.
			primeEventConfig = AppManager.Instance.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);
		}

		this.utseData = utseData;
		if (this.utseData != null)
		{
			utseConfig = AppManager.Instance.Configuration.TieredSpenderEvents.GetByID(utseData.EventID);
		}

		// Both handled sources use the all-tiers bar with notches; only the header differs, with
		// the info button for the menu and the points label for the dialogs.
		switch (source)
		{
			case CreationSource.CompetePrimeMenu:
			{
				progressBarDescriptor = ProgressBarDescriptor.AllTiers;
				progressBarNotchDescriptor = ProgressBarNotchDescriptor.IncludeNotches;
				headerDescriptor = HeaderDescriptor.InfoButton;
			}
			break;

			case CreationSource.DialogPrimeProgressDialog:
			case CreationSource.DialogTieredSpenderInfo:
			{
				progressBarDescriptor = ProgressBarDescriptor.AllTiers;
				progressBarNotchDescriptor = ProgressBarNotchDescriptor.IncludeNotches;
				headerDescriptor = HeaderDescriptor.PointsLabel;
			}
			break;
		}
	}


	/// <summary>
	/// The fill is drawn first, then the root is shown and notches are rebuilt on every call.
	/// </summary>
	private void BuildProgressBar()
	{
		switch (progressBarDescriptor)
		{
			case ProgressBarDescriptor.HighestUncollectedTier:
				BuildHighestUncollectedTierProgressBar();
				break;

			case ProgressBarDescriptor.AllTiers:
				BuildAllTiersProgressBar();
				break;
		}

		if (ProgressBarRoot != null)
		{
			ProgressBarRoot.SetActive(true);
		}

		BuildNotches();
	}


	/// <summary>
	/// ExcludeNotches still calls SetNotches with zero so that old notches are removed.
	/// </summary>
	private void BuildNotches()
	{
		switch (progressBarNotchDescriptor)
		{
			case ProgressBarNotchDescriptor.ExcludeNotches:
				SetNotches(0);
				break;

			case ProgressBarNotchDescriptor.IncludeNotches:
				SetNotches(GetNumberOfNotchesToBuild());
				break;
		}
	}


	/// <summary>
	/// Picks the prime or tiered spender variant by creation source.
	/// </summary>
	private void BuildHighestUncollectedTierProgressBar()
	{
		switch (creator)
		{
			case CreationSource.CompetePrimeMenu:
			case CreationSource.DialogPrimeProgressDialog:
				BuildHighestUncollectedTierProgressBarPrime();
				break;

			case CreationSource.DialogTieredSpenderInfo:
				BuildHighestUncollectedTierProgressBarTieredSpender();
				break;
		}
	}

	

	/// <summary>
	/// Shows progress only toward the tier after the last collected one.
	/// </summary>
	private void BuildHighestUncollectedTierProgressBarPrime()
	{
		if (primeEventConfig == null)
		{
			Debug.LogError("PrimeProgressRewardsItem::BuildHighestUncollectedTierProgressBarPrime - PrimeEvent Could not be found by ID");
			return;
		}

		//	Get the very next index from the last collected for progress information
		int nextThresholdIndex = primeEventData.LastCollectedPointThresholdRewardIndex + 1;
		// Example: with five thresholds, last collected index 1 gives next index 2, while last
		// collected 4 gives 5, which is clamped to 4 below.
		int lastThresholdIndex = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count - 1;

		//	If we're at the end, (or somehow past, just in case), get the last possible point threshold
		if (nextThresholdIndex >= lastThresholdIndex)
		{
			nextThresholdIndex = lastThresholdIndex;
		}

		int playerScore = primeEventData.Score;
		// Fraction of the way to that threshold, clamped to 0..1 next so the bar neither overflows
		// nor goes negative.
		float percentToNextThreshold = primeEventConfig.PointThresholdsAndRewards.GetNormalizedPercentForThreshold(nextThresholdIndex, playerScore);
		percentToNextThreshold = Mathf.Clamp01(percentToNextThreshold);
		
		SetProgressBarGraphic(percentToNextThreshold);

		//	Check if we should allow the player to collect anything
		int thresholdIndexBasedOnCurrentPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdIndex(playerScore);
		// Collect needs both a reached tier beyond the last collected one and a full bar toward
		// the next tier.
		if (thresholdIndexBasedOnCurrentPoints > primeEventData.LastCollectedPointThresholdRewardIndex && percentToNextThreshold >= 1.0f)
		{
			shouldCollectBeEnabled = true;
		}
	}

	private void BuildHighestUncollectedTierProgressBarTieredSpender()
	{
		//	Get the very next index from the last collected for progress information
		int nextThresholdIndex = utseData.iHighestThresholdCollected + 1;
		int lastThresholdIndex = utseConfig.GetTotalTiers() - 1;

		//	If we're at the end, (or somehow past, just in case), get the last possible point threshold
		if (nextThresholdIndex >= lastThresholdIndex)
		{
			nextThresholdIndex = lastThresholdIndex;
		}

		int goldSpent = utseData.CurrencySpent;
		// Gold spent takes the place of score; for example, last collected tier 0 makes tier 1 the
		// target.
		float percentToNextThreshold = utseConfig.GetNormalizedPercentForTier(nextThresholdIndex, goldSpent);
		percentToNextThreshold = Mathf.Clamp01(percentToNextThreshold);

		SetProgressBarGraphic(percentToNextThreshold);

		//	Check if we should allow the player to collect anything
		int thresholdIndexBasedOnCurrentPoints = utseConfig.GetTierIndexBasedOnSpentCurrency(goldSpent);
		if (thresholdIndexBasedOnCurrentPoints > utseData.iHighestThresholdCollected && percentToNextThreshold >= 1.0f)
		{
			shouldCollectBeEnabled = true;
		}
	}


	/// <summary>
	/// Hides the fill at zero progress and shows it otherwise, toggling only when the state
	/// changes, then stretches the fill and tints it by source.
	/// </summary>
	private void SetProgressBarGraphic(float currentPercent)
	{
		if (ProgressSprite != null)
		{
			//	Hide the progress image if it's a 0% progression 
			if (!ProgressSprite.gameObject.activeSelf && currentPercent > 0.0f)
			{
				ProgressSprite.gameObject.SetActive(true);
			}
			else if (ProgressSprite.gameObject.activeSelf && currentPercent <= 0.0f)
			{
				ProgressSprite.gameObject.SetActive(false);
			}

			Vector3 barScale = ProgressSprite.transform.localScale;
			// The fill length comes from its x scale; for example, a width of 400 and a fraction
			// of 0.25 give an x scale of 100.
			barScale.x = ProgressBarWidth * currentPercent;
			ProgressSprite.transform.localScale = barScale;

			// Sources not listed keep the sprite's current colour.
			switch (creator)
			{
				case CreationSource.CompetePrimeMenu:
				case CreationSource.DialogPrimeProgressDialog:
					ProgressSprite.color = ProgressBarColorPrimeUI;
					break;

				case CreationSource.DialogTieredSpenderInfo:
					ProgressSprite.color = ProgressBarColorTieredSpenderUI;
					break;
			}
			
		}
	}

	/// <summary>
	/// Picks the prime or tiered spender variant by creation source.
	/// </summary>
	private void BuildAllTiersProgressBar()
	{
		switch (creator)
		{
			case CreationSource.CompetePrimeMenu:
			case CreationSource.DialogPrimeProgressDialog:
				BuildAllTiersProgressBarPrime();
				break;

			case CreationSource.DialogTieredSpenderInfo:
				BuildAllTiersProgressBarTieredSpender();
				break;
		}
	}


	/// <summary>
	/// Fills the bar across all tiers, with each tier owning an equal share of the width whatever
	/// its point range.
	/// </summary>
	private void BuildAllTiersProgressBarPrime()
	{
		if (primeEventConfig == null)
		{
			Debug.LogError("PrimeProgressRewardsItem::BuildAllTiersProgressBarPrime - PrimeEvent Could not be found by ID");
			return;
		}

		//	Determine which of the rewards the player's score ends on, if it's past all of them,
		//	just cap if off at the last threshold, so that the progress bar is always at max
		int playerEndScore = primeEventData.Score;

		// With no thresholds the method returns before drawing or enabling collect.
		int thresholdCount = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
		if (thresholdCount <= 0)
		{
			return;
		}

		// Capping the score keeps the sum from passing the final tier; for example, a last
		// threshold of 500 and a score of 620 give 500.
		int maxPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(thresholdCount - 1).Points;
		if (playerEndScore > maxPoints)
		{
			playerEndScore = maxPoints;
		}

		int thresholdEndIndexBasedOnCurrentPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdIndex(playerEndScore);

		//	Sum the progress of every threshold up to the one where our total progress ends,
		//	using the normalized percentage for that last threshold.
		float totalPercentProgressForNotches = 0.0f;
		float percentForThreshold = 0.0f;
		for (int i = 0; i <= thresholdEndIndexBasedOnCurrentPoints; i++)
		{
			if (i == thresholdEndIndexBasedOnCurrentPoints)
			{
				percentForThreshold = primeEventConfig.PointThresholdsAndRewards.GetNormalizedPercentForThreshold(i, playerEndScore);
			}
			else
			{
				percentForThreshold = primeEventConfig.PointThresholdsAndRewards.GetPercentProgress(i, playerEndScore);
			}

			totalPercentProgressForNotches += percentForThreshold;
		}
		
		// The width cancels out, so the fraction is the summed tier progress over the tier count;
		// for example, four tiers contributing 1, 1 and 0.5 give 2.5 / 4 = 0.625.
		float normalizedProgressForEachNotch = ProgressBarWidth / thresholdCount;
		float totalRealisticPointProgress = normalizedProgressForEachNotch * totalPercentProgressForNotches;
		float totalSpriteProgress = totalRealisticPointProgress / ProgressBarWidth;

		SetProgressBarGraphic(totalSpriteProgress);

		//	Check if there's stuff to collect
		int thresholdIndexBasedOnCurrentPoints = -1;
		// Finds the highest index whose points the capped score reaches, or -1 if none; thresholds
		// 100, 250, 500 with score 300 give 1.
		for (int i = 0; i < thresholdCount; i++)
		{
			PrimeEventThreshold thresholdPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
			if (playerEndScore >= thresholdPoints.Points)
			{
				thresholdIndexBasedOnCurrentPoints = i;
			}
		}
		
		// Unlike the highest-uncollected bar, collect here needs only a reached tier past the last
		// collected one, not a full bar toward the next.
		if (thresholdIndexBasedOnCurrentPoints > primeEventData.LastCollectedPointThresholdRewardIndex)
		{
			shouldCollectBeEnabled = true;
		}
	}


	private void BuildAllTiersProgressBarTieredSpender()
	{
		//	Determine which of the rewards the player's score ends on, if it's past all of them,
		//	just cap if off at the last threshold, so that the progress bar is always at max
		int playerEndScore = utseData.CurrencySpent;

		if (utseConfig == null)
		{
			Debug.LogError("PrimeProgressRewardsItem::BuildAllTiersProgressBarTieredSpender - Tiered Spender event Could not be found by ID");
			return;
		}

		// Tiered spender twin of the prime version, with gold spent in place of score.
		int thresholdCount = utseConfig.GetTotalTiers();
		if (thresholdCount <= 0)
		{
			return;
		}

		// The last tier's gold requirement is the cap, as the last threshold's points are for
		// prime.
		int maxPoints = utseConfig.GetTierByIndex(thresholdCount - 1).GoldNeededForReward;
		if (playerEndScore > maxPoints)
		{
			playerEndScore = maxPoints;
		}

		int thresholdEndIndexBasedOnCurrentPoints = utseConfig.GetTierIndexBasedOnSpentCurrency(playerEndScore);

		//	Sum the progress of every threshold up to the one where our total progress ends,
		//	using the normalized percentage for that last threshold.
		float totalPercentProgressForNotches = 0.0f;
		float percentForThreshold = 0.0f;
		for (int i = 0; i <= thresholdEndIndexBasedOnCurrentPoints; i++)
		{
			if (i == thresholdEndIndexBasedOnCurrentPoints)
			{
				percentForThreshold = utseConfig.GetNormalizedPercentForTier(i, playerEndScore);
			}
			else
			{
				percentForThreshold = utseConfig.GetPercentProgressForTier(i, playerEndScore);
			}

			totalPercentProgressForNotches += percentForThreshold;
		}

		// Same arithmetic as the prime version: the result equals summed tier progress divided by
		// the tier count.
		float normalizedProgressForEachNotch = ProgressBarWidth / thresholdCount;
		float totalRealisticPointProgress = normalizedProgressForEachNotch * totalPercentProgressForNotches;
		float totalSpriteProgress = totalRealisticPointProgress / ProgressBarWidth;

		SetProgressBarGraphic(totalSpriteProgress);

		//	Check if there's stuff to collect
		int thresholdIndexBasedOnCurrentPoints = -1;
		// Highest tier whose gold requirement the capped spend meets, or -1 if none.
		for (int i = 0; i < thresholdCount; i++)
		{
			TieredSpenderTier thresholdPoints = utseConfig.GetTierByIndex(i);
			if (playerEndScore >= thresholdPoints.GoldNeededForReward)
			{
				thresholdIndexBasedOnCurrentPoints = i;
			}
		}

		if (thresholdIndexBasedOnCurrentPoints > utseData.iHighestThresholdCollected)
		{
			shouldCollectBeEnabled = true;
		}
	}


	/// <summary>
	/// Routes by creation source; notch labels show the tier number and the threshold value.
	/// </summary>
	private void SetNotches(int notchCount)
	{
		switch (creator)
		{
			case CreationSource.CompetePrimeMenu:
			case CreationSource.DialogPrimeProgressDialog:
				SetNotchesPrime(notchCount);
				break;

			case CreationSource.DialogTieredSpenderInfo:
				SetNotchesTieredSpender(notchCount);
				break;
		}

	}

	/// <summary>
	/// Destroys existing notches first so repeated builds do not stack them, then places one notch
	/// per tier.
	/// </summary>
	private void SetNotchesPrime(int notchCount)
	{
		if (primeEventConfig == null)
		{
			Debug.LogError("PrimeProgressRewardsItem::SetNotchesPrime - PrimeEvent Could not be found by ID");
			return;
		}

		//	Remove old notches, if we need to
		RemoveOldNotches();

		//	Add notches
		for (int i = 0; i < notchCount; i++)
		{
			PrimeEventThreshold thresholdPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
			// Notch i sits at (i + 1)/count along the bar in world space, marking each tier's end;
			// four tiers put notches at 25, 50, 75 and 100 percent, matching the equal shares in
			// the fill.
			Vector3 position = Vector3.Lerp(ProgressBarLeft.position, ProgressBarRight.position, (i + 1) / (float)notchCount);

			// Labels are the one-based tier number and the threshold's points.
			AddNotch(position, (i + 1).ToString(), thresholdPoints.Points.ToString());
		}
	}

	/// <summary>
	/// Tiered spender version; each notch is labelled with its tier's gold requirement.
	/// </summary>
	private void SetNotchesTieredSpender(int notchCount)
	{
		//	Remove old notches, if we need to
		RemoveOldNotches();

		//	Add notches
		for (int i = 0; i < notchCount; i++)
		{
			TieredSpenderTier thresholdPoints = utseConfig.GetTierByIndex(i);
			Vector3 position = Vector3.Lerp(ProgressBarLeft.position, ProgressBarRight.position, (i + 1) / (float)notchCount);

			AddNotch(position, (i + 1).ToString(), thresholdPoints.GoldNeededForReward.ToString());
		}
	}

	/// <summary>
	/// Shows one header element and hides the other; BuildCollectRewardUI may later hide the one
	/// shown.
	/// </summary>
	private void BuildHeader()
	{
		switch (headerDescriptor)
		{
			case HeaderDescriptor.InfoButton:
			{
				if (InfoButtonRoot != null)
				{
					InfoButtonRoot.SetActive(true);
				}

				if (UserPointsRoot != null)
				{
					UserPointsRoot.SetActive(false);
				}
			}
			break;

			case HeaderDescriptor.PointsLabel:
			{
				// Colour and text follow the creation source: score for prime, gold spent for
				// tiered spender.
				switch (creator)
				{
					case CreationSource.CompetePrimeMenu:
					case CreationSource.DialogPrimeProgressDialog:
					{
						HeaderPointsLabel.color = PointsLabelColorPrimeUI;
						HeaderPointsLabel.text = string.Format(Strings.GetString("YOU HAVE {0} POINTS"), primeEventData.Score);
					}
					break;

					case CreationSource.DialogTieredSpenderInfo:
					{
						HeaderPointsLabel.color = PointsLabelColorTieredSpenderUI;
						HeaderPointsLabel.text = string.Format(Strings.GetString("{0} GOLD SPENT"), utseData.CurrencySpent);
					}
					break;
				}

				if (UserPointsRoot != null)
				{
					UserPointsRoot.SetActive(true);
				}

				if (InfoButtonRoot != null)
				{
					InfoButtonRoot.SetActive(false);
				}
			}
			break;
		}
	}


	/// <summary>
	/// The collect prompt and the header take turns: a collectable tier shows the prompt and hides
	/// the chosen header element, otherwise the prompt is hidden and the header shown.
	/// </summary>
	private void BuildCollectRewardUI()
	{
		if (shouldCollectBeEnabled == true)
		{
			if (CollectRoot != null)
			{
				CollectRoot.SetActive(true);
			}

			EnableHeader(false);
		}
		else
		{
			if (CollectRoot != null)
			{
				CollectRoot.SetActive(false);
			}

			EnableHeader(true);
		}
	}

	/// <summary>
	/// Only toggles the element chosen by headerDescriptor; the other keeps the state BuildHeader
	/// gave it.
	/// </summary>
	private void EnableHeader(bool enable)
	{
		switch (headerDescriptor)
		{
			case HeaderDescriptor.InfoButton:
			{
				if (InfoButtonRoot != null)
				{
					InfoButtonRoot.SetActive(enable);
				}
			}
			break;

			case HeaderDescriptor.PointsLabel:
			{
				if (UserPointsRoot != null)
				{
					UserPointsRoot.SetActive(enable);
				}
			}
			break;
		}
	}


	/// <summary>
	/// Nothing is made when the prefab is unassigned; otherwise the notch is recorded for later
	/// removal, parented under the bar root and placed at the given world position.
	/// </summary>
	private void AddNotch(Vector3 position, string tierNumber, string pointValue)
	{
		if (ProgressNotchPrefab != null)
		{
			GameObject itemObject = (GameObject)(Object.Instantiate(ProgressNotchPrefab));
			if (itemObject != null)
			{
				notches.Add(itemObject);
				itemObject.transform.parent = ProgressBarRoot.transform;
				itemObject.transform.position = position;
				
				// If the notch has a DoubleLabelItem, its labels get the tier number and value,
				// with the second label tinted by source.
				DoubleLabelItem prefabItem = itemObject.GetComponent<DoubleLabelItem>();
				if (prefabItem != null)
				{
					prefabItem.Set(tierNumber, pointValue);

					switch (creator)
					{
						case CreationSource.CompetePrimeMenu:
						case CreationSource.DialogPrimeProgressDialog:
						{
							prefabItem.Label2.color = PointsLabelColorPrimeUI;
						}
						break;

						case CreationSource.DialogTieredSpenderInfo:
						{
							prefabItem.Label2.color = PointsLabelColorTieredSpenderUI;
						}
						break;
					}
				}

			}
		}
	}

	/// <summary>
	/// Returns 0 and logs when the config matching the source is missing, so SetNotches only clears
	/// old notches; otherwise the all-tiers bar gets one notch per tier and the highest-uncollected
	/// bar none.
	/// </summary>
	private int GetNumberOfNotchesToBuild()
	{
		if (primeEventConfig == null && (creator == CreationSource.CompetePrimeMenu || creator == CreationSource.DialogPrimeProgressDialog))
		{
			Debug.LogError("PrimeProgressRewardsItem::GetNumberOfNotchesToBuild - PrimeEvent Could not be found by ID");
			return 0;
		}
		if (utseConfig == null && creator == CreationSource.DialogTieredSpenderInfo)
		{
			Debug.LogError("PrimeProgressRewardsItem::GetNumberOfNotchesToBuild - Tiered Spender event Could not be found by ID");
			return 0;
		}

		int numNotches = 0;
		switch (progressBarDescriptor)
		{
			case ProgressBarDescriptor.AllTiers:
				switch (creator)
				{
					case CreationSource.CompetePrimeMenu:
					case CreationSource.DialogPrimeProgressDialog:
						numNotches = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
						break;

					case CreationSource.DialogTieredSpenderInfo:
						numNotches = utseConfig.GetTotalTiers();
						break;
				}
				break;

			case ProgressBarDescriptor.HighestUncollectedTier:
				numNotches = 0;
				break;
		}
		return numNotches;
	}


	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so the objects may linger briefly after
	/// the list is cleared.
	/// </summary>
	private void RemoveOldNotches()
	{
		for (int i = 0; i < notches.Count; i++)
		{
			Object.Destroy(notches[i]);
		}
		notches.Clear();
	}
}
