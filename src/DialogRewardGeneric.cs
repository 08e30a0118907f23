/*
 * Shows the result of collecting rewards: a title, an optional description, and either a "no
 * reward" panel or one of two reward layouts filled from the reward array. The callback given to
 * Set is stored and called with true when the user presses OK, just before the dialog closes.
 */
using UnityEngine;

public class DialogRewardGeneric : UIDialog
{
	public UILabel RewardTitle;
	
	public UILabel RewardDescription;
	
	public GameObject NoReward;
	
	public UILabel NoRewardLabel;
	
	public GameObject ThreeRewardItem;
	
	public GameObject TwoRewardItem;
	
	public PrimeRankedRewardItem prriThreeRewards;
	
	public PrimeRankedRewardItem prriTwoRewards;
	
	
	private System.Action<bool> _okAction = null;

	//-------------------------------------------------------------------------------------------------
	public void Set(RewardData[] arewardData, System.Action<bool> okAction, string title = null, string description = null)
	{
		// A null or empty array gives a count of 0; otherwise the count is the array length.
		int count = 3;

		if ( arewardData == null || arewardData.Length == 0 )
		{
			count = 0;
		} else
		{
			count = arewardData.Length;
		}
		
		if ( RewardTitle != null )
		{
			// A title passed by the caller wins. Without one, the title shows whether any reward
			// was passed.
			if ( !string.IsNullOrEmpty(title) )
			{
				RewardTitle.text = Zenmetor.Localization.Strings.GetString(title);
			} else if ( count == 0 )
			{
				RewardTitle.text = Zenmetor.Localization.Strings.GetString("NO REWARD AVAILABLE!");
			} else
			{
				RewardTitle.text = Zenmetor.Localization.Strings.GetString("REWARD COLLECTED!");
			}
		}
		
		if ( RewardDescription != null && !string.IsNullOrEmpty(description) )
		{
			RewardDescription.text = Zenmetor.Localization.Strings.GetString(description);
		}
		
		if ( count == 0 )
		{
			NoReward.SetActive(true);
			
			NoRewardLabel.text = Zenmetor.Localization.Strings.GetString("No Reward Available");
			
			ThreeRewardItem.SetActive(false);
			
			TwoRewardItem.SetActive(false);
		} else
		{
			NoReward.SetActive(false);
		
			// Only exactly two rewards use the two-item layout. One, three or more rewards go to
			// the three-item layout, so a single reward shows ThreeRewardItem.
			ThreeRewardItem.SetActive((count != 2));
			
			TwoRewardItem.SetActive((count == 2));
			
			if ( count == 2 )
			{
				prriTwoRewards.Set(arewardData, PrimeRankedRewardItem.CreationSource.DialogRewardGeneric);
			} else
			{
				prriThreeRewards.Set(arewardData, PrimeRankedRewardItem.CreationSource.DialogRewardGeneric);
			}
		}
		
		_okAction = okAction;

	}

	//-------------------------------------------------------------------------------------------------		
	public void OKAction()
	{
		if ( null != _okAction )
		{
			_okAction(true);
		}

		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		Close();
	}
}
