/*
 * Shows an intro for a prime event. Init fills the event header, looks up the event's config by ID
 * and adds one reward row per final-standings entry, in list order. CompeteNowPressed notifies the
 * shell and then closes the dialog.
 */
using UnityEngine;

public class DialogPrimeEventIntro : UIDialog 
{
	public PrimeEventItem EventItem;

	public UIVTable Table;

	public GameObject RewardRankPrefab;
	public GameObject RewardRankTwoItemPrefab;

	public void Init(UserPrimeEventData primeEventData)
	{
		if (EventItem != null)
		{
			EventItem.Set(primeEventData);
		}

		PrimeEventConfig config = AppManager.Instance.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);

		// When no config matches, the header has already been filled but the table gets no rows.
		if (config == null)
		{
			Debug.LogError("DialogPrimeEventIntro::Init - PrimeEvent Could not be found by ID");
			return;
		}

		for (int i = 0; i < config.FinalStandingsRewards.FinalStandings.Count; i++)
		{
			AddRankRewardItem(config.FinalStandingsRewards.FinalStandings[i]);
		}
	}


	public void CompeteNowPressed()
	{
		ShellManager.Instance.CompetePrimePressed();
		Close();
	}

	void AddRankRewardItem(PrimeEventFinalStandings standing)
	{
		GameObject prefab = RewardRankPrefab;

		// A standing with exactly two items uses the two-item prefab if one is assigned. Any other
		// item count, or a missing two-item prefab, falls back to the default row prefab.
		if (RewardRankTwoItemPrefab != null && standing.Items.Length == 2)
		{
			prefab = RewardRankTwoItemPrefab;
		}

		if (prefab != null)
		{
			GameObject newObject = (GameObject)Object.Instantiate(prefab);
			if (newObject != null)
			{
				Table.AddItem(newObject);

				PrimeRankedRewardItem itemController = newObject.GetComponent<PrimeRankedRewardItem>();

				if (itemController != null)
				{
					itemController.Set(standing, PrimeRankedRewardItem.CreationSource.DialogPrimeEventIntro);
				}
			}

			// IMPORTANT - just match the other examples of doing this
			SetForwardEventsTarget(newObject, Table.gameObject);
		}
	}
}
