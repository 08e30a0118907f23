/*
 * Lists every progression division from rank 0 up to the configured maximum in one table.
 * Divisions below the user's current rank are drawn as compact rows. The current division and any
 * above it are drawn as full rows with championship rewards.
 */
using UnityEngine;

public class DialogProgressionInfo : UIDialog
{
	public UILabel TitleLabel;
	public GameObject CloseButton;
	public GameObject progRankMinimizedPrefab;
	public GameObject progRankPrefab;
	
	public UIVTable table;

	public void Setup()
	{
		// Clearing first lets Setup rebuild the list on a reused dialog.
		table.Clear();
		table.SetScrollY(0.0f);
		
		if (TitleLabel != null)
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("PLAYOFF REWARDS");
		}

		if (CloseButton != null)
		{
			CloseButton.SetActive(true);
		}

		int i;
		int maxRank = AppManager.Instance.Configuration.ProgressionDivisions.getMaxDivisionRank();
		int CurrentDivRank = AppManager.Instance.UserData.UserProgressionData.DivisionRank;

		// The upper bound is inclusive. Example: maxRank 4 and DivisionRank 2 give minimized rows
		// for ranks 0 and 1, a full row flagged as current for rank 2, and full rows for ranks 3
		// and 4.
		for (i=0;i<=maxRank;i++)
		{
			ProgressionDivision pd = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(i);

			if (i < CurrentDivRank)
			{
				AddMinimizedDivisionItem(pd);
			}
			else
			{
				AddFullDivisionItem(pd, (i==CurrentDivRank));
			}
		}
	}

	void AddMinimizedDivisionItem(ProgressionDivision pd)
	{
		GameObject newObject = (GameObject)Object.Instantiate(progRankMinimizedPrefab);
		if (newObject != null)
		{
			table.AddItem(newObject);
			ProgressionRankMinimizedItem itemController = newObject.GetComponent<ProgressionRankMinimizedItem>();
			itemController.Set(pd);
			SetForwardEventsTarget(newObject, table.gameObject);
		}
	}

	void AddFullDivisionItem(ProgressionDivision pd, bool bCurrentDivision)
	{
		GameObject newObject = (GameObject)Object.Instantiate(progRankPrefab);
		if (newObject != null)
		{
			table.AddItem(newObject);
			ProgressionRankItem itemController = newObject.GetComponent<ProgressionRankItem>();

			// Each full row shows three rewards, fetched for this division's RankID with a second
			// argument of 1, 2 and 3, in that order.
			RewardData[] rewards = new RewardData[3];
			rewards[0] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 1);
			rewards[1] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 2);
			rewards[2] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 3);

			itemController.Set(pd, bCurrentDivision, rewards);
			SetForwardEventsTarget(newObject, table.gameObject);
		}
	}
}
