/*
 * Copies up to four header/value label pairs from two parallel lists, using the header list's
 * count to decide how many slots to fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoStatItem : MonoBehaviour
{
	public UILabel Header1;
	public UILabel Value1;
	
	public UILabel Header2;
	public UILabel Value2;
	
	public UILabel Header3;
	public UILabel Value3;
	
	public UILabel Header4;
	public UILabel Value4;
	
	/// <summary>
	/// value needs an entry for every header index used, since value[i] is read whenever header[i]
	/// is. Slot 1 is only written; slots 2–4 are also switched on, and none are switched off here.
	/// </summary>
	public void Set( List<String> header, List<string> value )
	{
		if ( header.Count >= 1 )
		{
			if ( Header1 != null ) { Header1.text = header[0]; }
			if ( Value1 != null ) { Value1.text = value[0]; }
		}
		
		if ( header.Count >= 2 )
		{
			if ( Header2 != null ) { Header2.gameObject.SetActive( true ); Header2.text = header[1]; }
			if ( Value2 != null ) { Value2.gameObject.SetActive( true ); Value2.text = value[1]; }
		}
		
		if ( header.Count >= 3 )
		{
			if ( Header3 != null ) { Header3.gameObject.SetActive( true ); Header3.text = header[2]; }
			if ( Value3 != null ) { Value3.gameObject.SetActive( true ); Value3.text = value[2]; }
		}

		if ( header.Count >= 4 )
		{
			if ( Header4 != null ) { Header4.gameObject.SetActive( true ); Header4.text = header[3]; }
			if ( Value4 != null ) { Value4.gameObject.SetActive( true ); Value4.text = value[3]; }
		}
	}
}
