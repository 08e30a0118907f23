/*
 * Draws the user's favorite offensive formation as nine position markers cloned from a template.
 * Each refresh runs a coroutine that slides the existing markers to the origin, waits for that
 * tween, destroys them, then clones new markers at the origin and slides them out to spots from
 * the formation's line-up offsets. roasterPlayerList holds the markers between refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RosterFormationItem : MonoBehaviour 
{
	public GameObject rosterPlayerPrefab;
	
	List<GameObject> roasterPlayerList;

	void Start()
	{
		RefreshRosterLineup();
	}

	/// <summary>
	/// The list is created on first use, so a call before Start also works.
	/// </summary>
	public void RefreshRosterLineup()
	{
		if( roasterPlayerList == null )
		{
			roasterPlayerList = new List<GameObject>();
		}

		StopCoroutine( SetupNewFormation() );
		StartCoroutine( SetupNewFormation() );
	}
	
	IEnumerator SetupNewFormation()
	{
		float duration = 0.2f;
		bool oldFormationSetup = false;
		foreach ( GameObject item in roasterPlayerList )
		{
			if ( item != null )
			{
				TweenPosition posAnim = TweenPosition.Begin( item, duration, item.transform.localPosition );
				if ( posAnim != null )
				{
					posAnim.from = item.transform.localPosition;
					posAnim.to = Vector3.zero;
					posAnim.duration = duration;
					posAnim.method = UITweener.Method.EaseOut;
					posAnim.Play( true );
					oldFormationSetup = true;
				}
			}
		}
		
		if ( oldFormationSetup )
		{
			// The wait lets the collapse tween finish before the markers are destroyed; with no
			// markers it is skipped.
			yield return new WaitForSeconds( duration );
		}
		
		for ( int i = 0; i < roasterPlayerList.Count; ++i )
		{
			if ( roasterPlayerList[ i ] != null )
			{
				Destroy( roasterPlayerList[ i ] );
			}
			roasterPlayerList[ i ] = null;
		}
		
		roasterPlayerList.Clear();
		
		EOffensiveFormation favFormation = AppManager.Instance.UserData.Gameplan.FavoriteFormation;
		// A None favorite falls back to row 0 of the offsets table.
		int iFormation = (int)AppManager.Instance.UserData.Gameplan.FavoriteFormation;
		if ( favFormation == EOffensiveFormation.None )
		{
			iFormation = 0;
		}
		
		Vector3 offset = new Vector3( 0, 110, 0 );
		
		// Offsets are read as [formation][i], so each formation row needs at least nine entries.
		for ( int i = 0; i < 9; ++i )
		{
			Vector3 playerPos = FieldingManager.OffensiveLineUpOffsetsFromBall[ iFormation ][ i ];
			
			GameObject newPlayer = (GameObject)(GameObject.Instantiate(rosterPlayerPrefab));
			// Activated explicitly because the template is deactivated at the end of the coroutine
			// and clones copy that state.
			newPlayer.SetActive( true );
			UILabel PositionLabel = newPlayer.GetComponentInChildren<UILabel>();
			newPlayer.transform.name = "Player_" + i.ToString();
			newPlayer.transform.parent = rosterPlayerPrefab.transform.parent;
			
			float scale = 25;
			
			// Field x and z map to UI x and y, scaled by 25 and raised by 110: an offset of (2, 0,
			// −3) lands at (50, 35, 0).
			Vector3 targetPosition = new Vector3( playerPos.x * scale, playerPos.z * scale, 0 ) + offset;
			
			newPlayer.transform.localPosition = Vector3.zero;
			newPlayer.transform.localRotation = Quaternion.identity;
			newPlayer.transform.localScale = Vector3.one;
			roasterPlayerList.Add( newPlayer );
			
			string posString = string.Empty;
			
			// Labels follow the on-field position enum by index; only cases whose enum value is
			// below 9 can match, and unmatched indices get an empty label.
			switch ( i )
			{
				case (int)EOnFieldOffensivePosition.QB:
					posString = "QB";
					break;
			
				case (int)EOnFieldOffensivePosition.RB1:
					posString = "RB1";
					break;
				
				case (int)EOnFieldOffensivePosition.RBFlex:
					posString = "RB2";
					break;
				
				case (int)EOnFieldOffensivePosition.WRWideLeft:
					posString = "WR1";
					break;
				
				case (int)EOnFieldOffensivePosition.WRWideRight:
					posString = "WR2";
					break;
				
				case (int)EOnFieldOffensivePosition.TERight:
					posString = "TE";
					break;
					
				case (int)EOnFieldOffensivePosition.LT:
					posString = "LT";
					break;
					
				case (int)EOnFieldOffensivePosition.LG:
					posString = "LG";
					break;
				
				case (int)EOnFieldOffensivePosition.C:
					posString = "C";
					break;
				
				case (int)EOnFieldOffensivePosition.RG:
					posString = "RG";
					break;
				
				case (int)EOnFieldOffensivePosition.RT:
					posString = "RT";
					break;
			
				default:
					posString = string.Empty;
					break;
			}
			
			// Labels are cut to two characters, so RB1 shows RB and WR1 shows WR; the one-letter C
			// stays as is.
			if ( posString.Length > 1 )
			{
				posString = posString.Substring( 0, 2 );
			}
			
			PositionLabel.text = posString;
			
			// Each clone starts at the local origin and eases in to its target over the same 0.2
			// seconds.
			TweenPosition posAnim = TweenPosition.Begin( newPlayer, duration, newPlayer.transform.localPosition );
			if ( posAnim != null )
			{
				posAnim.from = newPlayer.transform.localPosition;
				posAnim.to = targetPosition;
				posAnim.duration = duration;
				posAnim.method = UITweener.Method.EaseIn;
				posAnim.Play( true );
			}
		}
			
		rosterPlayerPrefab.SetActive( false );
	}
}
