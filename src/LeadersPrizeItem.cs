/*
 * Shows one prize cell. One of the two currency icons is activated and the other deactivated,
 * depending on IsHardCurrency. The amount is written as given, and the range gets a leading '#',
 * so "1 - 10" shows as "#1 - 10".
 */
using UnityEngine;

public class LeadersPrizeItem : MonoBehaviour
{
	public GameObject IconHardCurrency; 
	public GameObject IconSoftCurrency; 
	public UILabel AmountLabel; 
	public UILabel RangeLabel; 
	
	public void Set( bool IsHardCurrency, System.String range, System.String amount )
	{
		if( IsHardCurrency )
		{
			if( IconHardCurrency != null )
			{
				IconHardCurrency.SetActive(true);
			}
			if( IconSoftCurrency != null )
			{
				IconSoftCurrency.SetActive(false ); 
			}
		}
		else
		{
			if( IconHardCurrency != null )
			{
				IconHardCurrency.SetActive(false);
			}
			if( IconSoftCurrency != null )
			{
				IconSoftCurrency.SetActive(true); 
			}
		}
		if( AmountLabel != null )
		{
			AmountLabel.text = amount; 
		}
		if( RangeLabel != null )
		{
			RangeLabel.text = "#" + range; 
		}
	}
}
