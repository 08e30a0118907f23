/*
 * Writes the rank, name and value text into one leaderboard row and shows the highlight only when
 * highlighted is true; any missing label or highlight object is skipped.
 */
using UnityEngine;

public class LeadersItemMinimum : MonoBehaviour
{
	public UILabel Rank; 
	public UILabel Name; 
	public UILabel Value; 
	public GameObject Highlight; 
	
	public void Set( System.String rank, System.String name, System.String value, bool highlighted )
	{
		if( Rank != null )
		{
			Rank.text = rank; 
		}
		if( Name != null )
		{
			Name.text = name; 
		}
		if( Value != null )
		{
			Value.text = value; 
		}
		if( Highlight != null )
		{
			if( highlighted )
			{
                Highlight.SetActive(true);
			}
			else
			{
				Highlight.SetActive(false); 
			}
		}
	}

}
