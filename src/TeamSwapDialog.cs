/*
 * Dialog that lists players who can take a chosen player's roster slot and swaps them when one is
 * tapped. Set shows the chosen player, a title row and one item per eligible player, and each item
 * calls Swap. Swap changes the roster locally and then saves it. OnRosterSwap passes both player
 * ids to the caller's callback on success, offers a retry on failure, and closes the dialog in
 * both cases.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;

public class TeamSwapDialog : UIDialog
{	
	public UIVTable table;
	
	public GameObject rosterItemPrefab;
	public GameObject rosterTitlePrefab;
	
	public GameObject rosterItemForSwap;
	
	private string _playerId;
	private string withPlayerId;
	private System.Action<string, string> _callbackAction;

	//call this first before updating anything else
	public void Set( string playerId, System.Action<string,string> callbackAction)
	{
		// Kept for Swap and OnRosterSwap, which run later when an item is tapped.
		_playerId = playerId;
		_callbackAction = callbackAction;
		
		RosterData rosterData = AppManager.Instance.UserData.RosterData;
		
		this.table.Clear();
		
		ERosterPositionType pos = rosterData.GetPosition( playerId );
		// For a KR slot, the list items are built with bForceReturnManStatsForSwap set.
		bool isReturnMan = (pos == ERosterPositionType.KR);
		
		SetRosterItemForSwap(playerId);
		
		
		this.AddRosterTitle( Strings.GetString( "Tap Player Below To Swap" ) );
		
		List<string> list;
		// Only an inactive player's own id goes to the eligibility query; an active slot passes
		// null.
		if( pos == ERosterPositionType.Inactive )
		{
			list = rosterData.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot( pos, playerId );
		}
		else
		{
			list = rosterData.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot( pos, null );
		}		
		
		foreach ( string item in list )
		{
			if(isReturnMan)
			{
				AddNewReturnManRosterItem (item);
			}
			else
			{
				AddNewRosterItem (item);
			}
		}
		
	}
	
	protected void AddNewRosterItem( string playerId )
	{
		GameObject go = (GameObject)GameObject.Instantiate(rosterItemPrefab);
		if( go != null )
		{
			TeamRosterItem rosterItem = go.GetComponent<TeamRosterItem>();
			rosterItem.Set( playerId, Swap, null, Refresh );
			
			table.AddItem(go, playerId );
			
			SetForwardEventsTarget( go, table.gameObject );
		}  
	}
	
		protected void AddNewReturnManRosterItem( string playerId )
	{
		GameObject go = (GameObject)GameObject.Instantiate(rosterItemPrefab);
		if( go != null )
		{
			TeamRosterItem rosterItem = go.GetComponent<TeamRosterItem>();
			// The flag is set before Set so it is already on when the item fills itself.
			rosterItem.playerItem.bForceReturnManStatsForSwap = true;
			rosterItem.Set( playerId, Swap, null, Refresh );
			
			table.AddItem(go, playerId );
			
			SetForwardEventsTarget( go, table.gameObject );
		}  
	}
	
	protected void SetRosterItemForSwap( string playerId )
	{
		if( rosterItemForSwap != null )
		{
			TeamRosterItem rosterItem = rosterItemForSwap.GetComponent<TeamRosterItem>();
			// The header item is wired to the same Swap and Refresh handlers as the list items.
			rosterItem.Set( playerId, Swap, null, Refresh );
		}
	}
	
	private void AddRosterTitle( string title )
	{
		GameObject go = (GameObject)GameObject.Instantiate(rosterTitlePrefab);
		if( go != null )
		{
			TeamRosterSectionTitleItem item = go.GetComponent<TeamRosterSectionTitleItem>();
			item.Set( title );
			item.titleLabel.transform.localPosition = new Vector3( -163f, 1f, -5f );
			
			// The title row is added with an empty id because it stands for no player.
			table.AddItem(go, string.Empty );		
			
			
			SetForwardEventsTarget( go, table.gameObject );
		}
	}
	
	private void Info( string playerID )
	{
		
		Debug.Log( "Info pressed: " + playerID );		
		
		PlayerData player = AppManager.Instance.PlayerDataList.getByID( playerID );
		
		ShellManager.Instance.ShowPlayerInfoDialog( player, _callbackAction );
		
		Close();
		
	}
	
	private void Refresh()
	{
	
	}
	
	private void Swap( string withPlayerId )
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		// Kept in a field because OnRosterSwap reports both ids once the save completes.
		this.withPlayerId = withPlayerId;
		
		PlayerData player = AppManager.Instance.PlayerDataList.getByID( _playerId );
		PlayerData withPlayerData = AppManager.Instance.PlayerDataList.getByID( withPlayerId );
		
		RosterData rosterData = AppManager.Instance.UserData.RosterData;
		ERosterPositionType pos1 = rosterData.GetPosition( player.ID );
		ERosterPositionType pos2 = rosterData.GetPosition( withPlayerData.ID );
		
		// A move between the inactive list and a slot uses SwapWithInactive, with the inactive
		// player's id and the other player's position. Two active players, or two inactive ones,
		// are swapped by position.
		if( pos1 == ERosterPositionType.Inactive && pos2 != ERosterPositionType.Inactive )
		{
			AppManager.Instance.UserData.RosterData.SwapWithInactive( player.ID, pos2 );
		}
		else if( pos2 == ERosterPositionType.Inactive && pos1 != ERosterPositionType.Inactive )
		{
			AppManager.Instance.UserData.RosterData.SwapWithInactive( withPlayerData.ID, pos1 );
		}
		else
		{
			AppManager.Instance.UserData.RosterData.Swap( pos1, pos2 );
		}
		
		SaveRoster();

	}
	
	/// <summary>
	/// This is a separate method so the retry popup can repeat only the save and not the local
	/// swap.
	/// </summary>
	void SaveRoster()
	{
		AppManager.Instance.UserData.SaveRosterAndInactivePlayers( OnRosterSwap );
	}
	
	private void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		Close();
	}
	
	void OnRosterSwap( GameServer.ResponseStatus responseStatus )
	{
		if( responseStatus == GameServer.ResponseStatus.NO_ERROR )
		{
			if( _callbackAction != null )
				_callbackAction( _playerId, withPlayerId );
		}
		else
		{
			// The retry repeats the save of the roster that was already swapped locally.
			NetworkPopupsManager.Instance.ShowNetworkRetry( SaveRoster );
		}
		
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		// The progress indicator shown in Swap is hidden first, and then the dialog closes on both
		// paths.
		Close();	
	}
		
}
