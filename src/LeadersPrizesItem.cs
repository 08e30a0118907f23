/*
 * Builds a horizontal row of prize cells under a title. Set clears the table and resets the column
 * counter, then each reward adds one new column holding a new cell filled from that reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeadersPrizesItem : MonoBehaviour
{
	public UILabel TitleLabel; 
	public UIXTable Table; 
	public GameObject LeadersPrizeItem; 

	private int currentColumn = 0; 
	
	public void Set( System.String title, List<LeaderboardReward> Items )
	{
		if( TitleLabel != null )
		{
			TitleLabel.text = title; 
		}
		if( Table != null )
		{
			Table.Clear(); 
		}

		currentColumn = 0; 
		if( Items != null )
		{
			foreach( LeaderboardReward reward in Items )
			{
				AddPrizeItem( reward ); 
			}
		}
	}

	private void AddPrizeItem( LeaderboardReward reward )
	{
		GameObject prizeItem = (GameObject)Instantiate( this.LeadersPrizeItem ); 
		
		if(prizeItem != null)
		{
			Table.AddColumn();
			Table.InsertItem( prizeItem, currentColumn, 0, null ); 
			currentColumn++; 
			
			LeadersPrizeItem component = prizeItem.GetComponent<LeadersPrizeItem>(); 
			
			// Only the first item of each reward is shown, and the reward's place range becomes
			// text such as "1 - 10".
			LeaderboardRewardItem rewardItem = reward.Items[0]; 
			
			if( rewardItem != null )
			{
				bool IsHardCurrency = rewardItem.IsHardCurrency(); 
				string range = reward.MinPlace + " - " + reward.MaxPlace; 
				
				component.Set( IsHardCurrency, range, rewardItem.Quantity.ToString() ); 
			}
		}
	}
}
