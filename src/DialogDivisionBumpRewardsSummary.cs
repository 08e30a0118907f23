/*
 * Lists the rewards of each division between two ranks, one row per division with the newest
 * first. Set clears and rewinds the table, then adds a row for each rank from newRank down to
 * previousRank + 1. Each row is a prefab instance given the division and its three championship
 * rewards.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogDivisionBumpRewardsSummary : UIDialog 
{
	public UILabel					TitleLabel;
	
	public GameObject 			progRankPrefab;
	public UIVTable				table;
	
	private int					previousRank;
	private int					newRank;

	
	public void Set(int previousRank, int newRank)
	{
		this.newRank		= newRank;
		// Clearing and resetting scroll first keeps rows from an earlier Set out of the list.
		table.Clear();
		table.SetScrollY(0);
	
		if(TitleLabel != null) 		TitleLabel.text = Strings.GetString("PROMOTION REWARDS");	
		
        // For ranks 2 to 5, rows are added for 5, 4 and 3. If newRank is not above previousRank,
        // the table stays empty.
        for (int i = newRank; i >= previousRank + 1; --i)
        {
            ProgressionDivision division = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(i);
            AddDivisionItem(division);
        }		
	}
	

	private void AddDivisionItem(ProgressionDivision pd)
	{
		
		GameObject goObj = (GameObject) Instantiate(progRankPrefab);
		if(goObj != null)
		{
			table.AddItem(goObj, null);
			DivisionBumpRewardItem di = goObj.GetComponent<DivisionBumpRewardItem>();
			// Reward positions 1 to 3 for the division, matching the three rewards granted per
			// rank on promotion.
			RewardData[] data = new RewardData[3];
			data[0] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 1);
			data[1] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 2);
			data[2] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 3);

			di.Set( pd, data);
			// The row's events are forwarded to the table's object.
			SetForwardEventsTarget(goObj, table.gameObject);
		}
	}
	
	
	public void OkAction()
	{
		CloseAction();
	}
	
	private void CloseAction()
	{
		Close();
	}
}
